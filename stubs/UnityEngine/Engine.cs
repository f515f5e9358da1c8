// Stand-in of the Unity engine, not the engine itself: the player loop that a Unity build runs
// (levels, frames, messages, coroutines, triggers, input), done plainly so that the game's scripts
// run under a console program or a test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// The host's side of the stand-in, which Unity keeps to itself: the levels of the build, the
	/// frames, the user's input, the lines logged and what the last frame drew.
	/// </summary>
	public static class Engine {

		public const float frame_time = 1.0f / 30.0f;
		public static readonly List<GameObject> scene = new List<GameObject>();
		public static readonly List<string> log = new List<string>();
		public static List<string> screen = new List<string>();
		public static bool quit;

		internal static bool loading;
		internal static readonly Dictionary<string, int> drawn = new Dictionary<string, int>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static int pending_level = -1;
		internal static AsyncOperation pending_operation;

		static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<(float at, Object owner, Action act)> timers = new List<(float, Object, Action)>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string pressed_style;
		static int pressed_n;
		static int frame_count;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float until;
			public int frame;
			public AsyncOperation operation;
		}

		/// <summary>Registers the builder of the next level index: it makes the objects a scene holds.</summary>
		public static void AddLevel(string name, Action build) {
			levels.Add(new KeyValuePair<string, Action>(name, build));
		}

		/// <summary>Keeps an object that a builder made out of the scene, as a prefab asset.</summary>
		public static void Prefab(GameObject go) {
			scene.Remove(go);
		}

		/// <summary>Presses the n-th button drawn with that style in the next frame.</summary>
		public static void Press(string style, int n = 1) {
			pressed_style = style;
			pressed_n = n;
		}

		/// <summary>Releases a key in the next frame.</summary>
		public static void Key(KeyCode key) {
			keys.Add(key);
		}

		public static void Run(float seconds) {
			for ( int a = 0; a < Math.Round(seconds / frame_time); a++ ) {
				Frame();
			}
		}

		/// <summary>Empties the scene, the levels, the input, the log, PlayerPrefs, the clock and the seed.</summary>
		public static void Reset() {
			foreach ( GameObject go in scene.ToArray() ) destroy(go, 0.0f);
			levels.Clear();
			routines.Clear();
			timers.Clear();
			touching.Clear();
			keys.Clear();
			log.Clear();
			screen = new List<string>();
			pressed_style = null;
			pending_level = -1;
			pending_operation = null;
			quit = false;
			PlayerPrefs.DeleteAll();
			Time.time = 0.0f;
			Time.timeScale = 1.0f;
			Random.InitState(0);
			Application.loadedLevel = 0;
		}

		public static void Frame() {
			frame_count++;
			Time.deltaTime = frame_time * Time.timeScale;
			Time.time += Time.deltaTime;

			foreach ( Behaviour b in live() ) {
				if ( !b.started ) {
					b.started = true;
					call(b, "Start");
				}
			}
			physics();
			foreach ( Behaviour b in live() ) {
				if ( b.started ) call(b, "Update");
			}
			foreach ( var t in timers.ToArray() ) {
				if ( t.at <= Time.time && timers.Remove(t) && t.owner != null ) t.act();
			}
			foreach ( Routine r in routines.ToArray() ) {
				if ( r.owner == null || !r.owner.gameObject.activeSelf ) {
					routines.Remove(r);
				} else if ( ( r.operation != null ? r.operation.isDone : r.frame < frame_count && Time.time >= r.until ) && !step(r) ) {
					routines.Remove(r);
				}
			}

			screen = new List<string>();
			drawn.Clear();
			foreach ( Behaviour b in live() ) {
				if ( b.started ) call(b, "OnGUI");
			}
			pressed_style = null;
			keys.Clear();

			if ( pending_level >= 0 ) load();
		}

		static IEnumerable<Behaviour> live() {
			foreach ( GameObject go in scene.ToArray() ) {
				foreach ( Component c in go.components.ToArray() ) {
					if ( go.activeSelf && c != null && c is Behaviour b && b.enabled ) yield return b;
				}
			}
		}

		internal static int level_index(string name) {
			int index = levels.FindIndex(l => l.Key == name);
			if ( index < 0 ) Debug.LogError("Level '" + name + "' is not in the build");
			return index;
		}

		static void load() {
			int index = pending_level;
			pending_level = -1;
			foreach ( GameObject go in scene.ToArray() ) destroy(go, 0.0f);
			routines.Clear();
			timers.Clear();
			touching.Clear();
			Application.loadedLevel = index;
			loading = true;
			levels[index].Value();
			loading = false;
			foreach ( GameObject go in scene.ToArray() ) wake(go);
			if ( pending_operation != null ) {
				pending_operation.isDone = true;
				pending_operation = null;
			}
		}

		/// <summary>Calls a message by name, public or private, with no argument or one.</summary>
		internal static bool call(Component c, string name, object value = null, bool has_value = false) {
			Type type = c.GetType();
			if ( !methods.TryGetValue((type, name), out MethodInfo m) ) {
				for ( Type t = type; m == null && t != null; t = t.BaseType ) {
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				}
				methods[(type, name)] = m;
			}
			if ( m == null ) return false;

			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if ( ps.Length == 1 ) {
				Type p = ps[0].ParameterType;
				args = new object[] { has_value && p.IsPrimitive && value is IConvertible ? Convert.ChangeType(value, p) : value };
			}
			m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
			return true;
		}

		internal static void wake(GameObject go) {
			go.awake = true;
			if ( go.activeSelf ) {
				foreach ( Component c in go.components.ToArray() ) enable(c);
			}
		}

		internal static void enable(Component c) {
			if ( c is Behaviour b ) {
				if ( !b.awoken ) {
					b.awoken = true;
					call(b, "Awake");
				}
				call(b, "OnEnable");
			}
		}

		internal static void after(float delay, Object owner, Action act) {
			timers.Add((Time.time + delay, owner, act));
		}

		internal static Coroutine start_routine(MonoBehaviour owner, IEnumerator steps) {
			Routine r = new Routine { owner = owner, steps = steps };
			if ( step(r) ) routines.Add(r);
			return new Coroutine();
		}

		static bool step(Routine r) {
			if ( !r.steps.MoveNext() ) return false;
			r.frame = frame_count;
			r.until = Time.time + ( r.steps.Current is WaitForSeconds w ? w.seconds : 0.0f );
			r.operation = r.steps.Current as AsyncOperation;
			return true;
		}

		internal static void destroy(Object target, float delay) {
			if ( delay > 0.0f ) {
				after(delay, target, () => destroy(target, 0.0f));
				return;
			}
			// A destroyed object's behaviours get OnDisable first, as when it is deactivated.
			( target as GameObject )?.SetActive(false);
			target.destroyed = true;
			if ( target is GameObject go ) {
				scene.Remove(go);
				foreach ( Component c in go.components ) c.destroyed = true;
			} else if ( target is Component c ) {
				c.gameObject.components.Remove(c);
			}
		}

		/// <summary>
		/// Copies a prefab into the scene. Fields that point at the prefab or its own components
		/// point at the copy's.
		/// </summary>
		internal static GameObject instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = new GameObject(original.name + "(Clone)", false) { tag = original.tag };
			copy.active = original.active;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [original] = copy, [original.transform] = copy.transform };
			foreach ( Component c in original.components ) {
				if ( c is Transform ) continue;
				Component n = c.clone();
				n.gameObject = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach ( Component n in copy.components ) {
				for ( Type t = n.GetType(); t != typeof(Component); t = t.BaseType ) {
					foreach ( FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) ) {
						if ( f.GetValue(n) is object v && map.TryGetValue(v, out object m) ) f.SetValue(n, m);
					}
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			scene.Add(copy);
			wake(copy);
			return copy;
		}

		/// <summary>Boxes around their transforms: each side of a new overlap gets OnTriggerEnter once.</summary>
		static void physics() {
			BoxCollider[] boxes = scene.Where(go => go.activeSelf).SelectMany(go => go.components.OfType<BoxCollider>()).Where(b => b.enabled).ToArray();
			for ( int i = 0; i < boxes.Length; i++ ) {
				for ( int j = i + 1; j < boxes.Length; j++ ) {
					BoxCollider a = boxes[i], b = boxes[j];
					Vector3 pa = a.transform.position, pb = b.transform.position;
					bool overlap = Math.Abs(pa.x - pb.x) * 2 <= a.size.x + b.size.x
						&& Math.Abs(pa.y - pb.y) * 2 <= a.size.y + b.size.y
						&& Math.Abs(pa.z - pb.z) * 2 <= a.size.z + b.size.z;
					if ( !overlap ) {
						touching.Remove((a, b));
					} else if ( a != null && b != null && touching.Add((a, b)) ) {
						a.gameObject.send("OnTriggerEnter", b, true, SendMessageOptions.DontRequireReceiver);
						if ( b != null ) b.gameObject.send("OnTriggerEnter", a, true, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}

		internal static bool press(GUIStyle style) {
			drawn.TryGetValue(style.name, out int n);
			drawn[style.name] = ++n;
			screen.Add("button " + style.name);
			if ( pressed_style != style.name || pressed_n != n ) return false;
			pressed_style = null;
			return true;
		}

		internal static void write(string line) {
			Console.WriteLine(line);
			log.Add(line);
		}
	}
}
