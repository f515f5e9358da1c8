// Stand-in of the Unity engine, not the engine itself: objects, components and the built-in
// components that the game's scripts use (camera, colliders, rigidbody, navigation agent, animation,
// audio).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 660, 661

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		/// <summary>A destroyed object compares equal to null, as in the engine.</summary>
		public static bool operator ==(Object a, Object b) {
			bool a_null = (object)a == null || a.destroyed;
			bool b_null = (object)b == null || b.destroyed;
			return a_null || b_null ? a_null && b_null : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return o != null;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// The cast throws for any Object that is not a GameObject, unlike Unity, which also
			// instantiates components.
			return Engine.instantiate((GameObject)original, position, rotation);
		}

		public static void Destroy(Object obj, float t = 0.0f) {
			// With no delay this removes the object at once, unlike Unity, which waits until the
			// end of the current frame.
			Engine.destroy(obj, t);
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool awake;

		public Transform transform { get; }

		public bool activeSelf {
			get { return active; }
		}

		public GameObject(string name) : this(name, true) {
		}

		internal GameObject(string name, bool in_scene) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			if ( in_scene ) {
				Engine.scene.Add(this);
				if ( !Engine.loading ) Engine.wake(this);
			}
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			if ( awake && active ) Engine.enable(c);
			return c;
		}

		public void SetActive(bool value) {
			if ( value == active ) return;
			active = value;
			if ( !awake ) return;
			foreach ( Component c in components.ToArray() ) {
				if ( value ) {
					Engine.enable(c);
				} else if ( c is Behaviour b && b.awoken ) {
					Engine.call(b, "OnDisable");
				}
			}
		}

		public bool CompareTag(string tag) {
			return this.tag == tag;
		}

		public void SendMessage(string methodName) {
			send(methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value) {
			send(methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			send(methodName, null, false, options);
		}

		internal void send(string method, object value, bool has_value, SendMessageOptions options) {
			bool received = false;
			foreach ( Component c in components.ToArray() ) {
				if ( c is MonoBehaviour && Engine.call(c, method, value, has_value) ) received = true;
			}
			if ( !received && options == SendMessageOptions.RequireReceiver ) {
				Debug.LogError("SendMessage " + method + " has no receiver!");
			}
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			// A tag that is not defined gives null here, and an empty array below, unlike Unity,
			// which throws for an undefined tag.
			return Engine.scene.FirstOrDefault(go => go.active && go.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.scene.Where(go => go.active && go.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public Animation animation {
			get { return GetComponent<Animation>(); }
		}

		public Rigidbody rigidbody {
			get { return GetComponent<Rigidbody>(); }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public bool CompareTag(string tag) {
			return gameObject.CompareTag(tag);
		}

		public void SendMessage(string methodName) {
			gameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value) {
			gameObject.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			gameObject.SendMessage(methodName, options);
		}

		internal virtual Component clone() {
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
		internal bool awoken;
		internal bool started;

		internal override Component clone() {
			Behaviour b = (Behaviour)base.clone();
			b.awoken = false;
			b.started = false;
			return b;
		}
	}

	public class MonoBehaviour : Behaviour {

		public Coroutine StartCoroutine(IEnumerator routine) {
			return Engine.start_routine(this, routine);
		}

		/// <summary>Calls the method after time seconds of scaled time.</summary>
		public void Invoke(string methodName, float time) {
			Engine.after(time, this, () => Engine.call(this, methodName));
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public void LookAt(Vector3 worldPosition) {
			rotation = Quaternion.LookRotation(worldPosition - position);
		}

		public Vector3 TransformDirection(Vector3 direction) {
			return rotation * direction;
		}
	}

	public class Camera : Behaviour {

		/// <summary>The camera of the first active object tagged MainCamera.</summary>
		public static Camera main {
			get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); }
		}
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1.0f, 1.0f, 1.0f);
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		public bool useGravity;
	}

	/// <summary>Moves its transform straight towards its destination at its speed.</summary>
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f;
		Vector3 destination;
		bool moving;

		public bool SetDestination(Vector3 target) {
			// Always returns true, with no path search, unlike Unity, which can fail off the
			// NavMesh and paths around obstacles.
			destination = target;
			moving = true;
			return true;
		}

		public void Stop() {
			moving = false;
		}

		public void Stop(bool stopUpdates) {
			moving = false;
		}

		public void ResetPath() {
			moving = false;
		}

		void Update() {
			if ( moving ) transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
		}
	}

	/// <summary>A clip plays until its length has run at its speed; clips unset by the scene last 1 s.</summary>
	public class Animation : Behaviour {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		float started_at;

		/// <summary>The clip last started, for the host's listing.</summary>
		public string playing { get; private set; }

		public AnimationState this[string name] {
			get {
				if ( !states.TryGetValue(name, out AnimationState state) ) {
					states[name] = state = new AnimationState { name = name };
				}
				return state;
			}
		}

		/// <summary>
		/// fadeLength is ignored and the clip switches at once, unlike Unity, which blends the two
		/// clips over that time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength = 0.3f) {
			if ( IsPlaying(animation) ) return;
			playing = animation;
			started_at = Time.time;
		}

		public void Stop() {
			playing = null;
		}

		public bool IsPlaying(string name) {
			return name == playing && ( Time.time - started_at ) * this[name].speed < this[name].length;
		}

		internal override Component clone() {
			Animation a = (Animation)base.clone();
			a.states = states.ToDictionary(s => s.Key, s => s.Value.copy());
			return a;
		}
	}

	public class AnimationState {
		public string name;
		public float speed = 1.0f;
		public float length = 1.0f;

		internal AnimationState copy() {
			return (AnimationState)MemberwiseClone();
		}
	}

	/// <summary>A blank placeholder: only its name.</summary>
	public class AudioClip : Object {
	}

	/// <summary>Plays nothing: each clip played writes a line, `sound name`. A source plays until it is stopped.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;

		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
			PlayOneShot(clip);
		}

		public void Stop() {
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip) {
			Engine.write("sound " + clip?.name);
		}
	}
}
