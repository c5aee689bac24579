// Stand-in for UnityEngine.Object: a destroyed object compares equal to null, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		private string objectName = "";

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return other is Object o ? this == o : other == null && destroyed;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public override string ToString() {
			return name;
		}

		public static void Destroy(Object obj) {
			PlayerLoop.ScheduleDestroy(obj);
		}

		public static void Destroy(Object obj, float delay) {
			// The delay is ignored in this stub, unlike Unity, which waits that many seconds; here
			// the object goes at the end of the current frame, or at once outside a frame.
			PlayerLoop.ScheduleDestroy(obj);
		}

		public static void DestroyImmediate(Object obj) {
			PlayerLoop.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
			if (go != null) {
				go.transform.root.gameObject.keepOnLoad = true;
			}
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Cloner.Clone(original, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			T copy = (T)Cloner.Clone(original, null);
			GameObject go = copy is Component c ? c.gameObject : copy as GameObject;
			go.transform.position = position;
			go.transform.rotation = rotation;
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Object {
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> found = new List<T>();
			foreach (GameObject go in PlayerLoop.LiveObjects()) {
				if (go.activeInHierarchy) {
					found.AddRange(go.GetComponents<T>());
				}
			}
			return found.ToArray();
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditModeAttribute : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponentAttribute : Attribute {
		public RequireComponentAttribute(Type type) {
		}
	}
}
