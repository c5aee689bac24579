// Stand-in for Unity's renderers, cameras, colliders and audio: they keep their state, draw nothing,
// and a sound "plays" by being recorded in PlayerLoop.Sounds.
using System.Linq;

namespace UnityEngine {
	public class Renderer : Behaviour {
		public Material sharedMaterial;
		private Material instance;

		public Material material {
			get {
				if (instance == null) {
					instance = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
				}
				return instance;
			}
		}
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class MeshRenderer : Renderer {
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;

		public static Camera main {
			// This stub ignores tags, while Unity's needs the MainCamera tag.
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); }
		}
	}

	public class Collider : Behaviour {
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
	}

	public class Collider2D : Behaviour {
	}

	public class BoxCollider2D : Collider2D {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;

		public bool isPlaying { get; private set; }

		public void Play() {
			// isPlaying never goes false here, while in Unity it does when a non-looping clip
			// ends.
			isPlaying = true;
			Record(clip);
		}

		public static void PlayClipAtPoint(AudioClip sound, Vector3 position, float volumeScale = 1) {
			Record(sound);
		}

		private static void Record(AudioClip sound) {
			if (sound != null) {
				PlayerLoop.Sounds.Add(sound.name);
			}
		}
	}
}
