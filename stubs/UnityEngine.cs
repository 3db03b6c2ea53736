// Stand-in for UnityEngine, the Unity engine that hosts these scripts. Unity can't run here:
// this gives the members the scripts call, doing their work plainly. The host (example/, tests/)
// builds a scene in code and advances it a frame at a time with Host.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum TouchPhase { Began, Moved, Ended }
	public enum KeyCode { LeftArrow, RightArrow }

	// What Unity itself does between frames: the objects of the scene, Start, Update, coroutines.
	public static class Host
	{
		public static List<GameObject> Objects = new List<GameObject> ();
		public static List<Coroutine> Coroutines = new List<Coroutine> ();
		public static int frameCount;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		public static void Reset (int seed)
		{
			Objects.Clear ();
			Coroutines.Clear ();
			frameCount = 0;
			Time.time = 0;
			Random.InitState (seed);
			LeanTween.cancelAll ();
			PoolManager.Pools.Clear ();
			WaypointManager.Paths.Clear ();
		}

		// One frame: time moves on, Start on the scripts that have not started, Update on the active ones, then the coroutines, then the tweens.
		public static void Frame (float deltaTime)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> active = Behaviours ().Where (b => b.enabled && b.gameObject.activeInHierarchy).ToList ();
			foreach (MonoBehaviour b in active.Where (b => !b.started)) {
				b.started = true;
				Call (b, "Start", null);
			}
			foreach (MonoBehaviour b in active)
				if (b.enabled && b.gameObject.activeInHierarchy)
					Call (b, "Update", null);
			foreach (Coroutine c in Coroutines.ToList ()) {
				if (!c.owner.gameObject.activeInHierarchy)
					Coroutines.Remove (c);
				else if (c.Ready ())
					c.Step ();
			}
			Coroutines.RemoveAll (c => c.done);
			LeanTween.update ();
			Input.key = null;
			Input.touches = new Touch[0];
		}

		public static IEnumerable<MonoBehaviour> Behaviours ()
		{
			return Objects.SelectMany (o => o.components).OfType<MonoBehaviour> ();
		}

		// Calls the method of that name on the script, if it has one; one that returns IEnumerator runs as a coroutine, which is returned.
		public static Coroutine Call (Component c, string name, object arg)
		{
			Type type = c.GetType ();
			if (!methods.TryGetValue ((type, name), out MethodInfo m)) {
				m = type.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where (x => x.Name == name && x.GetParameters ().Length <= 1).OrderByDescending (x => x.GetParameters ().Length).FirstOrDefault ();
				methods [(type, name)] = m;
			}
			if (m == null)
				return null;
			ParameterInfo[] p = m.GetParameters ();
			object[] args = p.Length == 0 ? null : new object[] { arg == null || p [0].ParameterType.IsInstanceOfType (arg) ? arg : Convert.ChangeType (arg, p [0].ParameterType) };
			object result = m.Invoke (c, args);
			return result is IEnumerator routine && c is MonoBehaviour b ? b.StartCoroutine (routine) : null;
		}
	}

	public class Object
	{
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool (Object o)
		{
			// Only a null reference is false here; Unity's test is also false for a destroyed
			// object.
			return !ReferenceEquals (o, null);
		}

		// Clones a GameObject with its children and components: references into the original point into the clone, others are kept.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned here: a component passed in fails the cast, while
			// Unity clones the component's object and returns the matching component.
			GameObject source = (GameObject)original;
			var map = new Dictionary<Object, Object> ();
			GameObject clone = CloneTree (source, map);
			clone.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields ((Component)pair.Key, (Component)pair.Value, map);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.SetActive (source.activeSelf);
			return clone;
		}

		static GameObject CloneTree (GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject (source.name);
			go.activeSelf = false;
			go.tag = source.tag;
			go.layer = source.layer;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			map [source] = go;
			map [source.transform] = go.transform;
			foreach (Component c in source.components.Skip (1)) {
				var copy = (Component)Activator.CreateInstance (c.GetType ());
				copy.gameObject = go;
				go.components.Add (copy);
				map [c] = copy;
			}
			foreach (Transform child in source.transform.children) {
				GameObject childClone = CloneTree (child.gameObject, map);
				childClone.transform.parentTransform = go.transform;
				go.transform.children.Add (childClone.transform);
				childClone.activeSelf = child.gameObject.activeSelf;
			}
			return go;
		}

		// Unity copies what it serializes: plain values, strings, arrays and references to objects.
		static void CopyFields (Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType (); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					Type ft = f.FieldType;
					// Unlike Unity, private fields without SerializeField are copied too, and List
					// fields are not, so a clone's lists are the fresh ones its field initializers
					// make.
					if (f.IsDefined (typeof(NonSerializedAttribute)) || !(ft.IsValueType || ft == typeof(string) || ft.IsArray || typeof(Object).IsAssignableFrom (ft)))
						continue;
					object value = f.GetValue (from);
					if (value is System.Array array) {
						array = (System.Array)array.Clone ();
						for (int i = 0; i < array.Length; i++)
							if (array.GetValue (i) is Object o && map.ContainsKey (o))
								array.SetValue (map [o], i);
						value = array;
					} else if (value is Object o && map.ContainsKey (o))
						value = map [o];
					f.SetValue (to, value);
				}
		}

		public static Object FindObjectOfType (Type type)
		{
			return Host.Objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components).FirstOrDefault (c => type.IsInstanceOfType (c));
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf = true;
		public List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			var t = new Transform ();
			t.gameObject = this;
			components.Add (t);
			Host.Objects.Add (this);
		}

		public Transform transform { get { return (Transform)components [0]; } }

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			// Switching an object off calls no OnDisable on its scripts here; Unity calls it.
			if (!was && activeInHierarchy)
				Activate ();
		}

		// Awake once, then OnEnable, on each script; then on the active children.
		void Activate ()
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ())
				b.Enable ();
			foreach (Transform child in transform.children.ToList ())
				if (child.gameObject.activeSelf)
					child.gameObject.Activate ();
		}

		public T AddComponent<T> () where T : Component, new()
		{
			var c = new T ();
			c.gameObject = this;
			components.Add (c);
			if (c is MonoBehaviour b && activeInHierarchy)
				b.Enable ();
			return c;
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public Component GetComponent (string type)
		{
			return components.FirstOrDefault (c => c.GetType ().Name == type);
		}

		public static GameObject FindWithTag (string tag)
		{
			// An unknown tag gives null here, unlike Unity, which throws for a tag that is not
			// defined.
			return Host.Objects.FirstOrDefault (o => o.tag == tag && o.activeInHierarchy);
		}

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options are ignored: a message that no script receives passes silently here,
			// while Unity logs an error for RequireReceiver.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ())
				Host.Call (b, methodName, value);
		}

		public void BroadcastMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			SendMessage (methodName, value, options);
			foreach (Transform child in transform.children.ToList ())
				if (child.gameObject.activeSelf)
					child.gameObject.BroadcastMessage (methodName, value, options);
		}

	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}

		public Component GetComponent (string type)
		{
			return gameObject.GetComponent (type);
		}

		public void BroadcastMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObject.BroadcastMessage (methodName, value, options);
		}

		public void BroadcastMessage (string methodName, SendMessageOptions options)
		{
			gameObject.BroadcastMessage (methodName, null, options);
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Setting enabled here calls neither OnEnable nor OnDisable, unlike Unity; a disabled
		/// script is only skipped by Host.Frame.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		internal void Enable ()
		{
			if (!awoken) {
				awoken = true;
				Host.Call (this, "Awake", null);
			}
			if (enabled)
				Host.Call (this, "OnEnable", null);
		}

		// Runs the routine at once up to its first yield.
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			var c = new Coroutine { routine = routine, owner = this };
			c.Step ();
			if (!c.done)
				Host.Coroutines.Add (c);
			return c;
		}

		public Coroutine StartCoroutine (string methodName)
		{
			return Host.Call (this, methodName, null) ?? new Coroutine { done = true };
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		public float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		object wait;
		int frame;
		float until;

		internal bool Ready ()
		{
			return Host.frameCount > frame && (wait is Coroutine c ? c.done : Time.time >= until);
		}

		internal void Step ()
		{
			while (true) {
				if (!routine.MoveNext ()) {
					done = true;
					return;
				}
				wait = routine.Current;
				frame = Host.frameCount;
				until = Time.time + (wait is WaitForSeconds w ? w.seconds - 0.0001f : 0);
				if (!(wait is Coroutine c && c.done))
					return;
			}
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		// Setting the parent keeps the world pose.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null)
					parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null)
					value.children.Add (this);
				position = p;
				rotation = r;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : parent.rotation.InverseRotate (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Euler (value.euler - parent.rotation.euler); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }

		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler (value); } }

		public void LookAt (Transform target)
		{
			LookAt (target.position);
		}

		public void LookAt (Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0)
				rotation = Quaternion.Euler (-Mathf.Atan2 (d.y, Mathf.Sqrt (d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg, Mathf.Atan2 (d.x, d.z) * Mathf.Rad2Deg, 0);
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return Mathf.Sqrt (sqrMagnitude); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }

		public static float Distance (Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * t;
		}

		public override string ToString ()
		{
			return string.Format (System.Globalization.CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
		}
	}

	// Holds Euler angles, applied as Unity does: about z, then x, then y. Composing adds the angles,
	// which is exact for turns about one axis (the roads' turns about y).
	public struct Quaternion
	{
		internal Vector3 euler;

		public static Quaternion identity { get { return new Quaternion (); } }

		public static Quaternion Euler (float x, float y, float z)
		{
			return new Quaternion { euler = new Vector3 (x, y, z) };
		}

		public static Quaternion Euler (Vector3 angles)
		{
			return Euler (angles.x, angles.y, angles.z);
		}

		public Vector3 eulerAngles {
			get { return new Vector3 (Mathf.Repeat (euler.x, 360), Mathf.Repeat (euler.y, 360), Mathf.Repeat (euler.z, 360)); }
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return Euler (a.euler + b.euler);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			return Turn (Turn (Turn (v, 2, q.euler.z), 0, q.euler.x), 1, q.euler.y);
		}

		internal Vector3 InverseRotate (Vector3 v)
		{
			return Turn (Turn (Turn (v, 1, -euler.y), 0, -euler.x), 2, -euler.z);
		}

		static Vector3 Turn (Vector3 v, int axis, float degrees)
		{
			float s = Mathf.Sin (degrees * Mathf.Deg2Rad), c = Mathf.Cos (degrees * Mathf.Deg2Rad);
			if (axis == 0)
				return new Vector3 (v.x, v.y * c - v.z * s, v.y * s + v.z * c);
			if (axis == 1)
				return new Vector3 (v.x * c + v.z * s, v.y, -v.x * s + v.z * c);
			return new Vector3 (v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}
	}

	public struct Color
	{
		public float r, g, b;
		public static Color red { get { return new Color { r = 1 }; } }
		public static Color yellow { get { return new Color { r = 1, g = 1 }; } }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180;
		public const float Rad2Deg = 180 / PI;

		public static float Abs (float f) { return Math.Abs (f); }
		public static int Abs (int i) { return Math.Abs (i); }
		public static float Sqrt (float f) { return (float)Math.Sqrt (f); }
		public static float Sin (float f) { return (float)Math.Sin (f); }
		public static float Cos (float f) { return (float)Math.Cos (f); }
		public static float Atan2 (float y, float x) { return (float)Math.Atan2 (y, x); }
		public static float Clamp01 (float f) { return Math.Clamp (f, 0, 1); }
		public static float Repeat (float t, float length) { return t - (float)Math.Floor (t / length) * length; }

		public static float SmoothStep (float from, float to, float t)
		{
			t = Clamp01 (t);
			t = -2 * t * t * t + 3 * t * t;
			return to * t + from * (1 - t);
		}
	}

	public static class Random
	{
		/// <summary>
		/// This uses System.Random, so the same seed gives other numbers than Unity's generator.
		/// </summary>
		static System.Random random = new System.Random ();

		public static void InitState (int seed)
		{
			random = new System.Random (seed);
		}

		public static float value { get { return (float)random.NextDouble (); } }

		public static int Range (int min, int max)
		{
			return max > min ? random.Next (min, max) : min;
		}

		public static float Range (float min, float max)
		{
			return min + (max - min) * value;
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	// The device: the host sets the key ("left", "right", "up", "down") and touches of one frame.
	public static class Input
	{
		public static string key;
		public static Touch[] touches = new Touch[0];

		public static bool GetKey (string name) { return key == name; }
		/// <summary>
		/// GetKeyDown is the same test as GetKey here, so a key held down and a key just pressed
		/// can't be told apart, unlike in Unity.
		/// </summary>
		public static bool GetKeyDown (string name) { return key == name; }
		public static bool GetKeyDown (KeyCode k) { return key == k.ToString ().Replace ("Arrow", "").ToLower (); }
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class Physics
	{
		// The ray against the enabled box colliders of active objects on the mask's layers; the nearest hit.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit ();
			float nearest = maxDistance;
			bool found = false;
			foreach (GameObject o in Host.Objects.Where (o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0))
				foreach (BoxCollider box in o.components.OfType<BoxCollider> ().Where (b => b.enabled)) {
					Quaternion r = box.transform.rotation;
					Vector3 p = r.InverseRotate (origin - box.transform.position) - box.center, d = r.InverseRotate (direction);
					float near = 0, far = nearest;
					for (int axis = 0; axis < 3 && near <= far; axis++) {
						float pa = axis == 0 ? p.x : axis == 1 ? p.y : p.z, da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
						float half = (axis == 0 ? box.size.x : axis == 1 ? box.size.y : box.size.z) / 2;
						if (Math.Abs (da) < 1e-6f) {
							if (Math.Abs (pa) > half)
								far = -1;
							continue;
						}
						float t1 = (-half - pa) / da, t2 = (half - pa) / da;
						near = Math.Max (near, Math.Min (t1, t2));
						far = Math.Min (far, Math.Max (t1, t2));
					}
					if (near <= far) {
						nearest = near;
						hitInfo.point = origin + direction * near;
						found = true;
					}
				}
			return found;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3 (1, 1, 1);
	}

	public class CharacterController : Collider
	{
		public void Move (Vector3 motion)
		{
			// The motion is added as it is, with none of the collision, slope or step handling of
			// Unity's CharacterController.
			transform.position = transform.position + motion;
		}
	}

	public class Texture : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureScale;
	}

	public class Renderer : Component
	{
		[NonSerialized] Material instance;

		public Material material { get { return instance ?? (instance = new Material ()); } }
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class AnimationState
	{
		public float time;
		public float length = 1;
	}

	// Keeps what plays; a state for any clip name (there is no art: every clip lasts one second).
	public class Animation : Behaviour
	{
		[NonSerialized] string playing;
		[NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState> ();

		public AnimationState this [string name] {
			get {
				if (!states.ContainsKey (name))
					states [name] = new AnimationState ();
				return states [name];
			}
		}

		/// <summary>
		/// A clip plays until another starts or Stop is called, so IsPlaying never turns false on
		/// its own, unlike Unity when a clip that does not loop ends.
		/// </summary>
		public bool IsPlaying (string name) { return playing == name; }
		/// <summary>
		/// Play returns true for any name; Unity returns false when it has no such clip.
		/// </summary>
		public bool Play (string animation) { playing = animation; return true; }
		public void CrossFade (string animation, float fadeLength = 0.3f) { playing = animation; }

		public void Stop (string name)
		{
			if (playing == name)
				playing = null;
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true after Play, as there is no clip to end; Unity's turns false once
		/// the clip finishes.
		/// </summary>
		public void Play () { isPlaying = true; }
	}
}
