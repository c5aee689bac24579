// Stand-in for Unity's scene and prefab loading: builds objects from the view files (README, "Views")
// and copies them as Instantiate does, remapping references inside the copied hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	internal static class ViewLoader {
		private class Node {
			internal string name;
			internal bool active = true;
			internal string[] components;
			internal readonly List<string[]> settings = new List<string[]>();
			internal readonly List<Node> children = new List<Node>();
			internal GameObject built;
			internal int line;
			internal string file;
		}

		private static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static GameObject LoadPrefab(string name) {
			if (!prefabs.TryGetValue(name, out GameObject prefab)) {
				string file = Path.Combine(Resources.Folder, name + ".view");
				prefab = File.Exists(file) ? Build(Parse(file)).FirstOrDefault() : null;
				prefabs[name] = prefab;
			}
			return prefab;
		}

		internal static void LoadScene(string name) {
			string file = Path.Combine(Resources.Folder, "Scenes", name + ".view");
			if (!File.Exists(file)) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded");
				return;
			}
			foreach (GameObject root in Build(Parse(file))) {
				Cloner.MakeLive(root, null);
			}
		}

		private static List<Node> Parse(string file) {
			List<Node> roots = new List<Node>();
			List<Node> stack = new List<Node>();
			string[] lines = File.ReadAllLines(file);
			for (int i = 0; i < lines.Length; i++) {
				string text = lines[i].TrimEnd();
				string trimmed = text.TrimStart();
				if (trimmed.Length == 0 || trimmed.StartsWith("#")) {
					continue;
				}
				int depth = (text.Length - trimmed.Length) / 2;
				int eq = trimmed.IndexOf(" = ");
				int plus = trimmed.IndexOf(" += ");
				if (eq > 0 || plus > 0) {
					int at = plus > 0 && (eq < 0 || plus < eq) ? plus : eq;
					stack[depth - 1].settings.Add(new[] { trimmed.Substring(0, at).Trim(), trimmed.Substring(trimmed.IndexOf('=', at) + 1).Trim(), (i + 1).ToString() });
					continue;
				}
				int colon = trimmed.IndexOf(':');
				Node node = new Node { line = i + 1, file = Path.GetFileName(file) };
				node.name = trimmed.Substring(0, colon).Trim();
				if (node.name.StartsWith("-")) {
					node.active = false;
					node.name = node.name.Substring(1);
				}
				node.components = trimmed.Substring(colon + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				stack.RemoveRange(depth, stack.Count - depth);
				if (depth == 0) {
					roots.Add(node);
				} else {
					stack[depth - 1].children.Add(node);
				}
				stack.Add(node);
			}
			return roots;
		}

		private static List<GameObject> Build(List<Node> roots) {
			List<GameObject> built = new List<GameObject>();
			foreach (Node root in roots) {
				List<Node> all = new List<Node>();
				built.Add(Create(root, null, all));
				foreach (Node node in all) {
					foreach (string[] setting in node.settings) {
						try {
							Apply(node, root, setting[0], setting[1]);
						} catch (Exception e) {
							Debug.LogError(node.file + ":" + setting[2] + ": " + e.Message);
						}
					}
				}
				foreach (Node node in all) {
					Bind(node.built);
				}
			}
			return built;
		}

		private static GameObject Create(Node node, Transform parent, List<Node> all) {
			GameObject go = new GameObject(node.name, true);
			go.activeSelfValue = node.active;
			node.built = go;
			all.Add(node);
			go.transform.AttachTo(parent);
			foreach (string typeName in node.components) {
				Type type = FindType(typeName);
				if (type == null) {
					Debug.LogError(node.file + ":" + node.line + ": unknown component " + typeName);
					continue;
				}
				Component c = (Component)Activator.CreateInstance(type, true);
				c.gameObject = go;
				go.components.Add(c);
				// As Unity's serializer does, a serialized list field starts empty, not null.
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(x => x.GetValue(c) == null && x.FieldType.IsGenericType && x.FieldType.GetGenericTypeDefinition() == typeof(List<>))) {
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
				}
			}
			foreach (Node child in node.children) {
				Create(child, go.transform, all);
			}
			return go;
		}

		internal static Type FindType(string name) {
			foreach (Assembly assembly in new[] { PlayerLoop.GameAssembly, typeof(ViewLoader).Assembly }) {
				Type type = assembly.GetType(name) ?? assembly.GetType("UnityEngine." + name);
				if (type != null && typeof(Component).IsAssignableFrom(type)) {
					return type;
				}
			}
			return null;
		}

		private static void Apply(Node node, Node root, string key, string value) {
			GameObject go = node.built;
			string typeName = key.Contains('.') ? key.Substring(0, key.IndexOf('.')) : null;
			string member = typeName == null ? key : key.Substring(typeName.Length + 1);
			foreach (Component c in go.components) {
				if (typeName != null && c.GetType().Name != typeName) {
					continue;
				}
				FieldInfo field = FindField(c.GetType(), member);
				PropertyInfo property = field == null ? c.GetType().GetProperty(member, Members) : null;
				if (field == null && (property == null || !property.CanWrite)) {
					continue;
				}
				Type memberType = field != null ? field.FieldType : property.PropertyType;
				object current = field != null ? field.GetValue(c) : property.GetValue(c);
				object parsed;
				if (memberType.IsGenericType && memberType.GetGenericTypeDefinition() == typeof(List<>)) {
					IList list = (IList)(current ?? Activator.CreateInstance(memberType));
					list.Add(Parse(memberType.GetGenericArguments()[0], value, go, root));
					parsed = list;
				} else {
					parsed = Parse(memberType, value, go, root);
				}
				if (field != null) {
					field.SetValue(c, parsed);
				} else {
					property.SetValue(c, parsed);
				}
				return;
			}
			throw new Exception("no component of " + go.name + " has " + key);
		}

		private static FieldInfo FindField(Type type, string name) {
			for (Type t = type; t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
				if (f != null) {
					return f;
				}
			}
			return null;
		}

		private static object Parse(Type type, string value, GameObject go, Node root) {
			CultureInfo inv = CultureInfo.InvariantCulture;
			if (type == typeof(string)) {
				return value.Replace("\\n", "\n");
			}
			if (type.IsEnum) {
				return Enum.Parse(type, value, true);
			}
			if (type == typeof(int) || type == typeof(float) || type == typeof(bool) || type == typeof(double) || type == typeof(long)) {
				return Convert.ChangeType(value, type, inv);
			}
			if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color)) {
				float[] n = value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, inv)).ToArray();
				if (type == typeof(Color)) {
					return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
				}
				Vector3 v = new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
				return type == typeof(Vector2) ? (object)(Vector2)v : v;
			}
			if (value.StartsWith("#")) {
				Object blank = (Object)Activator.CreateInstance(type);
				blank.name = value.Substring(1);
				return blank;
			}
			GameObject target = null;
			if (value.StartsWith("@")) {
				target = LoadPrefab(value.Substring(1));
			} else if (value.StartsWith("/")) {
				Transform t = root.built.transform.Find(value.Substring(1));
				target = t == null ? null : t.gameObject;
			}
			if (target == null) {
				if (typeof(Object).IsAssignableFrom(type)) {
					throw new Exception("cannot find " + value);
				}
				return CallbackFor(type, value, go);
			}
			if (type == typeof(GameObject)) {
				return target;
			}
			return target.GetComponent(type) ?? throw new Exception(value + " has no " + type.Name);
		}

		// `Type.Method`: a callback (NGUI's EventDelegate or a C# delegate) to a public method of the
		// nearest component of that type on this object or an ancestor.
		private static object CallbackFor(Type type, string value, GameObject go) {
			string[] parts = value.Split('.');
			for (Transform t = go.transform; t != null; t = t.parent) {
				Component c = t.gameObject.components.FirstOrDefault(x => x.GetType().Name == parts[0]);
				if (c != null) {
					if (typeof(Delegate).IsAssignableFrom(type)) {
						return Delegate.CreateDelegate(type, c, parts[1]);
					}
					return Activator.CreateInstance(type, c, parts[1]);
				}
			}
			throw new Exception("no component " + parts[0] + " above " + go.name);
		}

		/// <summary>
		/// An object whose name is a serialized field of a component on an ancestor fills the nearest
		/// such field that is still empty (or appends to it, for a list).
		/// </summary>
		private static void Bind(GameObject go) {
			for (Transform t = go.transform.parent; t != null; t = t.parent) {
				foreach (Component c in t.gameObject.components) {
					FieldInfo field = FindField(c.GetType(), go.name);
					if (field == null || !field.IsPublic) {
						continue;
					}
					Type type = field.FieldType;
					bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
					object value = BindValue(isList ? type.GetGenericArguments()[0] : type, go);
					if (value == null) {
						continue;
					}
					object current = field.GetValue(c);
					if (isList) {
						if (current == null) {
							current = Activator.CreateInstance(type);
							field.SetValue(c, current);
						}
						((IList)current).Add(value);
					} else if (current == null || (current is Object o && o == null)) {
						field.SetValue(c, value);
					}
					return;
				}
			}
		}

		private static object BindValue(Type type, GameObject go) {
			if (type == typeof(GameObject)) {
				return go;
			}
			return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
		}
	}

	internal static class Cloner {
		private static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		internal static Object Clone(Object original, Transform parent) {
			if (original is GameObject || original is Component) {
				GameObject source = original is Component c ? c.gameObject : (GameObject)original;
				Dictionary<object, object> map = new Dictionary<object, object>();
				GameObject copy = CopyTree(source, null, map);
				foreach (KeyValuePair<object, object> pair in map.ToList()) {
					if (pair.Key is Component from && !(from is Transform)) {
						CopyFields(from, pair.Value, from.GetType(), map);
					}
				}
				// Only a copy of a prefab gets "(Clone)" here, while Unity's Instantiate adds it
				// to every copy.
				copy.name = source.name + (source.isTemplate ? "(Clone)" : "");
				MakeLive(copy, parent);
				return original is Component ? (Object)map[original] : copy;
			}
			Object asset = (Object)Activator.CreateInstance(original.GetType());
			CopyFields(original, asset, original.GetType(), new Dictionary<object, object>());
			asset.name = original.name;
			return asset;
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map) {
			GameObject copy = new GameObject(source.name, true);
			copy.activeSelfValue = source.activeSelfValue;
			copy.layer = source.layer;
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.AttachTo(parent);
			foreach (Component c in source.components.Where(x => !(x is Transform))) {
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = copy;
				copy.components.Add(n);
				map[c] = n;
				if (c is Behaviour b) {
					((Behaviour)n).enabled = b.enabled;
				}
			}
			foreach (Transform child in source.transform.children) {
				CopyTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		private static void CopyFields(object from, object to, Type type, Dictionary<object, object> map) {
			for (Type t = type; t != null && !engineBases.Contains(t) && t != typeof(object); t = t.BaseType) {
				// Every instance field is copied here, private and unserialized ones too, while
				// Unity's Instantiate copies only serialized fields.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					f.SetValue(to, Copy(f.GetValue(from), map));
				}
			}
		}

		private static object Copy(object value, Dictionary<object, object> map) {
			if (value == null || value is string || value.GetType().IsValueType) {
				return value;
			}
			if (map.TryGetValue(value, out object mapped)) {
				return mapped;
			}
			if (value is Object) {
				return value;
			}
			if (value is Delegate d) {
				return Delegate.Combine(d.GetInvocationList().Select(x => x.Target != null && map.TryGetValue(x.Target, out object target)
					? Delegate.CreateDelegate(x.GetType(), target, x.Method) : x).ToArray());
			}
			Type type = value.GetType();
			if (value is Array array) {
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) {
					copy.SetValue(Copy(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList list && type.IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list) {
					copy.Add(Copy(item, map));
				}
				return copy;
			}
			if (value is IDictionary dict && type.IsGenericType) {
				IDictionary copy = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry e in dict) {
					copy[Copy(e.Key, map)] = Copy(e.Value, map);
				}
				return copy;
			}
			// Only [Serializable] classes outside any namespace are deep-copied here and other
			// objects stay shared, while Unity copies serialized classes in any namespace.
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.Namespace == null) {
				object copy = Activator.CreateInstance(type, true);
				map[value] = copy;
				CopyFields(value, copy, type, map);
				return copy;
			}
			return value;
		}

		/// <summary>
		/// Puts a built hierarchy into the scene and runs Awake and OnEnable on what is active.
		/// </summary>
		internal static void MakeLive(GameObject root, Transform parent) {
			List<GameObject> all = root.transform.AllObjects().ToList();
			foreach (GameObject go in all) {
				go.isTemplate = false;
				PlayerLoop.Register(go);
			}
			if (parent != null) {
				root.transform.SetParent(parent, false);
			}
			PlayerLoop.Activate(all.Where(o => o.activeInHierarchy).ToList());
		}
	}
}
