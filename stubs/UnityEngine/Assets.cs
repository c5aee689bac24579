// Stand-in for Unity's assets: blank sprites, textures, clips, materials and shaders (missing art),
// text assets, and Resources.Load over the view and data files in the build output's Resources/.
using System;
using System.IO;

namespace UnityEngine {
	public class Texture : Object {
		public int width = 64;
		public int height = 64;
	}

	public class Sprite : Object {
		public Texture texture = new Texture();
		public float pixelsPerUnit = 100;

		public Bounds bounds {
			get { return new Bounds(Vector3.zero, new Vector3(texture.width / pixelsPerUnit, texture.height / pixelsPerUnit, 0)); }
		}
	}

	public class Shader : Object {
	}

	public class Material : Object {
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;

		public Material() {
		}

		public Material(Material source) {
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			color = source.color;
		}

		// A shader property only changes what is drawn, and nothing is drawn.
		public void SetColor(string propertyName, Color value) {
		}
	}

	public class AudioClip : Object {
	}

	public class TextAsset : Object {
		public string text;
	}

	public static class Resources {
		internal static string Folder {
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static T Load<T>(string path) where T : Object {
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type type) {
			if (type == typeof(TextAsset)) {
				string file = Path.Combine(Folder, path + ".txt");
				return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
			}
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) {
				GameObject prefab = ViewLoader.LoadPrefab(path);
				return prefab == null || type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
			}
			Object blank = (Object)Activator.CreateInstance(type);
			blank.name = Path.GetFileName(path);
			return blank;
		}
	}
}
