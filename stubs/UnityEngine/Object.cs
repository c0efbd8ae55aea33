// Stand-in for Unity's object model: Object (with Unity's null), GameObject, Component, Behaviour,
// MonoBehaviour (lifecycle, coroutines, Invoke), Transform and RectTransform, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		static bool IsNull(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object u ? this == u : o is null && IsNull(this);
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>
		/// Gives the bare name; Unity appends the type in brackets.
		/// </summary>
		public override string ToString() => name;

		/// <summary>
		/// Destroys at once; Unity defers destruction to the end of the frame, so here the object
		/// already compares equal to null on the next line.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (IsNull(o)) return;
			if (o is GameObject go) go.DestroyGameObject();
			else if (o is Component c) c.gameObject.RemoveComponent(c);
			else o.destroyed = true;
		}
		/// <summary>
		/// Ignores the delay t; Unity destroys after t seconds.
		/// </summary>
		public static void Destroy(Object o, float t) => Destroy(o);
		public static void DestroyImmediate(Object o) => Destroy(o);
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			// Marks the root of whatever object is passed; Unity applies DontDestroyOnLoad only to
			// root objects and warns otherwise.
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		/// <summary>
		/// Returns anything other than a GameObject as is, where Unity would copy it; clones also
		/// keep the original name, without Unity's "(Clone)" suffix.
		/// </summary>
		public static Object Instantiate(Object original) => original is GameObject go ? go.Clone(null, go.transform.position, go.transform.rotation) : original;
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		/// <summary>
		/// Accepts only a GameObject, unlike Unity, which also takes a component here.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)(Object)((GameObject)(Object)original).Clone(null, position, rotation);

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type type)
		{
			var live = GameObject.all.Where(g => g.live).ToList();
			if (type == typeof(GameObject)) return live.ToArray();
			return live.SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool prefab, keep;
		bool activeSelf_ = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject => this;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			all.Add(this);
		}

		internal bool inScene => !destroyed && !transform.root.gameObject.prefab;
		public bool activeSelf => activeSelf_;
		public bool activeInHierarchy => activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool live => inScene && activeInHierarchy;

		void Attach(Component c) { c.gameObject = this; c.name = name; components.Add(c); }

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			if (type == typeof(RectTransform))
			{
				if (transform is RectTransform) return transform;
				RectTransform rt = new RectTransform();
				rt.CopyFrom(transform);
				rt.gameObject = this;
				rt.name = name;
				components[components.IndexOf(transform)] = rt;
				transform = rt;
				return rt;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (live && c is MonoBehaviour mb) mb.Activate();
			return c;
		}

		internal void RemoveComponent(Component c)
		{
			if (c is MonoBehaviour mb) mb.Deactivate(true);
			components.Remove(c);
			c.destroyed = true;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}
		void Collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			list.AddRange(components.OfType<T>());
			foreach (Transform child in transform.children) child.gameObject.Collect(list, includeInactive);
		}

		public bool CompareTag(string t) => tag == t;

		public void SetActive(bool value)
		{
			if (activeSelf_ == value) return;
			bool wasLive = live;
			activeSelf_ = value;
			if (!inScene) return;
			if (!wasLive && live) ForEachBehaviour(mb => mb.Activate());
			if (wasLive && !live) ForEachBehaviour(mb => mb.Deactivate(false));
		}

		internal void ForEachBehaviour(Action<MonoBehaviour> action)
		{
			foreach (var mb in components.OfType<MonoBehaviour>().ToList()) action(mb);
			foreach (Transform child in transform.children.ToList())
				if (child.gameObject.activeSelf) child.gameObject.ForEachBehaviour(action);
		}

		internal void DestroyGameObject()
		{
			foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyGameObject();
			if (destroyed) return;
			foreach (var mb in components.OfType<MonoBehaviour>().ToList()) mb.Deactivate(true);
			transform.SetParent(null);
			destroyed = true;
			foreach (var c in components) c.destroyed = true;
			all.Remove(this);
		}

		internal GameObject Clone(Dictionary<Object, Object> map, Vector3 position = default, Quaternion rotation = default)
		{
			bool top = map == null;
			map = map ?? new Dictionary<Object, Object>();
			GameObject copy = new GameObject(name) { tag = tag, activeSelf_ = activeSelf_ };
			map[this] = copy;
			copy.components.Clear();
			foreach (Component c in components)
			{
				Component cc = c.CloneComponent();
				cc.gameObject = copy;
				copy.components.Add(cc);
				if (c == transform) copy.transform = (Transform)cc;
				map[c] = cc;
			}
			foreach (Transform child in transform.children.ToList())
				child.gameObject.Clone(map).transform.SetParent(copy.transform, false);
			if (top)
			{
				copy.transform.position = position;
				copy.transform.rotation = rotation;
				foreach (Object o in map.Values)
					if (o is Component cc) cc.Remap(map);
				if (copy.live) copy.ForEachBehaviour(mb => mb.Activate());
			}
			return copy;
		}

		/// <summary>
		/// Matches the name only; Unity's Find also accepts a slash-separated path.
		/// </summary>
		public static GameObject Find(string name) => all.FirstOrDefault(g => g.live && g.name == name);
		/// <summary>
		/// An undefined tag gives an empty array here; Unity throws for a tag that is not in its
		/// tag list.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.live && g.tag == tag).ToArray();

		public void SendMessage(string method, object arg = null)
		{
			// Does nothing when no component has the method; Unity by default logs an error for a
			// message without a receiver.
			foreach (var mb in components.OfType<MonoBehaviour>().ToList()) mb.Call(method, arg);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject != null ? gameObject.name : base.name; set { if (gameObject != null) gameObject.name = value; else base.name = value; } }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public bool CompareTag(string t) => gameObject.CompareTag(t);

		internal virtual Component CloneComponent()
		{
			// Copies every field, private ones included, with arrays and lists copied one level
			// deep; Unity's Instantiate copies serialized fields only.
			Component c = (Component)MemberwiseClone();
			foreach (FieldInfo f in Fields(GetType()))
			{
				object v = f.GetValue(c);
				if (v is Array a) f.SetValue(c, a.Clone());
				else if (v != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
					f.SetValue(c, Activator.CreateInstance(v.GetType(), v));
			}
			return c;
		}

		internal void Remap(Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(GetType()))
			{
				object v = f.GetValue(this);
				if (v is Object o && !(o is Transform && f.Name.Contains("parent")) && map.TryGetValue(o, out Object n)) f.SetValue(this, n);
				else if (v is Object[] arr)
					for (int i = 0; i < arr.Length; i++)
						if (arr[i] is Object e && map.TryGetValue(e, out Object ne)) arr[i] = ne;
			}
		}

		static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly) yield return f;
		}
	}

	public class Behaviour : Component
	{
		bool enabled_ = true;
		public bool enabled
		{
			get => enabled_;
			set
			{
				if (enabled_ == value) return;
				enabled_ = value;
				if (this is MonoBehaviour mb && gameObject.live)
				{
					if (value) mb.Activate(); else mb.Deactivate(false);
				}
			}
		}
		public bool isActiveAndEnabled => enabled && gameObject.live;
	}

	public class Coroutine
	{
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float wakeAt;
		internal int frame;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, activeNow;
		internal List<Coroutine> coroutines = new List<Coroutine>();
		internal List<(string method, float at)> invokes = new List<(string, float)>();

		internal override Component CloneComponent()
		{
			MonoBehaviour mb = (MonoBehaviour)base.CloneComponent();
			mb.awoken = mb.started = mb.activeNow = false;
			mb.coroutines = new List<Coroutine>();
			mb.invokes = new List<(string, float)>();
			return mb;
		}

		internal void Activate()
		{
			if (!awoken) { awoken = true; Call("Awake"); }
			if (enabled && !activeNow && gameObject.live && !destroyed) { activeNow = true; Call("OnEnable"); }
		}

		internal void Deactivate(bool destroying)
		{
			if (activeNow) { activeNow = false; Call("OnDisable"); }
			if (!gameObject.live || destroying) coroutines.Clear();
			if (destroying && awoken) { Call("OnDestroy"); invokes.Clear(); }
		}

		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal object Call(string name, object arg = null)
		{
			Type type = GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(type, name)] = m;
			}
			if (m == null) return null;
			try
			{
				object r = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e && name == "Start") StartCoroutine(e);
				return r;
			}
			catch (TargetInvocationException ex) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); return null; }
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal void Step(Coroutine co)
		{
			while (co.stack.Count > 0 && !co.done)
			{
				IEnumerator top = co.stack.Peek();
				if (!top.MoveNext()) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
				co.wakeAt = y is WaitForSeconds w ? Time.time + w.seconds : 0;
				co.frame = Time.frameCount + (Engine.inFrame ? 0 : 1);
				if (y is Coroutine other) { co.stack.Push(Wait(other)); continue; }
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}

		static IEnumerator Wait(Coroutine other) { while (!other.done) yield return null; }

		public void StopAllCoroutines() { foreach (var c in coroutines) c.done = true; coroutines.Clear(); }

		public void Invoke(string method, float time) => invokes.Add((method, Time.time + time));
		public void CancelInvoke() => invokes.Clear();
		public void CancelInvoke(string method) => invokes.RemoveAll(i => i.method == method);
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parent_;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void CopyFrom(Transform t)
		{
			parent_ = t.parent_; children = t.children; localPosition = t.localPosition; localRotation = t.localRotation; localScale = t.localScale;
			if (parent_ != null) parent_.children[parent_.children.IndexOf(t)] = this;
			foreach (Transform c in children) c.parent_ = this;
		}

		internal override Component CloneComponent()
		{
			Transform t = (Transform)MemberwiseClone();
			t.parent_ = null;
			t.children = new List<Transform>();
			return t;
		}

		public Transform parent { get => parent_; set => SetParent(value); }
		public Transform root => parent_ == null ? this : parent_.root;
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
		public void SetSiblingIndex(int i) { if (parent_ == null) return; var l = parent_.children; l.Remove(this); l.Insert(Math.Min(i, l.Count), this); }

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position; Quaternion rot = rotation;
			bool wasLive = gameObject.live;
			parent_?.children.Remove(this);
			parent_ = p;
			p?.children.Add(this);
			// Keeps world position and rotation but not world scale; Unity's worldPositionStays
			// also adjusts localScale to keep the world scale.
			if (worldPositionStays) { position = pos; rotation = rot; }
			if (!wasLive && gameObject.live) gameObject.ForEachBehaviour(mb => mb.Activate());
			if (wasLive && !gameObject.live) gameObject.ForEachBehaviour(mb => mb.Deactivate(false));
		}

		public Vector3 lossyScale => parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale);
		public Vector3 position
		{
			get => parent_ == null ? localPosition : parent_.TransformPoint(localPosition);
			set => localPosition = parent_ == null ? value : parent_.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parent_ == null ? localRotation : parent_.rotation * localRotation;
			set => localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value;
		}
		public Vector3 eulerAngles => rotation.eulerAngles;

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public void Rotate(Vector3 euler) => localRotation = localRotation * Quaternion.Euler(euler);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			// Equals localPosition here; Unity measures it from the anchors and pivot.
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}
