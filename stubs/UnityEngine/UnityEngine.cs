// A stand-in for the Unity engine: only the members that the game's scripts and the console host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		static bool Gone(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : (object)a == b;
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// Only a GameObject is handled: it is marked destroyed and removed at once. Unity also
		/// destroys components and defers removal to the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject g)
			{
				g.destroyed = true;
				Application.objects.Remove(g);
			}
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var g = (GameObject)original;
			var copy = new GameObject(g.name + "(Clone)") { tag = g.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// Components are copied shallowly and child objects are ignored, unlike Unity, which
			// clones the whole hierarchy.
			g.components.Skip(1).ToList().ForEach(c => copy.Add(c.Clone()));
			return copy;
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Application.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public GUIText guiText => GetComponent<GUIText>();

		public void SetActive(bool value) => activeSelf = value;
		public T AddComponent<T>() where T : Component, new() => Add(new T());
		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
		public T GetComponent<T>() where T : Component => GetComponent(typeof(T)) as T;

		internal T Add<T>(T component) where T : Component
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public void SendMessage(string methodName, object value) => components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Send(methodName, value));

		public static GameObject Find(string name) => Application.objects.Find(g => g.name == name && g.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Application.objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		internal Component Clone() => (Component)MemberwiseClone();
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		static List<(MonoBehaviour owner, IEnumerator body, float time, int frame)> routines = new List<(MonoBehaviour, IEnumerator, float, int)>();

		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				routines.Add((this, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0), Time.frameCount));
			}
		}

		public void Invoke(string methodName, float time) => StartCoroutine(Delay(methodName, time));

		IEnumerator Delay(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Send(methodName, null);
		}

		internal static void RunDue()
		{
			foreach (var r in routines.ToArray())
			{
				if (r.frame < Time.frameCount && r.time <= Time.time)
				{
					routines.Remove(r);
					if (r.owner.gameObject != null)
					{
						r.owner.StartCoroutine(r.body);
					}
				}
			}
		}

		internal void Send(string message, object value)
		{
			var m = GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }) is IEnumerator routine)
			{
				StartCoroutine(routine);
			}
		}
	}

	public static class Application {
		public static List<GameObject> objects = new List<GameObject>();
		public static Action<int> build;
		public static event Action quitting;
		static AsyncOperation async;
		static HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();
		static List<(Collider2D, Collider2D)> touching = new List<(Collider2D, Collider2D)>();

		public static void Quit() => quitting?.Invoke();
		public static AsyncOperation LoadLevelAsync(int index) => async = new AsyncOperation { level = index };

		public static void LoadLevel(int index)
		{
			async = null;
			objects.ToList().ForEach(Object.Destroy);
			build(index);
		}

		public static void Frame()
		{
			Time.time += Time.deltaTime;
			Time.frameCount++;
			var op = async;
			if (op != null && (op.progress += 0.25f) >= 1)
			{
				LoadLevel(op.level);
				op.isDone = true;
			}
			var all = Behaviours();
			Each(all, b => awoken.Add(b), "Awake");
			Each(all, b => b.enabled && started.Add(b), "Start");
			Each(all, b => b.enabled, "Update");
			MonoBehaviour.RunDue();
			Each(Behaviours(), b => b.enabled, "OnGUI");
			var colliders = objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Collider2D>()).Where(c => c != null).ToList();
			var pairs = colliders.SelectMany((a, i) => colliders.Skip(i + 1).Where(b => Collider2D.Overlap(a.transform.position, a.size, b.transform.position, b.size)).Select(b => (a, b))).ToList();
			foreach (var (a, b) in pairs.Except(touching))
			{
				if (a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
				{
					var message = a.isTrigger || b.isTrigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D";
					a.gameObject.SendMessage(message, b);
					b.gameObject.SendMessage(message, a);
				}
			}
			touching = pairs;
		}

		static List<MonoBehaviour> Behaviours() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		static void Each(List<MonoBehaviour> all, Func<MonoBehaviour, bool> due, string message)
		{
			foreach (var b in all)
			{
				if (b.gameObject.activeInHierarchy && due(b))
				{
					b.Send(message, null);
				}
			}
		}
	}

	public class AsyncOperation {
		public bool isDone;
		public float progress;
		internal int level;
	}

	public class WaitForSeconds(float seconds) {
		internal float seconds = seconds;
	}

	public static class Time {
		/// <summary>
		/// Every frame here lasts exactly 0.05 s; in Unity, deltaTime follows the real frame time.
		/// </summary>
		public const float deltaTime = 0.05f;
		public static float time;
		public static int frameCount;
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Mathf {
		public static float Min(float a, float b) => Math.Min(a, b);
	}

	public static class Screen {
		public static int width = 480, height = 800;
	}

	public struct Vector2(float x, float y) {
		public float x = x, y = y;
	}

	public struct Vector3(float x, float y, float z) {
		public float x = x, y = y, z = z;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Quaternion {
		public Vector3 eulerAngles;

		public static Quaternion identity => new Quaternion();
		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
	}

	public enum TouchPhase { Began, Ended }

	public struct Touch {
		public TouchPhase phase;
	}

	public static class Input {
		public static Vector3 mousePosition;
		public static int touchCount;
		static Touch touch;

		public static Touch GetTouch(int index) => touch;

		public static void Tap(Vector3 position)
		{
			mousePosition = position;
			touchCount = 1;
			touch.phase = TouchPhase.Began;
			if (Physics.Raycast(Camera.main.ScreenPointToRay(position), out RaycastHit hit))
			{
				hit.collider.gameObject.SendMessage("OnMouseDown", null);
			}
			Application.Frame();
			touch.phase = TouchPhase.Ended;
			Application.Frame();
			touchCount = 0;
		}
	}

	public struct Ray {
		public Vector3 origin;
	}

	public struct RaycastHit {
		public BoxCollider collider;
	}

	public class Camera {
		public static Camera main = new Camera();

		public Ray ScreenPointToRay(Vector3 pos) => new Ray { origin = pos };
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			// Returns the first enabled BoxCollider, in creation order, whose box contains the
			// point. Unity casts a 3D ray and reports the nearest hit.
			hitInfo = new RaycastHit { collider = Application.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<BoxCollider>()).FirstOrDefault(c => c != null && c.enabled && Collider2D.Overlap(c.transform.position, c.size, ray.origin, new Vector2())) };
			return hitInfo.collider != null;
		}
	}

	public class BoxCollider : Behaviour {
		public Vector2 size = new Vector2(1, 1);
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 size = new Vector2(1, 1);

		internal static bool Overlap(Vector3 a, Vector2 sizeA, Vector3 b, Vector2 sizeB) => Math.Abs(a.x - b.x) * 2 <= sizeA.x + sizeB.x && Math.Abs(a.y - b.y) * 2 <= sizeA.y + sizeB.y;
	}

	public class Animator : Behaviour {
		Dictionary<string, int> parameters;

		public void SetInteger(string name, int value) => (parameters ??= new Dictionary<string, int>())[name] = value;
		public int GetInteger(string name) => parameters?.GetValueOrDefault(name) ?? 0;
	}

	public class AudioSource : Behaviour {
		public float volume = 1;
		public bool isPlaying;

		public void Play() => isPlaying = true;
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in memory and ints are kept as floats, unlike Unity, which saves prefs
		/// so they outlast the process.
		/// </summary>
		static Dictionary<string, float> prefs = new Dictionary<string, float>();

		public static float GetFloat(string key, float defaultValue = 0) => prefs.GetValueOrDefault(key, defaultValue);
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static int GetInt(string key) => (int)GetFloat(key);
		public static void SetInt(string key, int value) => SetFloat(key, value);
	}

	public class GUIText : Behaviour {
		public string text;
		public int fontSize;
	}

	public class GUITexture : Behaviour { }

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}

	public class Sprite : Object { }
}

namespace UnityEngine.UI {
	public class Slider : Behaviour {
		public Action<float> onValueChanged;
		float value;

		public float normalizedValue {
			get => value;
			set
			{
				this.value = value;
				onValueChanged?.Invoke(value);
			}
		}
	}
}
