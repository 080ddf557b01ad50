// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and the frame loop (Engine.Step) that the host drives. Plain code; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object {
		[NonSerialized] internal bool destroyed, destroyPending;
		static int nextId;
		[NonSerialized] int id = ++nextId;
		public virtual string name { get; set; }

		public int GetInstanceID() { return id; }
		public override string ToString() { return name; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return id; }
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Engine.Clone(original, position, rotation);
		}
		public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.QueueDestroy(obj); }
		/// <summary>
		/// Empty here, unlike Unity, which keeps the object when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }
	}

	public class GameObject : Object {
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool asset;
		bool activeSelf = true;
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			if (Engine.loading != null) { asset = true; Engine.loading.Add(this); }
			Attach(new Transform());
		}

		/// <summary>Unity 3's own flag: not inherited from the parent.</summary>
		public bool active {
			get { return activeSelf; }
			set {
				if (activeSelf == value) return;
				activeSelf = value;
				foreach (var b in components.OfType<Behaviour>().ToList())
					if (b.enabled && !b.destroyed) b.SendLive(value);
			}
		}
		/// <summary>Sets the whole hierarchy's flags first, then sends OnEnable or OnDisable to each.</summary>
		public void SetActiveRecursively(bool state) {
			var all = new List<GameObject>();
			Collect(all);
			foreach (var go in all) go.activeSelf = state;
			foreach (var go in all)
				foreach (var b in go.components.OfType<Behaviour>().ToList()) b.SendLive(state && b.isLive);
		}
		internal void Collect(List<GameObject> all) {
			all.Add(this);
			foreach (Transform child in transform.children) child.gameObject.Collect(all);
		}
		internal bool live { get { return activeSelf && !asset && !destroyed; } }

		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public Component GetComponent(Type type) {
			foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component AddComponent(Type type) {
			return Attach((Component)Activator.CreateInstance(type, true));
		}
		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			c.Added();
			var b = c as Behaviour;
			if (b != null && b.enabled && live) b.SendLive(true);
			return c;
		}
	}

	public class Component : Object {
		[NonSerialized] public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Camera camera { get { return gameObject.camera; } }
		public bool active { get { return gameObject.active; } set { gameObject.active = value; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		internal virtual void Added() { }
	}

	public class Behaviour : Component {
		[NonSerialized] bool enabledFlag = true;
		[NonSerialized] internal bool liveNow;
		public bool enabled {
			get { return enabledFlag; }
			set {
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (gameObject != null && gameObject.live && !destroyed) SendLive(value);
			}
		}
		internal bool isLive { get { return enabledFlag && !destroyed && gameObject.live; } }
		internal void SendLive(bool on) {
			if (liveNow == on || (on && !isLive)) return;
			liveNow = on;
			Engine.Send(this, on ? "OnEnable" : "OnDisable");
		}
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool started;
		[NonSerialized] internal List<IEnumerator> coroutines = new List<IEnumerator>();
		[NonSerialized] internal Dictionary<IEnumerator, float> waits = new Dictionary<IEnumerator, float>();
		[NonSerialized] internal List<Engine.Invoke> invokes = new List<Engine.Invoke>();

		public Coroutine StartCoroutine(IEnumerator routine) {
			if (Engine.Advance(this, routine)) coroutines.Add(routine);
			return new Coroutine();
		}
		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			invokes.Add(new Engine.Invoke { method = methodName, next = Time.time + time, rate = repeatRate });
		}
		public static void print(object message) { Debug.Log(message); }
	}

	public class Coroutine { }

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component, IEnumerable {
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent {
			get { return parentT; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Vector3 lossyScale {
			get {
				if (parentT == null) return localScale;
				Vector3 s = parentT.lossyScale;
				return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
			}
		}
		public Quaternion rotation {
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 s = lossyScale;
			return position + rotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 s = lossyScale;
			Vector3 l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}

		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.destroyed);
				if (t == null) return null;
			}
			return t;
		}
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
		public void Rotate(Vector3 eulers) { Rotate(eulers.x, eulers.y, eulers.z); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	/// <summary>The frame loop and the scene's bookkeeping; the host calls Step once a frame.</summary>
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		static List<Object> destroyQueue = new List<Object>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal class Invoke { public string method; public float next, rate; }

		internal static List<GameObject> loading;

		/// <summary>Starts loading a scene: objects made from now on wake up (OnEnable) only at EndLoad.</summary>
		public static void BeginLoad() { loading = new List<GameObject>(); }
		public static void EndLoad() {
			var list = loading;
			loading = null;
			Wake(list);
		}

		/// <summary>Puts the objects into the scene, then sends OnEnable to their live behaviours.</summary>
		static void Wake(List<GameObject> all) {
			foreach (var go in all) go.asset = false;
			foreach (var go in all) foreach (var b in go.components.OfType<Behaviour>().ToList()) b.SendLive(true);
		}

		/// <summary>Marks a loading object and its children as a prefab asset: kept out of the frame and physics.</summary>
		public static GameObject Prefab(GameObject go) {
			go.asset = true;
			if (loading != null) loading.Remove(go);
			foreach (Transform c in go.transform.children) Prefab(c.gameObject);
			return go;
		}

		public static IEnumerable<GameObject> Live() { return objects.Where(o => o.live); }

		public static Type FindType(string name) {
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies()) {
				var t = asm.GetType(name, false);
				if (t != null) return t;
			}
			throw new ArgumentException("no type named " + name);
		}

		static MethodInfo Method(Type type, string name, int args) {
			string key = type.FullName + "." + name + "/" + args;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
			return methods[key] = m;
		}

		/// <summary>Calls a message by name, as Unity does; true when the behaviour has it.</summary>
		public static bool Send(Component c, string message, params object[] args) {
			MethodInfo m = Method(c.GetType(), message, args.Length);
			if (m == null) return false;
			try {
				var result = m.Invoke(c, args);
				var routine = result as IEnumerator;
				var mb = c as MonoBehaviour;
				if (routine != null && mb != null) mb.StartCoroutine(routine);
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		public static void Step(float dt) {
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.BeginFrame();
			UI.update();
			var behaviours = LiveBehaviours();
			foreach (var b in behaviours)
				if (b.isLive && !b.started) { b.started = true; Send(b, "Start"); }
			foreach (var b in behaviours) if (b.isLive && b.started) Send(b, "Update");
			// Coroutines advance only for live behaviours, so they pause while a behaviour is
			// disabled and resume later. Unity keeps them running on a disabled behaviour and
			// stops them for good when the object is deactivated. A routine that yields null from
			// Update takes its next step in this same pass, one frame earlier than in Unity.
			foreach (var b in LiveBehaviours()) RunScheduled(b);
			// Triggers are checked once a frame, after Update and coroutines. Unity steps physics
			// and sends trigger messages in its fixed-step loop, before Update.
			Physics.CheckTriggers();
			GUI.labels.Clear();
			foreach (var b in LiveBehaviours()) {
				// Each behaviour's OnGUI runs once a frame with that frame's input event. Unity
				// calls OnGUI several times a frame, once for layout, once for repaint and once
				// per input event.
				Event.current = Input.FrameEvent();
				if (b.isLive) Send(b, "OnGUI");
			}
			Event.current = null;
			FlushDestroys();
			Input.EndFrame();
		}

		static List<MonoBehaviour> LiveBehaviours() {
			var list = new List<MonoBehaviour>();
			foreach (var o in objects.ToList())
				if (o.live) list.AddRange(o.components.OfType<MonoBehaviour>().Where(b => b.isLive));
			return list;
		}

		static void RunScheduled(MonoBehaviour b) {
			foreach (var r in b.coroutines.ToList()) {
				float until;
				if (b.waits.TryGetValue(r, out until) && Time.time < until) continue;
				b.waits.Remove(r);
				if (!Advance(b, r)) b.coroutines.Remove(r);
			}
			foreach (var inv in b.invokes.ToList()) {
				if (Time.time < inv.next || !b.isLive) continue;
				inv.next += inv.rate;
				Send(b, inv.method);
			}
		}

		internal static bool Advance(MonoBehaviour b, IEnumerator r) {
			if (!r.MoveNext()) return false;
			var wait = r.Current as WaitForSeconds;
			// Only WaitForSeconds delays a routine. Any other yielded value, including a
			// Coroutine, resumes it at the next pass, whereas Unity waits for a yielded coroutine
			// to finish.
			if (wait != null) b.waits[r] = Time.time + wait.seconds;
			return true;
		}

		internal static void QueueDestroy(Object obj) {
			if (obj.destroyPending) return;
			obj.destroyPending = true;
			destroyQueue.Add(obj);
		}

		static void FlushDestroys() {
			while (destroyQueue.Count > 0) {
				var list = destroyQueue.ToList();
				destroyQueue.Clear();
				foreach (var o in list) DestroyNow(o);
			}
		}

		static void DestroyNow(Object o) {
			if (o.destroyed) return;
			var go = o as GameObject;
			if (go != null) {
				foreach (Transform c in go.transform.children.ToList()) DestroyNow(c.gameObject);
				foreach (var c in go.components.ToList()) DestroyNow(c);
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				objects.Remove(go);
				go.destroyed = true;
				return;
			}
			var comp = o as Component;
			if (comp != null) {
				var b = comp as Behaviour;
				if (b != null && b.liveNow) b.SendLive(false);
				if (b != null && !comp.gameObject.asset) Send(comp, "OnDestroy");
				comp.destroyed = true;
				if (!(comp is Transform)) comp.gameObject.components.Remove(comp);
				return;
			}
			o.destroyed = true;
		}

		/// <summary>Instantiate: copies the hierarchy, its components and their serialized fields.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			GameObject root = original as GameObject ?? (original as Component)?.gameObject;
			if (root == null) {
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<Object, Object>());
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = CopyObject(root, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			clone.name = root.name + "(Clone)";
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			var all = new List<GameObject>();
			clone.Collect(all);
			Wake(all);
			return original is GameObject ? clone : map[original];
		}

		static GameObject CopyObject(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs) {
			var go = new GameObject(src.name);
			go.layer = src.layer;
			go.asset = true;
			go.active = src.active;
			map[src] = go;
			map[src.transform] = go.transform;
			pairs.Add(new KeyValuePair<Component, Component>(src.transform, go.transform));
			foreach (var c in src.components.Skip(1)) {
				if (c.destroyed) continue;
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				var b = cc as Behaviour;
				if (b != null) b.enabled = ((Behaviour)c).enabled;
				go.Attach(cc);
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (Transform child in src.transform.children) {
				var cgo = CopyObject(child.gameObject, map, pairs);
				cgo.transform.parentT = go.transform;
				go.transform.children.Add(cgo.transform);
			}
			return go;
		}

		static object Remap(object v, Dictionary<Object, Object> map) {
			Object mapped;
			return v is Object && map.TryGetValue((Object)v, out mapped) ? mapped : v;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map) {
			for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType) {
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
					object v = f.GetValue(src);
					Type ft = f.FieldType;
					if (v is Object) {
						f.SetValue(dst, Remap(v, map));
					} else if (v is System.Array) {
						var arr = (System.Array)((System.Array)v).Clone();
						for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
						f.SetValue(dst, arr);
					} else if (v is System.Collections.IList && ft.IsGenericType) {
						var list = (System.Collections.IList)Activator.CreateInstance(ft);
						foreach (var e in (System.Collections.IList)v) list.Add(Remap(e, map));
						f.SetValue(dst, list);
					} else if (ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft)) {
						f.SetValue(dst, v);
					}
				}
			}
		}
	}
}
