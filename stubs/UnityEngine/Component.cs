// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine {
	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Collider collider {
			get { return GetComponent<Collider>(); }
		}

		public Collider2D collider2D {
			get { return GetComponent<Collider2D>(); }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>() {
			return gameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) {
			return gameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>() {
			return gameObject.GetComponentInParent<T>();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			gameObject.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component {
		private bool enabledValue = true;
		internal bool awoken;
		internal bool started;

		public bool enabled {
			get { return enabledValue; }
			set {
				if (enabledValue == value) {
					return;
				}
				enabledValue = value;
				if (gameObject != null && gameObject.activeInHierarchy && awoken) {
					PlayerLoop.Call(this, value ? "OnEnable" : "OnDisable", null);
				}
			}
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal float waitUntil;
		internal Coroutine waitFor;
		internal bool done;
		internal int lastFrame;
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			return PlayerLoop.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName) {
			IEnumerator routine = (IEnumerator)PlayerLoop.FindMethod(GetType(), methodName).Invoke(this, null);
			return PlayerLoop.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) {
			PlayerLoop.StopCoroutines(this, c => c.methodName == methodName);
		}

		public void StopAllCoroutines() {
			PlayerLoop.StopCoroutines(this, c => true);
		}

		public void Invoke(string methodName, float time) {
			PlayerLoop.AddInvoke(this, methodName, time);
		}

		public void CancelInvoke(string methodName) {
			PlayerLoop.invokes.RemoveAll(i => i.owner == this && i.methodName == methodName);
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}
}
