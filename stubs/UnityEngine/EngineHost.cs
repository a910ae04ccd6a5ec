// Stand-in for the Unity engine's scene and player loop. EngineHost is this stand-in's own entry,
// not a Unity API: the host (example/, tests/) builds a scene, then calls frame(dt) to run one frame.
// Objects built before the first frame are the loaded scene; objects made while playing are awakened
// at once. Messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable) are found by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public static class EngineHost {
		private class Routine {
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public bool dead, endOfFrame;
			public int frame;
			public double until;
		}

		private const BindingFlags anyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static List<GameObject> objects = new List<GameObject>();
		private static List<Routine> routines = new List<Routine>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static bool playing { get; private set; }

		/// <summary>Empties the scene and the engine's clocks, for a new scene.</summary>
		public static void reset() {
			objects = new List<GameObject>();
			routines = new List<Routine>();
			playing = false;
			Time.reset();
			Input.clear();
			Social.clear();
		}

		/// <summary>Runs one frame: load on the first, time, Starts, Update, coroutines, LateUpdate, end of frame.</summary>
		public static void frame(float deltaTime) {
			if (!playing) {
				load();
			}
			Time.advance(deltaTime);
			List<Component> pending;
			while ((pending = live(c => !c.started)).Count > 0) {
				foreach (Component c in pending) {
					if (!c.started && c.on) {
						c.started = true;
						call(c, "Start");
					}
				}
			}
			List<Component> running = live(c => c.started);
			each(running, "Update");
			resume(false);
			each(running, "LateUpdate");
			resume(true);
			Input.clear();
		}

		internal static void register(GameObject go) { objects.Add(go); }

		internal static List<GameObject> sceneObjects() {
			return objects.FindAll(go => go.inScene);
		}

		private static void load() {
			playing = true;
			List<Component> all = new List<Component>();
			foreach (GameObject go in sceneObjects()) {
				all.AddRange(go.components);
			}
			foreach (Component c in all) {
				if (!c.awoken && c.gameObject.activeInHierarchy) {
					c.awoken = true;
					call(c, "Awake");
				}
			}
			foreach (Component c in all) {
				update(c);
			}
		}

		private static List<Component> live(Predicate<Component> which) {
			List<Component> found = new List<Component>();
			foreach (GameObject go in sceneObjects()) {
				foreach (Component c in go.components) {
					if (c.on && which(c)) {
						found.Add(c);
					}
				}
			}
			return found;
		}

		private static void each(List<Component> components, string message) {
			foreach (Component c in components) {
				if (c.on) {
					call(c, message);
				}
			}
		}

		/// <summary>Brings the lifecycle of every component under go in line with its active state.</summary>
		internal static void sync(GameObject go) {
			if (!playing || !go.inScene) {
				return;
			}
			List<Component> all = new List<Component>();
			gather(go.transform, all);
			foreach (Component c in all) {
				update(c);
			}
		}

		internal static void sync(Component c) {
			if (playing && c.gameObject.inScene) {
				update(c);
			}
		}

		private static void gather(Transform t, List<Component> all) {
			all.AddRange(t.gameObject.components);
			foreach (Transform child in t.children.ToArray()) {
				gather(child, all);
			}
		}

		private static void update(Component c) {
			if (!c.awoken && c.gameObject.activeInHierarchy) {
				c.awoken = true;
				call(c, "Awake");
			}
			bool alive = c.gameObject.activeInHierarchy;
			if (alive && c.isEnabled && !c.on) {
				c.on = true;
				call(c, "OnEnable");
			} else if (!(alive && c.isEnabled) && c.on) {
				c.on = false;
				call(c, "OnDisable");
			}
			if (!alive) {
				routines.ForEach(r => r.dead |= r.owner == c);
			}
		}

		internal static Object clone(Object original) {
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			gather(root.transform, sources);
			foreach (Component c in sources) {
				if (!map.ContainsKey(c.gameObject)) {
					GameObject go = new GameObject(c.gameObject.name, false);
					go.tag = c.gameObject.tag;
					go.active = c.gameObject.activeSelf;
					map[c.gameObject] = go;
				}
				map[c] = RuntimeHelpers.GetUninitializedObject(c.GetType());
			}
			foreach (Component c in sources) {
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(anyInstance)) {
						f.SetValue(map[c], remap(f.GetValue(c), map));
					}
				}
				Component copy = (Component)map[c];
				copy.afterClone();
				copy.gameObject.components.Add(copy);
				if (copy is Transform) {
					copy.gameObject.transform = (Transform)copy;
				}
			}
			GameObject rootCopy = (GameObject)map[root];
			rootCopy.name = root.name + "(Clone)";
			Transform rootTransform = rootCopy.transform;
			rootTransform.parentTransform = null;
			rootTransform.localPosition = root.transform.position;
			rootTransform.localRotation = root.transform.rotation;
			foreach (Component c in sources) {
				if (c is Transform) {
					register((GameObject)map[c.gameObject]);
				}
			}
			sync(rootCopy);
			return (Object)map[original];
		}

		/// <summary>References into the copied hierarchy point to the copies; collections are copied.</summary>
		private static object remap(object value, Dictionary<object, object> map) {
			if (value == null) {
				return null;
			}
			object mapped;
			if (map.TryGetValue(value, out mapped)) {
				return mapped;
			}
			Array array = value as Array;
			if (array != null) {
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) {
					copy.SetValue(remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) {
					list.Add(remap(item, map));
				}
				return list;
			}
			return value;
		}

		internal static void destroy(GameObject go) {
			List<Component> all = new List<Component>();
			gather(go.transform, all);
			bool wasInScene = go.inScene;
			all.ForEach(c => c.gameObject.destroyed = true);
			if (wasInScene && playing) {
				all.ForEach(update);
			}
			if (go.transform.parent != null) {
				go.transform.parent.children.Remove(go.transform);
			}
			objects.RemoveAll(o => o.destroyed);
		}

		internal static void startRoutine(MonoBehaviour owner, string name) {
			if (!owner.gameObject.activeInHierarchy) {
				Debug.Log("Coroutine '" + name + "' couldn't be started because the game object '" + owner.name + "' is inactive!");
				return;
			}
			Routine r = new Routine { owner = owner, name = name, body = (IEnumerator)find(owner.GetType(), name, 0).Invoke(owner, BindingFlags.DoNotWrapExceptions, null, null, null) };
			routines.Add(r);
			step(r);
		}

		internal static void stopRoutines(MonoBehaviour owner, string name) {
			routines.ForEach(r => r.dead |= r.owner == owner && r.name == name);
		}

		private static void step(Routine r) {
			if (!r.body.MoveNext()) {
				r.dead = true;
				return;
			}
			object wait = r.body.Current;
			r.endOfFrame = wait is WaitForEndOfFrame;
			r.frame = Time.frameCount;
			r.until = wait is WaitForSeconds ? Time.preciseTime + ((WaitForSeconds)wait).seconds : 0;
		}

		/// <summary>null waits a frame, WaitForSeconds scaled time, WaitForEndOfFrame the end of this frame.</summary>
		private static void resume(bool endOfFrame) {
			foreach (Routine r in routines.ToArray()) {
				if (!r.dead && r.endOfFrame == endOfFrame && (endOfFrame || (r.frame < Time.frameCount && Time.preciseTime >= r.until))) {
					step(r);
				}
			}
			routines.RemoveAll(r => r.dead);
		}

		private static void call(Component c, string message) {
			MethodInfo m = find(c.GetType(), message, 0);
			if (m != null) {
				m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}

		internal static void invoke(Component c, string methodName, object value) {
			MethodInfo m = find(c.GetType(), methodName, 1) ?? find(c.GetType(), methodName, 0);
			if (m != null) {
				object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
				m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}

		/// <summary>An instance method of that name and parameter count, whatever its access.</summary>
		private static MethodInfo find(Type type, string name, int parameters) {
			MethodInfo found;
			if (methods.TryGetValue((type, name + parameters), out found)) {
				return found;
			}
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(anyInstance)) {
					if (m.Name == name && m.GetParameters().Length == parameters) {
						found = m;
					}
				}
			}
			methods[(type, name + parameters)] = found;
			return found;
		}
	}
}
