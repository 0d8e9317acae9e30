// Stand-in for the Unity engine, not Unity itself: its objects, components and scene, with only the
// members that the game's scripts call, plus what the example needs to play the engine's part.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static Object Instantiate(Object original)
		{
			if (original is Component c)
				return Copy(c.gameObject, c.gameObject.name + "(Clone)").components[c.gameObject.components.IndexOf(c)];
			return Copy((GameObject)original, original.name + "(Clone)");
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = Instantiate(original);
			var t = copy is Component c ? c.transform : ((GameObject)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		static GameObject Copy(GameObject original, string name)
		{
			var go = new GameObject(name) { tag = original.tag, activeSelf = original.activeSelf };
			var from = original.transform;
			go.transform.position = from.position;
			go.transform.localEulerAngles = from.localEulerAngles;
			go.transform.localScale = from.localScale;
			// MemberwiseClone copies each component shallowly, so its fields keep pointing at the
			// original's objects; Unity's Instantiate also remaps references into the copied
			// hierarchy.
			foreach (var c in original.components.Skip(1))
				go.Add((Component)c.MemberwiseClone());
			foreach (var child in from.children)
				Copy(child.gameObject, child.gameObject.name).transform.parent = go.transform;
			return go;
		}

		/// <summary>
		/// Only a GameObject can be destroyed here: a component throws InvalidCastException, where
		/// Unity removes just that component.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			Engine.destroys.Add(((GameObject)obj, Time.time + t));
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		public List<Component> components = new List<Component>();
		internal bool removed;

		public GameObject(string name)
		{
			this.name = name;
			Add(new Transform());
			Engine.scene.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) { activeSelf = value; }

		/// <summary>
		/// Awake waits for the next Engine.Frame here, where Unity calls it within AddComponent on
		/// an active object.
		/// </summary>
		internal void Add(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour m) {
				m.awoken = m.started = false;
				Engine.behaviours.Add(m);
			}
		}

		/// <summary>Like Unity, gives every public GUIStyle field of the new component an instance.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			foreach (var f in typeof(T).GetFields().Where(f => f.FieldType == typeof(GUIStyle)))
				f.SetValue(c, new GUIStyle());
			Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

		IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
		string Path() => transform.parent == null ? name : transform.parent.gameObject.Path() + "/" + name;

		/// <summary>Active objects only, by name or by a "Parent/Child" path.</summary>
		public static GameObject Find(string path) => Engine.scene.FirstOrDefault(g => g.activeInHierarchy && ("/" + g.Path()).EndsWith("/" + path));

		/// <summary>
		/// A message with no receiver does nothing here, where Unity's SendMessage by default logs
		/// an error.
		/// </summary>
		public void SendMessage(string method, object value = null)
		{
			foreach (var m in components.OfType<MonoBehaviour>().ToList())
				m.Call(method, value);
		}

		/// <summary>Takes the object and its children out of the scene.</summary>
		internal void Remove()
		{
			foreach (var g in Tree())
				g.removed = true;
			transform.parent = null;
			Engine.scene.RemoveAll(g => g.removed);
			Engine.behaviours.RemoveAll(b => b.gameObject.removed);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public AudioSource audio => GetComponent<AudioSource>();
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add((this, methodName, Time.time + time));
		}

		/// <summary>Calls a method of the script by name, whatever its access; an exception is logged, as Unity does.</summary>
		internal void Call(string method, object arg = null)
		{
			var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				m?.Invoke(this, m.GetParameters().Select(p => Convert.ChangeType(arg, p.ParameterType)).ToArray());
			} catch (Exception e) {
				Debug.Log(e.InnerException ?? e);
			}
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Vector3 eulerAngles;
		/// <summary>
		/// World position is a plain field here, so moving a parent does not move its children,
		/// unlike in Unity.
		/// </summary>
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>Each angle kept in [0, 360).</summary>
		public Vector3 localEulerAngles {
			get { return eulerAngles; }
			set { eulerAngles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}
		static float Wrap(float angle) => (angle % 360 + 360) % 360;

		public Quaternion rotation {
			get { return new Quaternion(eulerAngles); }
			set { localEulerAngles = value.eulerAngles; }
		}

		public Vector3 forward {
			get {
				float x = eulerAngles.x * MathF.PI / 180, y = eulerAngles.y * MathF.PI / 180;
				return new Vector3(MathF.Sin(y) * MathF.Cos(x), -MathF.Sin(x), MathF.Cos(y) * MathF.Cos(x));
			}
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Transform root => parent == null ? this : parent.root;
		public int childCount => children.Count;
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
		public void Rotate(Vector3 eulers) { localEulerAngles = localEulerAngles + eulers; }
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
	}

	/// <summary>Runs the scene frame by frame in the engine's order, for the host that plays the engine's part.</summary>
	public static class Engine
	{
		public static List<GameObject> scene = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<(MonoBehaviour script, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static List<(GameObject obj, float time)> destroys = new List<(GameObject, float)>();
		internal static int? levelToLoad;

		/// <summary>Builds the level that Application.LoadLevel asked for, once the scene is cleared.</summary>
		public static Action<int> loadLevel;

		public static void Clear()
		{
			scene.Clear();
			behaviours.Clear();
			invokes.Clear();
			destroys.Clear();
		}

		/// <summary>One frame; physics is the frame's contacts, reported after Start and before Update.</summary>
		public static void Frame(Action physics = null)
		{
			for (int i = 0; i < behaviours.Count; i++) {
				var b = behaviours[i];
				if (!b.awoken && b.gameObject.activeInHierarchy) {
					b.awoken = true;
					b.Call("Awake");
				}
			}
			foreach (var b in behaviours.ToList().Where(b => !b.started && Live(b))) {
				b.started = true;
				b.Call("Start");
			}
			physics?.Invoke();
			foreach (var b in behaviours.ToList().Where(b => b.started && Live(b)))
				b.Call("Update");
			Time.time += Time.deltaTime;
			foreach (var call in invokes.Where(c => c.time <= Time.time).ToList()) {
				invokes.Remove(call);
				call.script.Call(call.method);
			}
			foreach (var d in destroys.Where(d => d.time <= Time.time).ToList()) {
				destroys.Remove(d);
				d.obj.Remove();
			}
			GUI.drawn.Clear();
			GUI.matrix = default;
			foreach (var b in behaviours.ToList().Where(b => b.started && Live(b)))
				b.Call("OnGUI");
			foreach (var wheel in scene.SelectMany(g => g.components.OfType<WheelCollider>()))
				wheel.Turn();
			if (levelToLoad is int level) {
				levelToLoad = null;
				Clear();
				loadLevel(level);
			}
		}

		/// <summary>Checked as each call comes, so a script that another disabled this frame is not called.</summary>
		static bool Live(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy && !b.gameObject.removed;
	}
}
