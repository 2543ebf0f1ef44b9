// Stand-in for the engine's object model and loop (UnityEngine): game objects, components,
// transforms, messages, Invoke, coroutines, scenes, time, input and prefs. No renderer, no sound.
// Engine is the player's side: the host registers the scenes and runs the frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		static int count;
		internal readonly int id = ++count;
		internal bool destroyed;
		public virtual string name { get; set; }
		internal virtual bool gone => destroyed;

		// A destroyed object equals null and is false, as in the engine.
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.gone;
		public static bool operator ==(Object a, Object b) { bool la = a, lb = b; return la && lb ? ReferenceEquals(a, b) : la == lb; }
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static Object Instantiate(Object original)
		{
			Transform t = ((GameObject)original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		// Copies the object with its children; fields that point inside the copied hierarchy are
		// pointed at the copies.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy((GameObject)original, null, map);
			foreach (Component c in map.Values.OfType<Component>())
				for (Type type = c.GetType(); type != typeof(Object); type = type.BaseType)
					foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped))
							f.SetValue(c, mapped);
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.eulerAngles = new Vector3(0, 0, rotation.angle);
			// Every copy is made active here, unlike Unity, whose clone keeps the original's
			// active state.
			copy.SetActive(true);
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(original.name) { layer = original.layer, active = original.active };
			map[original] = copy;
			copy.components.Clear();
			foreach (Component c in original.components)
			{
				var k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				copy.components.Add(k);
				map[c] = k;
				if (k is MonoBehaviour m) m.awoken = m.started = false;
				if (k is Transform t)
				{
					copy.transform = t;
					t.children = new List<Transform>();
					t.parentTransform = parent;
					parent?.children.Add(t);
				}
			}
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>
		/// Only a GameObject can be destroyed in this stub; a component throws on the cast, unlike
		/// Unity, which removes just that component.
		/// </summary>
		public static void Destroy(Object o) => Engine.destroying.Add((GameObject)o);

		public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;

		public static T[] FindObjectsOfType<T>() where T : Component =>
			Engine.objects.Where(g => g.live).SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true, kept;
		public int layer;
		// A prefab and its children stay out of the scene; only their copies live.
		public bool isPrefab;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get; internal set; }
		public bool activeSelf => active;
		internal bool live => !destroyed && !isPrefab && active && (transform.parent == null || transform.parent.gameObject.live);

		public void SetActive(bool value)
		{
			active = value;
			// Only Awake is sent here. Unity also sends OnEnable when an object turns on and
			// OnDisable when it turns off, and neither ever comes in this stub.
			if (value && !Engine.building) Engine.Awaken(this);
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			if (c is Transform t)
			{
				components.Remove(transform);
				transform = t;
			}
			components.Add(c);
			return c;
		}

		public static GameObject Find(string name) => Engine.objects.Find(g => g.live && g.name == name);

		public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);

		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				received |= Engine.Call(b, method, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		/// <summary>
		/// Never logs a missing receiver, unlike Unity, whose default option requires one.
		/// </summary>
		public void BroadcastMessage(string method)
		{
			SendMessage(method, null, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in transform)
				child.gameObject.BroadcastMessage(method);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public Camera camera => GetComponent<Camera>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		internal override bool gone => gameObject.destroyed;
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public void Invoke(string method, float time) => Engine.invokes.Add((this, method, Time.time + time));
		public void StartCoroutine(string method) => Engine.Call(this, method);
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
		public static void print(object message) => Debug.Log(message);
	}

	// Local position, scale and z rotation under the parent; world values are worked out through it.
	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		float angle;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent { get => parentTransform; set => SetParent(value); }

		// Keeps the world position and angle.
		public void SetParent(Transform value)
		{
			Vector3 at = position;
			float turned = worldAngle;
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
			position = at;
			worldAngle = turned;
		}

		float worldAngle
		{
			get => angle + (parent == null ? 0 : parent.worldAngle);
			set => angle = value - (parent == null ? 0 : parent.worldAngle);
		}

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.TransformPoint(localPosition);
			set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
		}

		public Vector3 eulerAngles
		{
			get => new Vector3(0, 0, (worldAngle % 360 + 360) % 360);
			set => worldAngle = value.z;
		}

		public Quaternion rotation => new Quaternion { angle = worldAngle };
		public Vector3 right => Turn(new Vector3(1, 0, 0), worldAngle);
		internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(localScale, parent.lossyScale);

		public void Translate(Vector3 by) => position += Turn(by, worldAngle);

		Vector3 TransformPoint(Vector3 local)
		{
			Vector3 p = Turn(Vector3.Scale(local, localScale), angle) + localPosition;
			return parent == null ? p : parent.TransformPoint(p);
		}

		Vector3 InverseTransformPoint(Vector3 world)
		{
			if (parent != null) world = parent.InverseTransformPoint(world);
			Vector3 d = Turn(world - localPosition, -angle);
			return new Vector3(d.x / localScale.x, d.y / localScale.y, d.z / localScale.z);
		}

		static Vector3 Turn(Vector3 v, float degrees)
		{
			double r = degrees * Math.PI / 180;
			float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	// A UI rectangle placed by anchors in its parent's rect, as the engine's layout does.
	public class RectTransform : Transform
	{
		public Vector2 anchorMin, anchorMax, anchoredPosition, sizeDelta;
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		public Vector3 anchoredPosition3D
		{
			get => new Vector3(anchoredPosition.x, anchoredPosition.y, localPosition.z);
			set { anchoredPosition = value; localPosition.z = value.z; }
		}

		// Moving one corner keeps the other where it is.
		public Vector2 offsetMin
		{
			get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
			set { Vector2 d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); }
		}

		public Vector2 offsetMax
		{
			get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
			set { Vector2 d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); }
		}

		public Rect rect
		{
			get
			{
				Vector2 size = sizeDelta;
				// Width and height come from sizeDelta plus the anchored share of the parent's
				// rect, but the position is left unset. Unity's rect instead starts at minus the
				// pivot times the size.
				if (parent is RectTransform p) size += Vector2.Scale(new Vector2(p.rect.width, p.rect.height), anchorMax - anchorMin);
				return new Rect { width = size.x, height = size.y };
			}
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class HideInInspector : Attribute { }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(int index) => Engine.loading = index;

		public static void LoadLevel(string name)
		{
			int index = Engine.scenes.FindIndex(s => s.name == name);
			if (index < 0) Debug.LogError("Level '" + name + "' couldn't be loaded");
			else LoadLevel(index);
		}

		public static void Quit() => Engine.quit = true;
		/// <summary>
		/// Only logs the address, unlike Unity, which hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		/// <summary>
		/// Draws nothing, unlike Unity, which shows the ray in the editor's Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Prefs live in memory only, and Boot wipes them, unlike Unity, which keeps them in
		/// storage across runs.
		/// </summary>
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
		public static void SetString(string key, string value) => values[key] = value;
		public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	public enum KeyCode { Space, LeftArrow, RightArrow, X }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// Held keys and touches are set by the host or a test.
	public static class Input
	{
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static List<Touch> touches = new List<Touch>();
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetButton(string button) => button == "Jump" && GetKey(KeyCode.Space);
		/// <summary>
		/// Only the arrow keys count, and the value jumps straight to -1, 0 or 1. Unity's default
		/// Horizontal axis also reads A and D and eases toward its target.
		/// </summary>
		public static float GetAxis(string axis) =>
			axis != "Horizontal" ? 0 : (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
	}

	public static class Engine
	{
		public const float frameTime = 0.02f;
		public static bool quit;
		internal static List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static List<(MonoBehaviour owner, IEnumerator routine, float due)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
		internal static List<GameObject> destroying = new List<GameObject>();
		internal static int loading = -1;
		internal static bool building;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// A new run: forgets every object, time, input and prefs, then loads the first scene.
		public static void Boot(params (string name, Action build)[] list)
		{
			objects.ForEach(g => g.destroyed = true);
			objects.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroying.Clear();
			scenes = list.ToList();
			quit = false;
			Time.time = 0;
			Time.timeScale = 1;
			Input.keys.Clear();
			Input.touches.Clear();
			PlayerPrefs.DeleteAll();
			Load(0);
		}

		public static void Frame()
		{
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			// FixedUpdate and physics run once per frame with that frame's delta. Unity steps them
			// on a fixed interval, which can mean several steps or none in one frame.
			if (Time.deltaTime > 0)
			{
				Each("FixedUpdate");
				Physics2D.Step(Time.deltaTime);
			}
			// No LateUpdate is ever sent here, unlike Unity, which calls it after the Updates of
			// every frame.
			Each("Update");
			foreach (var i in invokes.Where(i => i.due <= Time.time + 1e-4f).ToList())
			{
				invokes.Remove(i);
				if (i.owner) Call(i.owner, i.method);
			}
			foreach (var c in coroutines.Where(c => c.due <= Time.time + 1e-4f).ToList())
			{
				coroutines.Remove(c);
				if (c.owner) Resume(c.owner, c.routine);
			}
			foreach (GameObject g in destroying.ToList())
				Remove(g);
			destroying.Clear();
			if (loading >= 0) Load(loading);
		}

		static List<MonoBehaviour> Behaviours() => objects.Where(g => g.live).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		static void Each(string method)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && b.gameObject.live) Call(b, method);
		}

		static void Remove(GameObject g)
		{
			g.destroyed = true;
			objects.Remove(g);
			g.transform.parent?.children.Remove(g.transform);
			foreach (Transform child in g.transform)
				Remove(child.gameObject);
		}

		// Destroys all but the kept objects, builds the scene, then wakes what is active.
		static void Load(int index)
		{
			loading = -1;
			foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.kept).ToList())
				Remove(g);
			Application.loadedLevel = index;
			building = true;
			scenes[index].build();
			building = false;
			foreach (GameObject g in objects.ToList())
				if (g.live) Awaken(g);
		}

		internal static void Awaken(GameObject g)
		{
			if (!g.live) return;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			foreach (Transform child in g.transform)
				Awaken(child.gameObject);
		}

		// Calls a public or private method of that name, with the argument if it takes one; a
		// method that returns a routine runs as a coroutine.
		internal static bool Call(MonoBehaviour target, string name, object arg = null)
		{
			var key = (target.GetType(), name);
			if (!methods.TryGetValue(key, out MethodInfo m))
				methods[key] = m = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return false;
			try
			{
				if (m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null) is IEnumerator routine)
					Resume(target, routine);
			}
			catch (TargetInvocationException e)
			{
				// The script's exception is rethrown out of the frame, ending it, unlike Unity,
				// which logs the exception and carries on with the other scripts.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
				coroutines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 1e-3f)));
		}
	}
}
