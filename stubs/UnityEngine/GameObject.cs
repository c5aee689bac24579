// Stand-in for UnityEngine.GameObject: components, activation and messages, run by PlayerLoop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum SendMessageOptions {
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		// A prefab template is built from a view and never lives in the scene.
		internal bool isTemplate;
		internal bool keepOnLoad;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) : this(name, false) {
		}

		internal GameObject(string name, bool template) {
			this.name = name;
			isTemplate = template;
			components.Add(new Transform { gameObject = this });
			if (!template) {
				PlayerLoop.Register(this);
			}
		}

		public Transform transform {
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy {
			get {
				if (destroyed || isTemplate || !activeSelfValue) {
					return false;
				}
				Transform parent = transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value) {
			if (activeSelfValue == value) {
				return;
			}
			List<GameObject> before = transform.AllObjects().Where(o => o.activeInHierarchy).ToList();
			activeSelfValue = value;
			if (value) {
				PlayerLoop.Activate(transform.AllObjects().Where(o => o.activeInHierarchy && !before.Contains(o)).ToList());
			} else {
				PlayerLoop.Deactivate(before);
			}
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			if (activeInHierarchy) {
				PlayerLoop.Activate(component);
			}
			return component;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(Type type) {
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public T[] GetComponents<T>() {
			return components.OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) {
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			return transform.AllObjects(includeInactive).SelectMany(o => o.components.OfType<T>()).ToArray();
		}

		/// <summary>
		/// Unlike Unity, whose GetComponentInParent by default skips inactive objects, this walks
		/// every parent, active or not.
		/// </summary>
		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.parent) {
				T found = t.gameObject.GetComponent<T>();
				if (found != null) {
					return found;
				}
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			foreach (Component component in components.ToList()) {
				if (component is Behaviour) {
					received |= PlayerLoop.Call(component, methodName, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
			}
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			SendMessage(methodName, null, options);
		}
	}
}
