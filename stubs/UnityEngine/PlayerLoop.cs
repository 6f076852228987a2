// Stand-in for the Unity engine (UnityEngine): the player loop (scene objects, lifecycle messages, coroutines, invokes, frames).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class PlayerLoop
	{
		internal static List<GameObject> s_objects = new List<GameObject>();	// scene objects, creation order
		static List<Routine> s_routines = new List<Routine>();
		static List<Invocation> s_invokes = new List<Invocation>();
		static List<Object> s_pending = new List<Object>();
		static double s_fixed_time;
		static Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

		// A running coroutine: its enumerator stack and what it waits for (frame, time, WWW or coroutine).
		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public Coroutine handle = new Coroutine(), wait;
			public int frame;
			public double until;
			public WWW www;
		}

		class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public double time;
			public float rate;	// < 0: once
		}

		internal static void Register(GameObject go)
		{
			go.m_scene = true;
			s_objects.Add(go);
		}

		internal static void RegisterTree(GameObject go)
		{
			Register(go);
			foreach (Transform t in go.transform.m_children) RegisterTree(t.gameObject);
		}

		// ---- messages ----

		// The first method of that name with at most one parameter, most derived type first, any access.
		internal static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo found;
			if (s_methods.TryGetValue((type, name), out found)) return found;
			for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			s_methods[(type, name)] = found;
			return found;
		}

		// Calls the method; a parameterless method ignores the argument. Exceptions are logged, as Unity does.
		internal static object Call(Component c, MethodInfo m, object arg)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new object[] { arg == null && pt.IsValueType ? Activator.CreateInstance(pt) : arg };
			}
			try { return m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogError("Exception in " + c.GetType().Name + "." + m.Name + ": " + e.InnerException); }
			catch (ArgumentException e) { Debug.LogError("Failed to call " + c.GetType().Name + "." + m.Name + ": " + e.Message); }
			return null;
		}

		// Sends a message to one script; a returned IEnumerator runs as a coroutine. False when it has no such method.
		internal static bool Send(Component c, string name, object arg)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			IEnumerator e = Call(c, m, arg) as IEnumerator;
			if (e != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, e, null);
			return true;
		}

		// ---- lifecycle ----

		static bool Enabled(Component c) { return !(c is Behaviour) || ((Behaviour)c).m_enabled; }

		// Runs Awake (first time) and OnEnable for a script whose object is active in the hierarchy.
		internal static void Wake(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			if (!c.m_awoken)
			{
				c.m_awoken = true;
				Send(c, "Awake", null);
			}
			if (Enabled(c) && !c.m_enable_sent && !c.m_destroyed && c.m_gameObject.activeInHierarchy)
			{
				c.m_enable_sent = true;
				Send(c, "OnEnable", null);
			}
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				if (!c.m_destroyed) Wake(c);
			}
			foreach (Transform t in go.transform.m_children.ToArray())
				if (t.gameObject.m_active_self && go.activeInHierarchy) Activate(t.gameObject);
		}

		// OnDisable to a script that was sent OnEnable.
		static void Disable(Component c)
		{
			if (!c.m_enable_sent) return;
			c.m_enable_sent = false;
			Send(c, "OnDisable", null);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray()) Disable(c);
			StopRoutines(r => ReferenceEquals(r.owner.m_gameObject, go));
			foreach (Transform t in go.transform.m_children.ToArray())
				if (t.gameObject.m_active_self) Deactivate(t.gameObject);
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (!go.m_scene || go.m_destroyed) return;
			bool now = go.activeInHierarchy;
			if (now == was) return;
			if (now) Activate(go); else Deactivate(go);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour) || b.m_gameObject == null || !b.m_gameObject.m_scene || b.m_destroyed) return;
			if (!b.m_enabled) Disable(b);
			else if (b.m_gameObject.activeInHierarchy) Wake(b);
		}

		static bool Live(MonoBehaviour mb) { return !mb.m_destroyed && mb.m_enabled && mb.m_gameObject.activeInHierarchy; }

		// Components on scene objects active in the hierarchy, walking the trees from the roots.
		internal static List<Component> ActiveComponents(Predicate<Component> match)
		{
			List<Component> list = new List<Component>();
			foreach (GameObject go in s_objects.ToArray()) if (go.transform.m_parent == null) Collect(go, match, list);
			return list;
		}

		static void Collect(GameObject go, Predicate<Component> match, List<Component> list)
		{
			if (!go.m_active_self || go.m_destroyed) return;
			foreach (Component c in go.m_components) if (match(c)) list.Add(c);
			foreach (Transform t in go.transform.m_children) Collect(t.gameObject, match, list);
		}

		static readonly string[] s_phases = { "Start", "Update", "LateUpdate", "FixedUpdate" };
		static Dictionary<Type, MethodInfo[]> s_loop_methods = new Dictionary<Type, MethodInfo[]>();

		static MethodInfo[] LoopMethods(MonoBehaviour mb)
		{
			MethodInfo[] m;
			if (!s_loop_methods.TryGetValue(mb.GetType(), out m))
				s_loop_methods[mb.GetType()] = m = Array.ConvertAll(s_phases, n => FindMethod(mb.GetType(), n));
			return m;
		}

		// Start (once, before the first Update) or a per-frame message (phase indexes s_phases) to every live script.
		static void Phase(int phase)
		{
			Predicate<Component> due = c =>
			{
				MonoBehaviour mb = c as MonoBehaviour;
				return mb != null && mb.m_enabled && (phase == 0 ? !mb.m_started : mb.m_started && LoopMethods(mb)[phase] != null);
			};
			foreach (Component c in ActiveComponents(due))
			{
				MonoBehaviour mb = (MonoBehaviour)c;
				if (!Live(mb) || phase == 0 && mb.m_started) continue;	// a script earlier in this phase may have changed it
				if (phase == 0) mb.m_started = true;
				MethodInfo m = LoopMethods(mb)[phase];
				if (m == null) continue;
				IEnumerator e = Call(mb, m, null) as IEnumerator;
				if (e != null) StartCoroutine(mb, e, null);
			}
		}

		// A message to every script on objects active in the hierarchy (application pause, quit).
		internal static void Broadcast(string name, object arg)
		{
			foreach (Component c in ActiveComponents(c => c is MonoBehaviour)) Send(c, name, arg);
		}

		// ---- coroutines ----

		internal static bool CanRun(MonoBehaviour mb)
		{
			return !mb.m_destroyed && mb.m_gameObject != null && mb.m_gameObject.m_scene && mb.m_gameObject.activeInHierarchy;
		}

		// Runs the routine at once up to its first yield.
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e, string name)
		{
			if (!CanRun(mb))
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			if (e == null) return null;
			Routine r = new Routine { owner = mb, name = name };
			r.stack.Push(e);
			s_routines.Add(r);
			Advance(r);
			return r.handle;
		}

		static void Advance(Routine r)
		{
			while (!r.handle.m_done)
			{
				IEnumerator e = r.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex)
				{
					Debug.LogError("Exception in coroutine of " + r.owner.GetType().Name + ": " + ex);
					Finish(r);
					return;
				}
				if (r.handle.m_done) return;
				if (!more)
				{
					r.stack.Pop();
					if (r.stack.Count == 0) { Finish(r); return; }
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
				r.frame = Time.frameCount;
				// Any other yielded value (null or any other object) resumes on a later frame in
				// RunRoutines; Unity resumes end-of-frame and fixed-update waits at those points
				// of the frame instead.
				r.until = y is WaitForSeconds ? Time.s_time + ((WaitForSeconds)y).m_seconds : 0;
				r.www = y as WWW;
				r.wait = y as Coroutine;
				return;
			}
		}

		static void Finish(Routine r)
		{
			r.handle.m_done = true;
			s_routines.Remove(r);
		}

		static void StopRoutines(Predicate<Routine> match)
		{
			foreach (Routine r in s_routines.ToArray()) if (match(r)) Finish(r);
		}

		internal static void StopCoroutines(MonoBehaviour mb, string name)
		{
			StopRoutines(r => r.owner == (object)mb && (name == null || r.name == name));
		}

		static void RunRoutines()
		{
			foreach (Routine r in s_routines.ToArray())
			{
				if (r.handle.m_done || r.frame >= Time.frameCount) continue;
				bool ready = r.www != null ? r.www.isDone : r.wait != null ? r.wait.m_done : Time.s_time >= r.until - 1e-6;
				if (ready) Advance(r);
			}
		}

		// ---- invokes (they keep running while the object is inactive, as in Unity) ----

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
		{
			s_invokes.Add(new Invocation { owner = mb, name = name, time = Time.s_time + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			s_invokes.RemoveAll(i => i.owner == (object)mb && (name == null || i.name == name));
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in s_invokes.ToArray())
			{
				if (!s_invokes.Contains(inv) || Time.s_time < inv.time - 1e-6) continue;
				MethodInfo m = FindMethod(inv.owner.GetType(), inv.name);
				if (inv.rate < 0 || m == null) s_invokes.Remove(inv);
				else inv.time = Math.Max(inv.time + inv.rate, Time.s_time + 1e-5);
				if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.name + " couldn't be called.");
				else Call(inv.owner, m, null);
			}
		}

		// ---- destroy ----

		internal static void Destroy(Object obj, bool now)
		{
			if (obj == null) return;
			if (!now)
			{
				if (!s_pending.Contains(obj)) s_pending.Add(obj);
				return;
			}
			if (obj is GameObject)
			{
				GameObject go = (GameObject)obj;
				DestroyTree(go);
				go.transform.Attach(null);
			}
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			else if (obj is Component) DestroyComponent((Component)obj);
			else obj.m_destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			Disable(c);
			if (c.m_awoken) Send(c, "OnDestroy", null);
			StopRoutines(r => r.owner == (object)c);
			s_invokes.RemoveAll(i => i.owner == (object)c);
			c.m_gameObject.m_components.Remove(c);
			c.m_destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			if (go.m_destroyed) return;
			foreach (Component c in go.m_components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
			foreach (Transform t in go.transform.m_children.ToArray()) DestroyTree(t.gameObject);
			go.transform.m_destroyed = true;
			go.m_destroyed = true;
			s_objects.Remove(go);
		}

		static void DestroyPending()
		{
			for (int guard = 0; s_pending.Count > 0 && guard < 100; guard++)
			{
				Object[] list = s_pending.ToArray();
				s_pending.Clear();
				foreach (Object o in list) Destroy(o, true);
			}
		}

		// ---- frames ----

		internal static void Frame(float dt)
		{
			Time.BeginFrame(dt);
			Input.BeginFrame();
			Phase(0);
			Phase(1);
			RunRoutines();
			RunInvokes();
			Phase(2);
			// Legacy animation advances after LateUpdate here, while Unity samples it between
			// Update and LateUpdate, so LateUpdate code here sees the pose from the previous
			// frame's step.
			Animation.StepAll(Time.deltaTime);
			s_fixed_time += Time.deltaTime;
			// Fixed steps, their FixedUpdate calls and the physics step run after Update and
			// LateUpdate here, whereas Unity runs them before Update in the same frame; for
			// example, with fixedDeltaTime 0.02 and a 0.05 frame, s_fixed_time goes 0.05, 0.03,
			// 0.01, so two steps run and 0.01 carries into the next frame.
			while (s_fixed_time >= Time.fixedDeltaTime - 1e-6 && Time.fixedDeltaTime > 0)
			{
				s_fixed_time -= Time.fixedDeltaTime;
				Time.s_in_fixed = true;
				Phase(3);
				Physics.Simulate(Time.fixedDeltaTime);
				Time.s_in_fixed = false;
			}
			DestroyPending();
			Input.EndFrame();
		}

		// Destroys every scene object at once and drops pending invokes, coroutines and destroys.
		internal static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray()) if (go.transform.m_parent == null) Destroy(go, true);
			foreach (GameObject go in s_objects.ToArray()) Destroy(go, true);
			s_objects.Clear();
			s_routines.Clear();
			s_invokes.Clear();
			s_pending.Clear();
			s_fixed_time = 0;
		}

		// An active scene object by name or path suffix "a/b/c", the most recently created first.
		internal static GameObject Find(string nameOrPath)
		{
			// A leading '/' leaves an empty first part, so "/a" never matches a root object here,
			// whereas Unity reads it as the root object named a.
			string[] parts = nameOrPath.Split('/');
			for (int i = s_objects.Count - 1; i >= 0; i--)
			{
				GameObject go = s_objects[i];
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				int k = parts.Length - 1;
				while (k >= 0 && t != null && t.name == parts[k]) { t = t.m_parent; k--; }
				if (k < 0) return go;
			}
			return null;
		}
	}
}
