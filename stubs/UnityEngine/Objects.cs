// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, Behaviour
// and MonoBehaviour. Not the engine: a plain replacement that lets the game's scripts run; the
// scene, frames and coroutines are in EngineHost.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class Object {
		private string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>Copies a GameObject with all its children and components into the scene.</summary>
		public static T Instantiate<T>(T original) where T : Object {
			return (T)EngineHost.clone(original);
		}

		/// <summary>
		/// Only a GameObject is removed here, and a component passed in is left in place, unlike
		/// Unity, which removes that component from its object.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject go = obj as GameObject;
			if (go != null) {
				EngineHost.destroy(go);
			}
		}

		/// <summary>The components of type T on active objects of the scene.</summary>
		public static T[] FindObjectsOfType<T>() where T : Component {
			List<T> found = new List<T>();
			foreach (GameObject go in EngineHost.sceneObjects()) {
				if (go.activeInHierarchy) {
					found.AddRange(go.GetComponents<T>());
				}
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool prefab;
		internal bool destroyed;
		internal bool active = true;

		public Transform transform { get; internal set; }
		public string tag { get; set; } = "Untagged";

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool register) {
			this.name = name;
			if (register) {
				transform = new Transform();
				transform.gameObject = this;
				components.Add(transform);
				EngineHost.register(this);
			}
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get {
				Transform p = transform.parent;
				return active && !destroyed && (p == null || p.gameObject.activeInHierarchy);
			}
		}

		/// <summary>Not a prefab, nor under one.</summary>
		internal bool inScene {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					if (t.gameObject.prefab || t.gameObject.destroyed) {
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>Stand-in's own: marks this object as a prefab, an original outside the scene.</summary>
		public void markPrefab() {
			prefab = true;
		}

		public void SetActive(bool value) {
			if (active != value) {
				active = value;
				EngineHost.sync(this);
			}
		}

		/// <summary>
		/// Any tag string simply compares equal or not here, unlike Unity, which throws for a tag
		/// that is not defined.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) {
				if (c is T) {
					return (T)c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component {
			List<T> found = new List<T>();
			foreach (Component c in components) {
				if (c is T) {
					found.Add((T)c);
				}
			}
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			EngineHost.sync(this);
			return c;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		/// <summary>Calls the method, private too, on each component that has it; an inactive object gets nothing.</summary>
		public void SendMessage(string methodName, object value) {
			if (!activeInHierarchy) {
				return;
			}
			foreach (Component c in components.ToArray()) {
				EngineHost.invoke(c, methodName, value);
			}
		}

		/// <summary>The first active object of the scene with that name.</summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in EngineHost.sceneObjects()) {
				if (go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object {
		internal bool awoken, started, on;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal virtual bool isEnabled { get { return true; } }

		public bool CompareTag(string t) { return gameObject.CompareTag(t); }

		/// <summary>A copy made by Instantiate starts its life anew.</summary>
		internal virtual void afterClone() {
			awoken = started = on = false;
		}

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }

		/// <summary>Itself and its active children.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> found = new List<T>();
			collect(transform, found);
			return found.ToArray();
		}

		private static void collect<T>(Transform t, List<T> found) where T : Component {
			if (!t.gameObject.activeInHierarchy) {
				return;
			}
			found.AddRange(t.gameObject.GetComponents<T>());
			foreach (Transform child in t.children) {
				collect(child, found);
			}
		}
	}

	public class Behaviour : Component {
		private bool enabledFlag = true;

		public bool enabled {
			get { return enabledFlag; }
			set {
				if (enabledFlag != value) {
					enabledFlag = value;
					EngineHost.sync(this);
				}
			}
		}

		internal override bool isEnabled { get { return enabledFlag; } }
	}

	public class MonoBehaviour : Behaviour {
		public bool useGUILayout { get; set; } = true;

		public void StartCoroutine(string methodName) { EngineHost.startRoutine(this, methodName); }

		public void StopCoroutine(string methodName) { EngineHost.stopRoutines(this, methodName); }
	}

	public class Transform : Component {
		private Vector3 localPos;
		private Quaternion localRot = Quaternion.identity;
		private Vector3 scale = Vector3.one;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		/// <summary>Setting it keeps the world position and rotation.</summary>
		public Transform parent {
			get { return parentTransform; }
			// The local scale is left unchanged, so the world scale changes under a scaled parent,
			// unlike Unity, which also keeps the world scale when the parent is set this way.
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				}
				position = p;
				rotation = r;
				EngineHost.sync(gameObject);
			}
		}

		public Vector3 position {
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 v = localPos + localRot * Vector3.Scale(scale, p);
			return parentTransform == null ? v : parentTransform.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 local = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRot) * (local - localPos);
			return new Vector3(v.x / scale.x, v.y / scale.y, v.z / scale.z);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
