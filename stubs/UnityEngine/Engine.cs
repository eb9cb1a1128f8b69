// Stand-in for the game engine's runtime (not an engine type): the frame loop with Awake, Start, Update,
// LateUpdate, OnEnable/OnDisable/OnDestroy, coroutines, trigger boxes, scene loading, and the blank
// placeholders that stand where no scene or prefab can supply a serialized field. The player program and
// the tests drive it through the members marked "host".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		// host: builds scene N when the game loads it (by index, or by a name of SceneNames)
		public static Action<int> SceneBuilder;
		public static string[] SceneNames = new string[0];
		// host: how many placeholders stand in an array or list field that nothing else fills
		public static int PlaceholderArrayLength = 4;

		internal static readonly List<GameObject> live = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		static int pendingLevel = -1, spots;
		internal static int frameCount;

		// host: one frame of 1/60 s
		public static void Frame()
		{
			frameCount++;
			// Real time grows by a fixed 1/60 s a frame and is never scaled, where Unity's
			// realtimeSinceStartup follows the wall clock.
			Time.realtimeSinceStartup += FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var d in toDestroy.Where(d => d.Value <= Time.time).ToList()) { toDestroy.Remove(d); DestroyNow(d.Key); }
			RunStarts();
			// Any two overlapping enabled BoxColliders on different objects raise OnTriggerEnter
			// and OnTriggerExit here, whereas Unity needs one of the pair to be a trigger and one
			// to carry a Rigidbody.
			Triggers();
			// No FixedUpdate is ever sent, whereas Unity calls it on each fixed physics step
			// before Update.
			ForEachBehaviour("Update");
			Resume(c => c.waitingFor == null && c.yieldFrame < frameCount
				|| c.waitingFor is WaitForSeconds && Time.time >= c.resumeAt);
			ForEachBehaviour("LateUpdate");
			Resume(c => c.waitingFor is WaitForEndOfFrame);
			// Destroys with no delay are carried out here, after the end-of-frame coroutines have
			// run, whereas Unity carries them out after the Update loop and before rendering, so
			// before those coroutines.
			foreach (var d in toDestroy.Where(d => d.Value < 0).ToList()) { toDestroy.Remove(d); DestroyNow(d.Key); }
			Input.EndFrame();
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				foreach (GameObject g in live.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
				LoadScene(level);
			}
		}

		// host: frames for the given scaled seconds of play
		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 1e-4f; t += FrameTime) Frame();
		}

		// host: builds scene N at once
		public static void LoadScene(int level)
		{
			Application.loadedLevel = level;
			if (SceneBuilder != null) SceneBuilder(level);
		}

		internal static void RequestLevel(int level) { pendingLevel = level; }
		internal static void RequestLevel(string name) { RequestLevel(Array.IndexOf(SceneNames, name)); }

		// host: a fresh engine for a test
		public static void Reset()
		{
			foreach (GameObject g in live.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
			live.Clear(); coroutines.Clear(); toDestroy.Clear(); resources.Clear(); touching.Clear();
			pendingLevel = -1; spots = 0; frameCount = 0;
			Time.time = Time.realtimeSinceStartup = 0; Time.timeScale = 1; Time.deltaTime = FrameTime;
			Application.loadedLevel = 0;
			Input.Clear();
			Random.InitState(1);
			PlayerPrefs.Reload();
		}

		// host: the engine's OnApplicationPause / OnApplicationFocus, sent to every live object
		public static void SendApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }
		public static void SendApplicationFocus(bool focused) { Broadcast("OnApplicationFocus", focused); }
		static void Broadcast(string message, object arg)
		{
			foreach (GameObject g in live.ToList())
				if (g.activeInHierarchy) foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList()) Send(m, message, arg);
		}

		// host: an asset (a prefab) that is not in the scene; a copy of it comes alive with Instantiate
		public static GameObject NewAsset(string name) { return new GameObject(name, false); }

		// host: a blank placeholder asset carrying a component of the given type, its fields filled
		public static Component Prefab(Type type, string name)
		{
			GameObject g = NewAsset(name);
			g.isPlaceholder = true;
			return AddPlaceholderPart(g, type);
		}
		public static T Prefab<T>(string name) where T : Component { return (T)Prefab(typeof(T), name); }

		// host: what Resources.Load gives for a name, in place of a placeholder
		public static void AddResource(string path, Object asset) { resources[path] = asset; }

		/// <summary>
		/// A path with no added asset gives a new blank one, kept for later loads of that path,
		/// where Unity's Resources.Load gives null.
		/// </summary>
		internal static Object Load(string path, Type type)
		{
			Object found;
			if (resources.TryGetValue(path, out found) && Fits(found, type)) return found is GameObject && type != typeof(GameObject) && type != typeof(Object) ? ((GameObject)found).GetComponent(type) : found;
			Object made = typeof(Component).IsAssignableFrom(type) ? Prefab(type, path)
				: type == typeof(GameObject) || type == typeof(Object) ? (Object)Placeholder(path, false)
				: (Object)Activator.CreateInstance(type, true);
			made.name = path.Substring(path.LastIndexOf('/') + 1);
			resources[path] = made is Component ? ((Component)made).gameObject : made;
			return made;
		}
		static bool Fits(Object o, Type type)
		{
			return type.IsInstanceOfType(o) || o is GameObject && typeof(Component).IsAssignableFrom(type) && ((GameObject)o).GetComponent(type) != null;
		}

		// ---- messages

		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name)
		{
			var key = Tuple.Create(type, name);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return methods[key] = m;
		}

		internal static void Send(Component c, string message, params object[] args)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.destroyed) return;
			MethodInfo m = FindMethod(c.GetType(), message);
			if (m == null) return;
			try
			{
				object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
				if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, null);
			}
			catch (TargetInvocationException e) { Report(c, message, e.InnerException); }
		}

		static void Report(Component c, string where, Exception e)
		{
			Console.Error.WriteLine("[engine] " + e.GetType().Name + " in " + c.GetType().Name + "." + where + ": " + e.Message);
			if (Environment.GetEnvironmentVariable("ENGINE_TRACE") != null) Console.Error.WriteLine(e.StackTrace);
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject g in live.ToList())
				foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
					if (!m.destroyed && m.awoken && m.enabled && g.activeInHierarchy) yield return m;
		}

		static void RunStarts()
		{
			List<MonoBehaviour> fresh;
			while ((fresh = Behaviours().Where(m => !m.started).ToList()).Count > 0)
				foreach (MonoBehaviour m in fresh) if (!m.started) { m.started = true; Send(m, "Start"); }
		}

		static void ForEachBehaviour(string message)
		{
			RunStarts();
			foreach (MonoBehaviour m in Behaviours().ToList())
				if (!m.destroyed && m.enabled && m.gameObject.activeInHierarchy) Send(m, message);
		}

		// ---- life and death

		internal static void Awaken(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.awoken) return;
			FillPlaceholders(c);
			b.awoken = true;
			Send(c, "Awake");
			if (b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
		}

		static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (Transform t in g.transform.children.ToList()) foreach (GameObject d in Tree(t.gameObject)) yield return d;
		}

		internal static void ActivationChanged(GameObject g, bool active)
		{
			foreach (GameObject d in Tree(g).ToList())
			{
				if (d != g && !d.activeSelf) continue;
				foreach (Component c in d.components.ToList())
				{
					Behaviour b = c as Behaviour;
					if (b == null) continue;
					if (active) { if (!b.awoken) Awaken(b); else if (b.enabled) Send(b, "OnEnable"); }
					else if (b.awoken)
					{
						if (b.enabled) Send(b, "OnDisable");
						StopCoroutines(b as MonoBehaviour, x => true);
					}
				}
			}
		}

		internal static void Destroy(Object obj, float delay)
		{
			toDestroy.Add(new KeyValuePair<Object, float>(obj, delay > 0 ? Time.time + delay : -1));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject g = obj as GameObject;
			if (g != null)
			{
				foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in g.components.ToList()) DestroyComponent(c);
				g.destroyed = true;
				live.Remove(g);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			}
			else if (obj is Transform) DestroyNow(((Transform)obj).gameObject);
			else if (obj is Component) { DestroyComponent((Component)obj); ((Component)obj).go.components.Remove((Component)obj); }
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.awoken)
			{
				if (b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
				Send(b, "OnDestroy");
				StopCoroutines(b as MonoBehaviour, x => true);
			}
			c.destroyed = true;
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Console.Error.WriteLine("[engine] Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { routine = routine, owner = owner, methodName = name };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				c.waitingFor = null;
				bool more;
				try { more = c.routine.MoveNext(); }
				catch (Exception e) { Report(c.owner, "coroutine", e); more = false; }
				if (!more) { Finish(c); return; }
				object y = c.routine.Current;
				if (y is IEnumerator) y = StartCoroutine(c.owner, (IEnumerator)y, null);
				Coroutine inner = y as Coroutine;
				if (inner != null)
				{
					if (inner.done) continue;
					c.waitingFor = inner;
					inner.waiters.Add(c);
					return;
				}
				// A yielded WWW resumes the coroutine at once with nothing fetched, whereas in
				// Unity the coroutine waits until the download ends.
				if (y is WWW) continue;
				if (y is WaitForSeconds) { c.waitingFor = y; c.resumeAt = Time.time + ((WaitForSeconds)y).seconds; return; }
				if (y is WaitForEndOfFrame) { c.waitingFor = y; return; }
				c.yieldFrame = frameCount;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			if (c.done) return;
			c.done = true;
			coroutines.Remove(c);
			foreach (Coroutine w in c.waiters.ToList()) if (!w.done && w.waitingFor == c) Step(w);
		}

		static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine c in coroutines.ToList())
				if (!c.done && !(c.waitingFor is Coroutine) && ready(c)) Step(c);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			if (owner == null) return;
			foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList()) Finish(c);
		}

		// ---- trigger boxes

		static void Triggers()
		{
			var boxes = live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>())
				.Where(b => b.enabled && !b.destroyed).Select(b => Tuple.Create(b, b.bounds)).ToList();
			var now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
					if (boxes[i].Item1.gameObject != boxes[j].Item1.gameObject && boxes[i].Item2.Intersects(boxes[j].Item2))
						now.Add(Tuple.Create((Collider)boxes[i].Item1, (Collider)boxes[j].Item1));
			foreach (var p in now.Where(p => !touching.Contains(p)).ToList()) Touch(p, "OnTriggerEnter");
			foreach (var p in touching.Where(p => !now.Contains(p)).ToList())
				if (!p.Item1.destroyed && !p.Item2.destroyed && p.Item1.enabled && p.Item2.enabled
					&& p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy) Touch(p, "OnTriggerExit");
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Touch(Tuple<Collider, Collider> p, string message)
		{
			foreach (MonoBehaviour m in p.Item1.gameObject.GetComponents<MonoBehaviour>()) if (m.enabled) Send(m, message, p.Item2);
			foreach (MonoBehaviour m in p.Item2.gameObject.GetComponents<MonoBehaviour>()) if (m.enabled) Send(m, message, p.Item1);
		}

		// ---- Instantiate

		internal static Object Clone(Object original)
		{
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(root, null, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			foreach (GameObject g in Tree(copy).ToList())
			{
				g.isLive = true;
				live.Add(g);
			}
			foreach (GameObject g in Tree(copy).ToList())
				if (g.activeInHierarchy) foreach (Component c in g.components.ToList()) Awaken(c);
			return map[original];
		}

		static GameObject CopyTree(GameObject g, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject c = new GameObject(parent == null ? g.name + "(Clone)" : g.name, false);
			c.layer = g.layer; c.tag = g.tag; c.isPlaceholder = g.isPlaceholder;
			if (!g.activeSelf) c.SetActive(false);
			map[g] = c;
			map[g.transform] = c.transform;
			c.transform.CopyFrom(g.transform);
			if (parent != null) c.transform.SetParent(parent, false);
			foreach (Component comp in g.components.Skip(1))
			{
				Component n = (Component)Activator.CreateInstance(comp.GetType(), true);
				n.go = c;
				c.components.Add(n);
				map[comp] = n;
			}
			foreach (Transform child in g.transform.children) CopyTree(child.gameObject, c.transform, map);
			return c;
		}

		static bool Serialized(FieldInfo f, bool engineType)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f, engineType) && (engineType || Copyable(f.FieldType))) f.SetValue(to, Map(f.GetValue(from), map));
			}
		}

		static bool Copyable(Type t)
		{
			if (t.IsArray) return Copyable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t.IsValueType && t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object Map(object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array a = v as Array;
			if (a != null)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Map(a.GetValue(i), map), i);
				return n;
			}
			IList l = v as IList;
			if (l != null)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in l) n.Add(Map(x, map));
				return n;
			}
			if (v.GetType().IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate))
			{
				object n = Activator.CreateInstance(v.GetType(), true);
				CopyFields(v, n, v.GetType(), map);
				return n;
			}
			return v;
		}

		// ---- blank placeholders

		static readonly Stack<Type> filling = new Stack<Type>();

		internal static Component AddPlaceholderPart(GameObject g, Type type)
		{
			Component c = g.AddComponent(type);
			if (!g.isLive) FillPlaceholders(c);
			return c;
		}

		// a singleton (a type holding a static field of itself) lives in the scene, never as a placeholder
		static bool IsPart(Type t)
		{
			return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract
				&& !t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Any(f => f.FieldType == t);
		}

		static bool IsAsset(Type t)
		{
			return typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject) && !t.IsAbstract && t != typeof(Object);
		}

		/// <summary>
		/// Unity leaves an unassigned object-reference field null. Here, null serialized fields of
		/// types outside this assembly get blank objects or assets, and arrays and lists of them
		/// get PlaceholderArrayLength entries.
		/// </summary>
		internal static void FillPlaceholders(Component c)
		{
			Type type = c.GetType();
			if (type.Assembly == typeof(Engine).Assembly || filling.Contains(type) || filling.Count > 6) return;
			filling.Push(type);
			try
			{
				for (Type t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!Serialized(f, false) || f.IsDefined(typeof(HideInInspector), false) || f.GetValue(c) != null) continue;
						Type ft = f.FieldType;
						Type element = ft.IsArray ? ft.GetElementType()
							: ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
						if (element == null) { object v = Make(c, ft, f.Name); if (v != null) f.SetValue(c, v); continue; }
						if (!IsPart(element) && !IsAsset(element) || filling.Contains(element)) continue;
						IList list = ft.IsArray ? (IList)Array.CreateInstance(element, PlaceholderArrayLength) : (IList)Activator.CreateInstance(ft);
						for (int i = 0; i < PlaceholderArrayLength; i++)
						{
							object v = Make(c, element, f.Name + i);
							if (ft.IsArray) list[i] = v; else list.Add(v);
						}
						f.SetValue(c, list);
					}
			}
			finally { filling.Pop(); }
		}

		static object Make(Component owner, Type t, string name)
		{
			if (IsAsset(t)) { Object a = (Object)Activator.CreateInstance(t, true); a.name = name; return a; }
			if (!IsPart(t) || filling.Contains(t)) return null;
			GameObject g = Placeholder(name, owner.gameObject.isLive);
			GameObject ownerPlaceholder = owner.gameObject.isPlaceholder ? owner.gameObject : null;
			g.transform.SetParent(owner.transform, false);
			// a spot of its own, apart from every other placeholder around the same owner
			g.transform.localPosition = Spot(spots++) - (ownerPlaceholder != null ? ownerPlaceholder.spot : Vector3.zero);
			g.spot = g.transform.localPosition + (ownerPlaceholder != null ? ownerPlaceholder.spot : Vector3.zero);
			if (t == typeof(GameObject)) return g;
			if (t == typeof(Transform)) return g.transform;
			Component part = g.GetComponent(t);
			if (g.isLive && part is Behaviour && owner.gameObject.activeInHierarchy) Awaken(part);
			return part;
		}

		static Vector3 Spot(int k) { return new Vector3((k % 40) * 0.25f - 5f, (k / 40 % 40) * 0.25f - 5f, 0f); }

		static GameObject Placeholder(string name, bool isLive)
		{
			GameObject g = new GameObject(name, isLive);
			g.isPlaceholder = true;
			g.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
			return g;
		}

		// ---- input that the host sets, kept frame by frame in Input
	}
}
