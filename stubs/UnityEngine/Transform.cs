// Stand-in for UnityEngine.Transform: the object tree, positions and scales (rotation kept, not applied).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentValue;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return parentValue; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true) {
			Vector3 world = position;
			Vector3 worldScale = lossyScale;
			if (parentValue != null) {
				parentValue.children.Remove(this);
			}
			parentValue = newParent;
			if (newParent != null) {
				newParent.children.Add(this);
			}
			if (worldPositionStays) {
				position = world;
				Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3(Div(worldScale.x, parentScale.x), Div(worldScale.y, parentScale.y), Div(worldScale.z, parentScale.z));
			}
		}

		internal void AttachTo(Transform newParent) {
			parentValue = newParent;
			if (newParent != null) {
				newParent.children.Add(this);
			}
		}

		private static float Div(float a, float b) {
			return b == 0 ? a : a / b;
		}

		public Vector3 position {
			// Parent rotation is not applied here, unlike Unity, so a rotated parent leaves its
			// children's positions unturned.
			get { return parentValue == null ? localPosition : parentValue.position + Vector3.Scale(parentValue.lossyScale, localPosition); }
			set {
				if (parentValue == null) {
					localPosition = value;
				} else {
					Vector3 s = parentValue.lossyScale;
					Vector3 d = value - parentValue.position;
					localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
				}
			}
		}

		public Vector3 lossyScale {
			get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
		}

		public Quaternion rotation {
			// This gives the local rotation, not the world rotation that Unity's gives under a
			// rotated parent.
			get { return localRotation; }
			set { localRotation = value; }
		}

		public Transform root {
			get { return parentValue == null ? this : parentValue.root; }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform Find(string path) {
			Transform current = this;
			foreach (string part in path.Split('/')) {
				current = current.children.FirstOrDefault(c => c.gameObject.name == part);
				if (current == null) {
					return null;
				}
			}
			return current;
		}

		public Transform FindChild(string path) {
			return Find(path);
		}

		public IEnumerator GetEnumerator() {
			return children.ToList().GetEnumerator();
		}

		// This object and every descendant, depth first; inactive branches only when asked.
		internal IEnumerable<GameObject> AllObjects(bool includeInactive = true) {
			if (!includeInactive && !gameObject.activeInHierarchy) {
				yield break;
			}
			yield return gameObject;
			foreach (Transform child in children.ToList()) {
				foreach (GameObject o in child.AllObjects(includeInactive)) {
					yield return o;
				}
			}
		}
	}
}
