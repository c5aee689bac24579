// Stand-in for the Unity player loop: runs frames (Start, Update, Invoke, coroutines, destruction,
// scene loads), delivers messages to scripts by name and keeps the log. Hosts and tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class PlayerLoop {
		internal class PendingInvoke {
			internal MonoBehaviour owner;
			internal string methodName;
			internal float time;
		}

		private static List<GameObject> objects = new List<GameObject>();
		private static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<PendingInvoke> invokes = new List<PendingInvoke>();
		private static List<Object> toDestroy = new List<Object>();
		private static List<KeyCode> pendingKeys = new List<KeyCode>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		private static string sceneToLoad;
		private static bool inFrame;
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static List<string> Errors = new List<string>();
		public static List<string> Log = new List<string>();
		public static List<string> Sounds = new List<string>();
		public static List<string> OpenedUrls = new List<string>();

		/// <summary>
		/// Starts over: no objects, time zero, and every static field of the game and of the
		/// stand-ins back to its initial value.
		/// </summary>
		public static void Reset(string dataPath) {
			List<Type> types = new[] { typeof(PlayerLoop).Assembly, GameAssembly }.SelectMany(a => a.GetTypes())
				.Where(t => !t.ContainsGenericParameters && (t.TypeInitializer != null || t.GetFields(Statics).Any(f => !f.IsLiteral))).ToList();
			foreach (Type type in types) {
				Initialize(() => System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle));
			}
			foreach (FieldInfo field in types.SelectMany(t => t.GetFields(Statics)).Where(f => !f.IsLiteral && !f.IsInitOnly)) {
				field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
			}
			// A static constructor that reads another class's statics is tried again once that
			// class has been set up anew.
			for (int pass = 0; pass < 4 && types.Count > 0; pass++) {
				types = types.Where(t => t.TypeInitializer != null && !Initialize(() => RerunStaticConstructor(t))).ToList();
			}
			Application.persistentDataPath = dataPath;
			System.IO.Directory.CreateDirectory(dataPath);
			PlayerPrefs.Load();
		}

		private const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static bool Initialize(Action action) {
			try {
				action();
				return true;
			} catch (Exception) {
				return false;
			}
		}

		// Reflection will not run a static constructor twice, so a small method calls it.
		private static void RerunStaticConstructor(Type type) {
			System.Reflection.Emit.DynamicMethod method = new System.Reflection.Emit.DynamicMethod("Rerun", null, Type.EmptyTypes, type.Module, true);
			System.Reflection.Emit.ILGenerator il = method.GetILGenerator();
			il.Emit(System.Reflection.Emit.OpCodes.Call, type.TypeInitializer);
			il.Emit(System.Reflection.Emit.OpCodes.Ret);
			method.Invoke(null, null);
		}

		/// <summary>
		/// One frame of the given length: keys, Start, Update, LateUpdate, due invokes, coroutines,
		/// then destruction and a pending scene load at its end.
		/// </summary>
		public static void RunFrame(float seconds = 1f / 30f) {
			inFrame = true;
			Time.Advance(seconds);
			keysDown = new HashSet<KeyCode>(pendingKeys);
			pendingKeys.Clear();
			StartPending();
			ForEachBehaviour(b => Call(b, "Update", null));
			ForEachBehaviour(b => Call(b, "LateUpdate", null));
			foreach (PendingInvoke due in invokes.Where(i => i.time <= Time.time).ToList()) {
				invokes.Remove(due);
				if (due.owner != null && due.owner.gameObject.activeInHierarchy) {
					Call(due.owner, due.methodName, null);
				}
			}
			foreach (Coroutine c in coroutines.ToList()) {
				if (c.done || c.owner == null || !c.owner.gameObject.activeInHierarchy) {
					coroutines.Remove(c);
				} else if (c.lastFrame != Time.frameCount && c.waitUntil <= Time.time && (c.waitFor == null || c.waitFor.done)) {
					Step(c);
				}
			}
			keysDown.Clear();
			inFrame = false;
			EndOfFrame();
		}

		public static void Run(float seconds) {
			for (float t = 0; t < seconds - 0.0001f; t += 1f / 30f) {
				RunFrame();
			}
		}

		public static void PressKey(KeyCode key) {
			pendingKeys.Add(key);
		}

		public static IEnumerable<GameObject> LiveObjects() {
			return objects.Where(o => !o.destroyed).ToList();
		}

		/// <summary>
		/// The game's scripts (the assembly named Game), loaded as Unity loads the project's scripts.
		/// </summary>
		internal static Assembly GameAssembly {
			get { return Assembly.Load(new AssemblyName("Game")); }
		}

		internal static void Register(GameObject go) {
			objects.Add(go);
		}

		private static void StartPending() {
			bool any = true;
			while (any) {
				any = false;
				ForEachBehaviour(b => {
					if (!b.started) {
						b.started = true;
						any = true;
						Call(b, "Start", null);
					}
				}, false);
			}
		}

		private static void ForEachBehaviour(Action<Behaviour> action, bool startedOnly = true) {
			foreach (GameObject go in objects.ToList()) {
				foreach (Behaviour b in go.components.OfType<Behaviour>().ToList()) {
					if (!b.destroyed && b.enabled && b.awoken && (b.started || !startedOnly) && go.activeInHierarchy) {
						action(b);
					}
				}
			}
		}

		internal static void Activate(List<GameObject> gameObjects) {
			foreach (GameObject go in gameObjects) {
				foreach (Component c in go.components.ToList()) {
					if (go.activeInHierarchy) {
						Activate(c);
					}
				}
			}
		}

		internal static void Activate(Component component) {
			if (!(component is Behaviour b) || b.destroyed) {
				return;
			}
			if (!b.awoken) {
				b.awoken = true;
				Call(b, "Awake", null);
			}
			if (b.enabled && b.gameObject.activeInHierarchy) {
				Call(b, "OnEnable", null);
			}
		}

		internal static void Deactivate(List<GameObject> gameObjects) {
			foreach (GameObject go in gameObjects) {
				foreach (Behaviour b in go.components.OfType<Behaviour>().ToList()) {
					if (b.awoken && b.enabled) {
						Call(b, "OnDisable", null);
					}
				}
				coroutines.RemoveAll(c => c.owner.gameObject == go);
			}
		}

		internal static MethodInfo FindMethod(Type type, string name) {
			string key = type.FullName + ":" + name;
			if (!methods.TryGetValue(key, out MethodInfo method)) {
				for (Type t = type; t != null && method == null; t = t.BaseType) {
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
				}
				methods[key] = method;
			}
			return method;
		}

		/// <summary>
		/// Runs a message on a script, as Unity does: private methods too, and an exception is
		/// logged while the frame goes on. Answers whether the script has the method.
		/// </summary>
		internal static bool Call(Component target, string methodName, object value) {
			MethodInfo method = FindMethod(target.GetType(), methodName);
			if (method == null) {
				return false;
			}
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = parameters.Length == 0 ? null : new[] { value ?? (parameters[0].ParameterType.IsValueType ? Activator.CreateInstance(parameters[0].ParameterType) : null) };
			try {
				object result = method.Invoke(target, args);
				if (result is IEnumerator routine && target is MonoBehaviour mb) {
					StartCoroutine(mb, routine, null);
				}
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			Coroutine c = new Coroutine { owner = owner, methodName = methodName };
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which) {
			foreach (Coroutine c in coroutines.Where(c => c.owner == owner && which(c)).ToList()) {
				c.done = true;
				coroutines.Remove(c);
			}
		}

		private static void Step(Coroutine c) {
			c.lastFrame = Time.frameCount;
			c.waitFor = null;
			while (!c.done) {
				if (c.stack.Count == 0) {
					c.done = true;
					break;
				}
				IEnumerator top = c.stack.Peek();
				bool moved;
				try {
					moved = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					c.done = true;
					break;
				}
				if (!moved) {
					c.stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested) {
					c.stack.Push(nested);
					continue;
				}
				if (current is WaitForSeconds wait) {
					c.waitUntil = Time.time + wait.seconds;
				} else if (current is Coroutine other) {
					c.waitFor = other;
				}
				break;
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float time) {
			invokes.Add(new PendingInvoke { owner = owner, methodName = methodName, time = Time.time + time });
		}

		internal static void ScheduleDestroy(Object obj) {
			if (obj != null && !toDestroy.Contains(obj)) {
				toDestroy.Add(obj);
			}
			// Outside RunFrame the object is destroyed at once in this stub, while Unity always
			// waits for the end of the current frame.
			if (!inFrame) {
				EndOfFrame();
			}
		}

		internal static void DestroyNow(Object obj) {
			if (obj == null) {
				return;
			}
			if (obj is GameObject go) {
				List<GameObject> all = go.transform.AllObjects().ToList();
				Deactivate(all.Where(o => o.activeInHierarchy).ToList());
				foreach (GameObject o in all) {
					foreach (Component c in o.components.ToList()) {
						DestroyComponent(c, false);
					}
					o.destroyed = true;
				}
				go.transform.SetParent(null, false);
			} else if (obj is Component component) {
				DestroyComponent(component, true);
			} else {
				obj.destroyed = true;
			}
		}

		private static void DestroyComponent(Component c, bool alone) {
			if (c is Behaviour b && b.awoken) {
				if (alone && b.enabled && b.gameObject.activeInHierarchy) {
					Call(b, "OnDisable", null);
				}
				Call(b, "OnDestroy", null);
			}
			if (c is MonoBehaviour mb) {
				StopCoroutines(mb, x => true);
				invokes.RemoveAll(i => i.owner == mb);
			}
			c.destroyed = true;
			if (alone) {
				c.gameObject.components.Remove(c);
			}
		}

		private static void EndOfFrame() {
			while (toDestroy.Count > 0) {
				Object obj = toDestroy[0];
				toDestroy.RemoveAt(0);
				DestroyNow(obj);
			}
			objects.RemoveAll(o => o.destroyed);
			if (sceneToLoad != null) {
				string scene = sceneToLoad;
				sceneToLoad = null;
				foreach (GameObject root in LiveObjects().Where(o => o.transform.parent == null && !o.keepOnLoad)) {
					DestroyNow(root);
				}
				objects.RemoveAll(o => o.destroyed);
				Application.loadedLevelName = scene;
				ViewLoader.LoadScene(scene);
			}
		}

		internal static void LoadLevel(string name) {
			sceneToLoad = name;
			if (!inFrame) {
				EndOfFrame();
			}
		}
	}
}
