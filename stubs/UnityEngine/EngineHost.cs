// Not an engine type: the host's side of the engine stand-in. The player and the tests register scenes through it,
// load the first one, run frames, queue input and read what the last GUI pass drew and what was logged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class EngineHost
{
	internal class Invocation { public MonoBehaviour owner; public string method; public float time; }

	internal static readonly List<GameObject> Objects = new List<GameObject>();
	internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
	internal static readonly List<Invocation> Invokes = new List<Invocation>();
	static readonly List<Object> destroyQueue = new List<Object>();
	static readonly List<Tuple<Object, float>> laterDestroys = new List<Tuple<Object, float>>();
	static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
	static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
	static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();
	static bool building, clickQueued;
	static float fixedTime;
	static KeyCode keyQueued;
	internal static string pendingScene, clickKey, pointKey, typeText;
	internal static int clickNth, pointNth, typeNth;

	public static float FrameTime = 0.02f;
	public static bool Echo = true;
	public static string PersistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
		?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OperationReset");
	public static readonly List<string> Screen = new List<string>(), Log = new List<string>(), OpenedUrls = new List<string>(), Played = new List<string>();
	public static int MeshesDrawn;
	public static string LoadedScene { get; private set; }

	public static void RegisterScene(string name, Action build) { scenes[name] = build; }

	public static void LoadScene(string name)
	{
		Clear();
		LoadedScene = name;
		building = true;
		try { scenes[name](); }
		finally { building = false; }
		// As in the engine, Awake runs once the whole scene stands.
		foreach (var g in Objects.ToList())
			if (g.activeInHierarchy)
				foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
					if (!b.awakened) Awaken(b);
	}

	public static void Reset()
	{
		Clear();
		LoadedScene = null;
		Screen.Clear(); Log.Clear(); OpenedUrls.Clear(); Played.Clear();
		MeshesDrawn = 0; fixedTime = 0;
		Time.time = 0; Time.frameCount = 0;
		Input.axes.Clear(); Input.mousePosition = Vector3.zero; keyQueued = KeyCode.None;
		Array.Clear(Input.buttons, 0, 3);
		clickQueued = false; clickKey = pointKey = typeText = null;
	}

	static void Clear()
	{
		foreach (var g in Objects.ToList()) DestroyNow(g);
		Objects.Clear(); Coroutines.Clear(); Invokes.Clear(); destroyQueue.Clear(); laterDestroys.Clear(); contacts.Clear();
		pendingScene = null;
	}

	// Input for the next frame.
	public static void Click(string key, int nth = 0) { clickQueued = true; clickKey = key; clickNth = nth; }
	public static void Type(string text, int nth = 0) { typeText = text; typeNth = nth; }
	public static void Press(KeyCode key) { keyQueued = key; }
	public static void Point(string key, int nth = 0) { pointKey = key; pointNth = nth; }
	public static void SetMouse(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }
	public static void SetAxis(string name, float value) { Input.axes[name] = value; }
	public static void SetButton(int button, bool down)
	{
		Input.buttons[button] = down;
		Input.buttonsDown[button] = down;
	}

	public static void Seconds(float seconds) { Frames(Math.Max(1, (int)Math.Round(seconds / FrameTime))); }
	public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }

	static void Frame()
	{
		Time.frameCount++;
		Time.time += FrameTime;
		Input.keyDown = keyQueued;
		foreach (var b in Live().Where(b => !b.started).ToList())
			if (Alive(b)) { b.started = true; Call(b, "Start"); }
		for (fixedTime += FrameTime; fixedTime >= Time.fixedDeltaTime - 1e-5f; fixedTime -= Time.fixedDeltaTime)
		{
			Time.deltaTime = Time.fixedDeltaTime;
			Each("FixedUpdate");
			PhysicsStep();
		}
		Time.deltaTime = FrameTime;
		Each("Update");
		foreach (var i in Invokes.Where(i => i.time <= Time.time + 1e-4f).ToList())
			if (Invokes.Remove(i) && !i.owner.destroyed) Call(i.owner, i.method);
		RunCoroutines();
		Each("LateUpdate");
		RunGui();
		foreach (var d in laterDestroys.Where(d => d.Item2 <= Time.time + 1e-4f).ToList())
			if (laterDestroys.Remove(d)) QueueDestroy(d.Item1);
		while (destroyQueue.Count > 0)
		{
			var o = destroyQueue[0];
			destroyQueue.RemoveAt(0);
			DestroyNow(o);
		}
		Array.Clear(Input.buttonsDown, 0, 3);
		Input.keyDown = keyQueued = KeyCode.None;
		if (pendingScene != null) LoadScene(pendingScene);
	}

	static IEnumerable<MonoBehaviour> Live()
	{
		return Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled && b.awakened).ToList();
	}
	static bool Alive(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }
	static void Each(string method) { foreach (var b in Live()) if (b.started && Alive(b)) Call(b, method); }

	internal static IEnumerable<T> Components<T>() where T : Component
	{
		return Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(c => !c.destroyed).ToList();
	}
	internal static IEnumerable<Collider> Colliders() { return Components<Collider>().Where(c => c.enabled); }

	// Calls a script's method by name, public or private, as the engine does; an exception is logged and the frame goes on.
	internal static bool Call(MonoBehaviour b, string name, object arg = null, bool passArg = false)
	{
		string key = b.GetType().FullName + "." + name + (passArg && arg != null);
		MethodInfo m;
		if (!methods.TryGetValue(key, out m))
		{
			var all = new List<MethodInfo>();
			for (var t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				all.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1));
			methods[key] = m = all.OrderBy(x => x.GetParameters().Length == (passArg && arg != null ? 1 : 0) ? 0 : 1).FirstOrDefault();
		}
		if (m == null) return false;
		try
		{
			var r = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
			if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r);
		}
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		catch (ArgumentException e) { Debug.LogException(e); }
		return true;
	}

	internal static void Write(string line)
	{
		Log.Add(line);
		if (Echo) Console.WriteLine(line);
	}

	// Lifecycle: Awake and OnEnable when a script comes alive, OnDisable and OnDestroy when it goes.
	static void Awaken(MonoBehaviour b)
	{
		if (!b.awakened) { b.awakened = true; Call(b, "Awake"); }
		if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
	}

	internal static void ComponentAdded(Component c)
	{
		if (c is MonoBehaviour && !building && c.gameObject.activeInHierarchy) Awaken((MonoBehaviour)c);
	}

	internal static void EnabledChanged(Behaviour b)
	{
		var m = b as MonoBehaviour;
		if (m != null && m.awakened && b.gameObject.activeInHierarchy) Call(m, b.enabled ? "OnEnable" : "OnDisable");
	}

	internal static void ActiveChanged(GameObject g, bool was)
	{
		if (building || g.destroyed || was == g.activeInHierarchy) return;
		foreach (var b in Behaviours(g).ToList())
			if (!was) Awaken(b);
			else if (b.awakened && b.enabled) Call(b, "OnDisable");
	}

	static IEnumerable<MonoBehaviour> Behaviours(GameObject g)
	{
		foreach (var b in g.components.OfType<MonoBehaviour>()) yield return b;
		foreach (Transform t in g.transform)
			if (t.gameObject.activeSelf)
				foreach (var b in Behaviours(t.gameObject)) yield return b;
	}

	internal static void QueueDestroy(Object o) { if (o && !destroyQueue.Contains(o)) destroyQueue.Add(o); }
	internal static void QueueDestroy(Object o, float time) { laterDestroys.Add(Tuple.Create(o, time)); }

	static void DestroyNow(Object o)
	{
		if (!o) return;
		var g = o as GameObject;
		if (g != null)
		{
			foreach (Transform t in g.transform) DestroyNow(t.gameObject);
			foreach (var c in g.components.ToList()) DestroyComponent(c);
			g.destroyed = true;
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			Objects.Remove(g);
		}
		else if (o is Component && !(o is Transform)) DestroyComponent((Component)o);
		else if (!(o is Component)) o.destroyed = true;
	}

	static void DestroyComponent(Component c)
	{
		var b = c as MonoBehaviour;
		if (b != null && b.awakened)
		{
			if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
			Call(b, "OnDestroy");
		}
		c.destroyed = true;
		if (!(c is Transform)) c.gameObject.components.Remove(c);
		Coroutines.RemoveAll(x => x.owner == c);
		Invokes.RemoveAll(x => x.owner == c);
	}

	// Coroutines: null waits a frame, WaitForSeconds its time, a Coroutine or IEnumerator until it ends.
	internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
	{
		var c = new Coroutine { owner = owner, routine = routine };
		Coroutines.Add(c);
		Step(c);
		return c;
	}

	static void Step(Coroutine c)
	{
		c.steppedFrame = Time.frameCount;
		c.waitFor = null;
		c.resumeAt = 0;
		bool more;
		try { more = c.routine.MoveNext(); }
		catch (Exception e) { Debug.LogException(e); more = false; }
		if (!more) { c.done = true; Coroutines.Remove(c); return; }
		var y = c.routine.Current;
		if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
		else if (y is Coroutine) c.waitFor = (Coroutine)y;
		else if (y is IEnumerator) c.waitFor = StartCoroutine(c.owner, (IEnumerator)y);
	}

	static void RunCoroutines()
	{
		foreach (var c in Coroutines.ToList())
		{
			if (!Coroutines.Contains(c) || c.steppedFrame == Time.frameCount) continue;
			if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) Coroutines.Remove(c);
			else if (c.waitFor != null ? c.waitFor.done : Time.time + 1e-4f >= c.resumeAt) Step(c);
		}
	}

	// Triggers: each fixed step, a trigger overlapping a collider of another rigidbody tells the scripts of both objects.
	static void PhysicsStep()
	{
		foreach (var rb in Components<Rigidbody>()) rb.Step(Time.fixedDeltaTime);
		var cols = Colliders().ToList();
		var now = new List<Tuple<Collider, Collider>>();
		foreach (var t in cols.Where(c => c.isTrigger))
			foreach (var c in cols)
			{
				var rb = c.attachedRigidbody;
				// Overlap is tested on axis-aligned bounds, and the second collider needs a
				// Rigidbody other than the trigger's. Unity tests the actual shapes, and also
				// reports a trigger whose own Rigidbody meets a collider without one.
				if (c != t && rb != null && rb != t.attachedRigidbody && t.bounds.Intersects(c.bounds)) now.Add(Tuple.Create(t, c));
			}
		foreach (var p in now) Contact(p, contacts.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
		foreach (var p in contacts.Where(p => !now.Contains(p)).ToList()) Contact(p, "OnTriggerExit");
		contacts = new HashSet<Tuple<Collider, Collider>>(now);
	}

	static void Contact(Tuple<Collider, Collider> p, string message)
	{
		foreach (var pair in new[] { Tuple.Create(p.Item1, p.Item2), Tuple.Create(p.Item2, p.Item1) })
			if (pair.Item1 && pair.Item2)
				foreach (var b in pair.Item1.gameObject.components.OfType<MonoBehaviour>().ToList())
					Call(b, message, pair.Item2, true);
	}

	static void RunGui()
	{
		var mouse = new Vector2(Input.mousePosition.x, UnityEngine.Screen.height - Input.mousePosition.y);
		var events = new List<Event>();
		if (clickQueued)
		{
			events.Add(new Event { type = EventType.MouseDown, mousePosition = mouse });
			events.Add(new Event { type = EventType.MouseUp, mousePosition = mouse });
		}
		if (keyQueued != KeyCode.None || typeText != null) events.Add(new Event { type = EventType.KeyDown, keyCode = keyQueued, mousePosition = mouse });
		// Each event gets a single OnGUI pass, whereas Unity runs a Layout pass before every
		// event; no Layout event is ever sent here.
		events.Add(new Event { type = EventType.Repaint, mousePosition = mouse });
		foreach (var e in events)
		{
			GUI.BeginPass(e);
			foreach (var b in Live())
				if (b.started && Alive(b)) { GUI.ResetState(); Call(b, "OnGUI"); }
		}
		Screen.Clear();
		Screen.AddRange(GUI.lines);
		clickQueued = false;
		clickKey = typeText = null;
	}

	// Serialized fields as the engine fills them when a script is added: styles, strings, arrays and lists are never null.
	internal static void InitSerializedFields(Component c)
	{
		if (!(c is MonoBehaviour)) return;
		foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(c) != null) continue;
			var t = f.FieldType;
			// Only styles, strings, arrays and lists are filled here. Unity's serializer also
			// creates instances of serializable classes in such fields, and those stay null here.
			if (t == typeof(GUIStyle)) f.SetValue(c, new GUIStyle { name = f.Name });
			else if (t == typeof(string)) f.SetValue(c, "");
			else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
		}
	}

	// Instantiate: copies the object tree and its components' values; references inside the tree point at the copies.
	internal static Object Clone(Object original)
	{
		var src = original as GameObject ?? ((Component)original).gameObject;
		var map = new Dictionary<Object, Object>();
		bool wasBuilding = building;
		building = true;
		var copy = CopyTree(src, null, map);
		building = wasBuilding;
		foreach (var pair in map.Where(p => p.Value is Component))
			foreach (var f in Fields(pair.Value.GetType()))
			{
				var v = f.GetValue(pair.Value) as Object;
				Object to;
				if (!ReferenceEquals(v, null) && map.TryGetValue(v, out to)) f.SetValue(pair.Value, to);
			}
		if (!building && copy.activeInHierarchy)
			foreach (var b in Behaviours(copy).ToList()) if (!b.awakened) Awaken(b);
		return map[original];
	}

	static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
	{
		// The copy keeps the source's name, while Unity's Instantiate appends "(Clone)" to the
		// root's name.
		var g = new GameObject(src.name) { layer = src.layer, tag = src.tag };
		g.selfActive = src.selfActive;
		map[src] = g;
		map[src.transform] = g.transform;
		var t = g.transform;
		if (parent != null)
		{
			t.Attach(parent);
			t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
		}
		else
		{
			t.localPosition = src.transform.position; t.localRotation = src.transform.rotation; t.localScale = src.transform.lossyScale;
		}
		var clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		foreach (var c in src.components.Where(c => !(c is Transform)))
		{
			var n = (Component)clone.Invoke(c, null);
			n.gameObject = g;
			var b = n as MonoBehaviour;
			if (b != null) b.awakened = b.started = false;
			foreach (var f in Fields(n.GetType()))
			{
				var v = f.GetValue(n);
				if (v is Array) f.SetValue(n, ((Array)v).Clone());
				else if (v is IList && f.FieldType.IsGenericType) f.SetValue(n, Activator.CreateInstance(f.FieldType, v));
			}
			g.components.Add(n);
			map[c] = n;
		}
		foreach (Transform child in src.transform) CopyTree(child.gameObject, t, map);
		return g;
	}

	static IEnumerable<FieldInfo> Fields(Type type)
	{
		for (var t = type; t != typeof(Component); t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				yield return f;
	}
}
