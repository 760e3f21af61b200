// Host-side frame loop of the stand-in engine (stands in for Unity's player loop; Unity engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	/// The host drives the game with Step/Run; Reset clears every object and all static stand-in state.
	public static class Engine
	{
		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float rate;
			public bool cancelled;
		}

		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly LinkedList<Object> objects = new LinkedList<Object>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<Coroutine, List<Coroutine>> waiters = new Dictionary<Coroutine, List<Coroutine>>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string), MethodInfo> lifecycle = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> ownFields = new Dictionary<Type, FieldInfo[]>();
		static double fixedAccumulator;
		static bool behavioursDirty;

		public static float FrameDeltaTime { get; set; } = 1f / 60f;

		/// One frame: Start, FixedUpdate rounds (each followed by Physics.Step), Update, LateUpdate, coroutines and
		/// Invokes, deferred destroys, then Input.EndFrame.
		public static void Step()
		{
			float dt = FrameDeltaTime * Time.timeScale;
			Time.frameCount++;
			Time.unscaledDeltaTime = FrameDeltaTime;
			// Advances by the nominal frame length on each Step, unlike Unity, where
			// realtimeSinceStartup reads the real clock.
			Time.realtimeSinceStartup += FrameDeltaTime;
			Time.deltaTime = dt;
			Time.time += dt;

			RunStarts();

			fixedAccumulator += dt;
			float fixedDt = Time.fixedDeltaTime;
			// The number of fixed rounds per frame has no cap: a large dt runs as many rounds as
			// fit, unlike Unity, which limits catch-up through Time.maximumDeltaTime.
			while (fixedDt > 0f && fixedAccumulator >= fixedDt - 1E-06)
			{
				fixedAccumulator -= fixedDt;
				float frameTime = Time.time;
				Time.fixedTime += fixedDt;
				Time.deltaTime = fixedDt;
				Time.time = Time.fixedTime;
				RunPhase("FixedUpdate");
				Physics.Step(fixedDt);
				Time.deltaTime = dt;
				Time.time = frameTime;
			}

			RunPhase("Update");
			RunPhase("LateUpdate");
			// Coroutines resume after LateUpdate here, whereas Unity resumes yield null and
			// WaitForSeconds after Update and before LateUpdate.
			RunCoroutines();
			RunInvokes();
			RunDestroys();
			Input.EndFrame();
		}

		/// Steps frames until that many (unscaled) seconds have passed.
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameDeltaTime - 1E-04);
			for (int i = 0; i < frames; i++)
				Step();
		}

		/// Unloads the scene as the engine does (OnDisable and OnDestroy of every root object, so
		/// static subscriptions are released), sets Time back to 0 and calls every
		/// `public static void ResetState()` of the stand-in types.
		public static void Reset()
		{
			foreach (Object o in Objects())
			{
				if (o is GameObject go && !go.m_Destroyed && go.transform.parent == null)
				{
					try { GameObject.DestroyTree(go); }
					catch (Exception e) { Debug.LogWarning("Unloading " + go.name + ": " + e.Message); }
				}
			}
			foreach (Object o in objects)
			{
				o.m_Destroyed = true;
				o.m_Node = null;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			waiters.Clear();
			invokes.Clear();
			pendingDestroys.Clear();
			fixedAccumulator = 0;
			FrameDeltaTime = 1f / 60f;
			foreach (Type type in typeof(Engine).Assembly.GetTypes())
			{
				if (type.ContainsGenericParameters)
					continue;
				MethodInfo m = type.GetMethod("ResetState", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
				if (m != null && m.ReturnType == typeof(void))
					m.Invoke(null, null);
			}
		}

		// ---- Registry ----

		internal static void Register(Object o)
		{
			o.m_Node = objects.AddLast(o);
			if (o is MonoBehaviour mb)
				behaviours.Add(mb);
		}

		internal static void Unregister(Object o)
		{
			if (o.m_Node != null && o.m_Node.List == objects)
				objects.Remove(o.m_Node);
			o.m_Node = null;
		}

		internal static IEnumerable<Object> Objects()
		{
			Object[] all = new Object[objects.Count];
			objects.CopyTo(all, 0);
			return all;
		}

		internal static void ForgetBehaviour(MonoBehaviour mb)
		{
			StopCoroutines(mb, null);
			CancelInvoke(mb, null);
			behavioursDirty = true;
		}

		/// Instance fields declared below the stand-in base classes (Object, Component, Behaviour, MonoBehaviour, Transform).
		internal static FieldInfo[] OwnFields(Type type)
		{
			FieldInfo[] fields;
			if (ownFields.TryGetValue(type, out fields))
				return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && !IsBaseType(t); t = t.BaseType)
				list.AddRange(t.GetFields(Declared));
			fields = list.ToArray();
			ownFields[type] = fields;
			return fields;
		}

		static bool IsBaseType(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
				|| t == typeof(Transform) || t == typeof(ScriptableObject) || t == typeof(GameObject);
		}

		// ---- Messages ----

		/// A parameterless lifecycle method (any visibility, inherited too); an IEnumerator result runs as a coroutine.
		internal static void Call(Object target, string name)
		{
			MethodInfo m = FindLifecycle(target.GetType(), name);
			if (m == null)
				return;
			object result = Invoke(m, target, null);
			if (result is IEnumerator routine && target is MonoBehaviour mb)
				mb.StartCoroutine(routine);
		}

		static MethodInfo FindLifecycle(Type type, string name)
		{
			MethodInfo m;
			if (lifecycle.TryGetValue((type, name), out m))
				return m;
			for (Type t = type; t != null && !IsBaseType(t); t = t.BaseType)
			{
				m = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
				if (m != null)
					break;
			}
			lifecycle[(type, name)] = m;
			return m;
		}

		/// The method SendMessage calls: one taking the value's type, else a parameterless one.
		internal static MethodInfo FindMessage(Type type, string name, object value)
		{
			MethodInfo none = null;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
						return m;
					if (ps.Length == 0 && none == null)
						none = m;
				}
			}
			return none;
		}

		/// <summary>
		/// The script's own exception is rethrown with its original stack, so an exception in any
		/// lifecycle method, coroutine step or Invoke leaves Step and skips the rest of that frame;
		/// Unity logs the exception and goes on with the other scripts.
		/// </summary>
		internal static object Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		// ---- Frame phases ----

		static MonoBehaviour[] Snapshot()
		{
			if (behavioursDirty)
			{
				behaviours.RemoveAll(b => b.m_Destroyed);
				behavioursDirty = false;
			}
			return behaviours.ToArray();
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.m_Destroyed && b.m_Awoken && b.m_Enabled && b.m_GameObject != null && b.m_GameObject.activeInHierarchy;
		}

		static void RunStarts()
		{
			bool any = true;
			for (int round = 0; any && round < 10; round++)
			{
				any = false;
				foreach (MonoBehaviour b in Snapshot())
				{
					if (!b.m_Started && Runs(b))
					{
						any = true;
						b.m_Started = true;
						Call(b, "Start");
					}
				}
			}
		}

		static void RunPhase(string name)
		{
			foreach (MonoBehaviour b in Snapshot())
			{
				MethodInfo m = FindLifecycle(b.GetType(), name);
				if (m == null || !Runs(b))
					continue;
				if (!b.m_Started)
				{
					b.m_Started = true;
					Call(b, "Start");
					if (!Runs(b))
						continue;
				}
				Invoke(m, b, null);
			}
		}

		static void RunDestroys()
		{
			while (true)
			{
				int index = pendingDestroys.FindIndex(p => p.Value <= Time.time);
				if (index < 0)
					return;
				Object o = pendingDestroys[index].Key;
				pendingDestroys.RemoveAt(index);
				Object.DestroyImmediate(o);
			}
		}

		internal static void ScheduleDestroy(Object o, float due)
		{
			pendingDestroys.Add(new KeyValuePair<Object, float>(o, due));
		}

		// ---- Coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				bool more;
				try
				{
					more = c.routine.MoveNext();
				}
				catch
				{
					Finish(c);
					throw;
				}
				if (!more)
				{
					Finish(c);
					return;
				}
				object y = c.routine.Current;
				if (y is IEnumerator nested)
					y = StartCoroutine(c.owner, nested);
				if (y is Coroutine inner)
				{
					if (inner.done)
						continue;
					c.waitingFor = inner;
					List<Coroutine> list;
					if (!waiters.TryGetValue(inner, out list))
						waiters[inner] = list = new List<Coroutine>();
					list.Add(c);
					return;
				}
				c.resumeFrame = Time.frameCount + 1;
				c.resumeTime = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
				return;
			}
		}

		/// Ends a coroutine; routines waiting on it go on at once.
		static void Finish(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
			List<Coroutine> list;
			if (!waiters.TryGetValue(c, out list))
				return;
			waiters.Remove(c);
			foreach (Coroutine w in list)
			{
				if (!w.done && w.waitingFor == c)
				{
					w.waitingFor = null;
					Advance(w);
				}
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.waitingFor != null)
					continue;
				if (c.owner.m_Destroyed)
				{
					Stop(c);
					continue;
				}
				if (Time.frameCount >= c.resumeFrame && Time.time >= c.resumeTime)
					Advance(c);
			}
		}

		static void Stop(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
			waiters.Remove(c);
		}

		internal static void StopCoroutine(Coroutine c) { Stop(c); }

		/// Stops the owner's coroutines (only the one running that routine when given).
		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner == (object)owner && (routine == null || c.routine == routine))
					Stop(c);
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in invokes)
			{
				if (e.owner == (object)owner && (method == null || e.method == method))
					e.cancelled = true;
			}
			invokes.RemoveAll(e => e.cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Exists(e => !e.cancelled && e.owner == (object)owner && (method == null || e.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (e.cancelled || Time.time < e.due)
					continue;
				if (e.owner.m_Destroyed)
				{
					e.cancelled = true;
					continue;
				}
				if (e.rate > 0f)
					e.due += e.rate;
				else
					e.cancelled = true;
				MethodInfo m = FindLifecycle(e.owner.GetType(), e.method);
				if (m == null)
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
				else
					Invoke(m, e.owner, null);
			}
			invokes.RemoveAll(e => e.cancelled);
		}
	}
}
