// Stand-in for the Unity engine's built-in components. There is no renderer, audio or physics here:
// each component holds what the game's scripts set and read, and Camera projects orthographically.
using System.Collections.Generic;

namespace UnityEngine {

	public class Material : Object {
		public Color color { get; set; } = Color.white;

		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; }

		/// <summary>"_Color" is the colour property.</summary>
		public void SetColor(string property, Color value) {
			if (property == "_Color") {
				color = value;
			}
		}
	}

	public class Texture2D : Object { }

	public class Sprite : Object { }

	public class Renderer : Component {
		private Material[] shared = new Material[] { new Material() };
		private bool ownCopies;

		public bool enabled { get; set; } = true;

		/// <summary>This renderer's own copies, made on first read.</summary>
		public Material[] materials {
			get {
				if (!ownCopies) {
					ownCopies = true;
					shared = System.Array.ConvertAll(shared, m => new Material(m));
				}
				return (Material[])shared.Clone();
			}
			set {
				shared = (Material[])value.Clone();
				ownCopies = true;
			}
		}

		public Material[] sharedMaterials {
			get { return (Material[])shared.Clone(); }
			set {
				shared = (Material[])value.Clone();
				ownCopies = false;
			}
		}
	}

	public class SpriteRenderer : Renderer {
		public Color color { get; set; } = Color.white;
	}

	public class TrailRenderer : Renderer {
		public float time { get; set; } = 5;
	}

	public class ParticleSystem : Component {
		private bool playing;

		public float time { get; set; }
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10;
		public Color startColor { get; set; } = Color.white;

		/// <summary>An effect on an inactive object is not playing.</summary>
		public bool isPlaying { get { return playing && gameObject.activeInHierarchy; } }

		public void Play() { playing = gameObject.activeInHierarchy; }
		public void Stop() { playing = false; }
	}

	public class EllipsoidParticleEmitter : Component {
		public bool emit { get; set; } = true;
	}

	public class AnimationState {
		public float normalizedTime { get; set; }
		public float speed { get; set; } = 1;
	}

	public class Animation : Behaviour {
		private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string clip] {
			get {
				if (!states.ContainsKey(clip)) {
					states[clip] = new AnimationState();
				}
				return states[clip];
			}
		}

		public bool Play() { return true; }

		public bool Play(string clip) { return true; }

		internal override void afterClone() {
			base.afterClone();
			states = new Dictionary<string, AnimationState>();
		}
	}

	public class Animator : Behaviour { }

	public class AudioSource : Behaviour {
		public float volume { get; set; } = 1;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour {
		public LightShadows shadows { get; set; } = LightShadows.Hard;
	}

	public class TextMesh : Component {
		public Color color { get; set; } = Color.white;
	}

	public class Rigidbody : Component {
		public Vector3 velocity { get; set; }
		public void MovePosition(Vector3 position) { transform.position = position; }
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public bool isKinematic { get; set; }
	}

	public class Collider : Component { }

	public class Collider2D : Behaviour { }

	/// <summary>Orthographic, looking along its forward axis; the view is 2 * orthographicSize high.</summary>
	public class Camera : Behaviour {
		public float orthographicSize { get; set; } = 5;

		/// <summary>The active camera tagged "MainCamera".</summary>
		public static Camera main {
			get {
				foreach (Camera c in FindObjectsOfType<Camera>()) {
					if (c.CompareTag("MainCamera")) {
						return c;
					}
				}
				return null;
			}
		}

		private float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(local.x / (2 * halfWidth) + 0.5f, local.y / (2 * orthographicSize) + 0.5f, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 local = new Vector3((p.x / Screen.width - 0.5f) * 2 * halfWidth, (p.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z);
			return transform.position + transform.rotation * local;
		}
	}
}
