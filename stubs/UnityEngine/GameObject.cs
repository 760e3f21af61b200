// Stand-in for UnityEngine's GameObject (Unity engine is not available here).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// No scenes: every GameObject lives until destroyed or Engine.Reset.
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool m_ActiveSelf = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			tag = "Untagged";
			Transform t = new Transform();
			t.m_GameObject = this;
			t.m_Awoken = true;
			transform = t;
			components.Add(t);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type type in components)
				AddComponent(type);
		}

		/// Bare copy for Instantiate: no components yet.
		internal GameObject(GameObject source)
		{
			name = source.name;
			m_ActiveSelf = source.m_ActiveSelf;
			layer = source.layer;
			tag = source.tag;
		}

		public Transform transform { get; internal set; }
		public GameObject gameObject => this;
		/// <summary>
		/// Any int is accepted, unlike Unity, which reports an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is stored, unlike Unity, whose tag setter throws for a tag not defined in the
		/// project's tag list.
		/// </summary>
		public string tag { get; set; }
		public bool activeSelf => m_ActiveSelf;

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_Parent)
				{
					if (!t.m_GameObject.m_ActiveSelf)
						return false;
				}
				return true;
			}
		}

		/// <summary>
		/// A plain string comparison: an undefined tag simply gives false here, whereas Unity
		/// reports an error for a tag that is not defined.
		/// </summary>
		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (!was && now)
				Activate(this);
			else if (was && !now)
				Deactivate(this);
		}

		/// This object just became active in the hierarchy: Awake (first time) and OnEnable down the tree.
		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.m_Destroyed || !go.activeInHierarchy)
					continue;
				if (!c.m_Awoken)
				{
					c.m_Awoken = true;
					if (c is MonoBehaviour)
						Engine.Call(c, "Awake");
				}
				if (c is MonoBehaviour mb && mb.m_Enabled && !mb.m_OnEnableCalled && !c.m_Destroyed && go.activeInHierarchy)
				{
					mb.m_OnEnableCalled = true;
					Engine.Call(mb, "OnEnable");
				}
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
			{
				if (child.m_GameObject.m_ActiveSelf && child.m_GameObject.activeInHierarchy)
					Activate(child.m_GameObject);
			}
		}

		/// This object just left the active hierarchy: OnDisable down the tree; its coroutines stop.
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					Engine.StopCoroutines(mb, null);
					if (mb.m_OnEnableCalled)
					{
						mb.m_OnEnableCalled = false;
						Engine.Call(mb, "OnDisable");
					}
				}
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
			{
				if (child.m_GameObject.m_ActiveSelf)
					Deactivate(child.m_GameObject);
			}
		}

		internal static void DestroyTree(GameObject go)
		{
			if (go.m_Destroyed)
				return;
			if (go.activeInHierarchy)
				Deactivate(go);
			go.transform.Detach();
			List<GameObject> all = new List<GameObject>();
			Collect(go, all);
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components.ToArray())
				{
					if (c is MonoBehaviour mb && c.m_Awoken && !c.m_Destroyed)
						Engine.Call(mb, "OnDestroy");
				}
			}
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components)
				{
					if (c is MonoBehaviour mb)
						Engine.ForgetBehaviour(mb);
					c.MarkDestroyed();
				}
				g.MarkDestroyed();
			}
		}

		static void Collect(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform child in go.transform.m_Children)
				Collect(child.m_GameObject, all);
		}

		internal void RemoveComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				Engine.StopCoroutines(mb, null);
				if (mb.m_OnEnableCalled)
				{
					mb.m_OnEnableCalled = false;
					Engine.Call(mb, "OnDisable");
				}
				if (c.m_Awoken)
					Engine.Call(mb, "OnDestroy");
				Engine.ForgetBehaviour(mb);
			}
			components.Remove(c);
			c.MarkDestroyed();
		}

		// ---- Components ----

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type required in req.Types)
				{
					if (required != null && !required.IsAbstract && GetComponent(required) == null)
						AddComponent(required);
				}
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			if (c is Transform t)
			{
				// A RectTransform replaces the plain Transform, keeping its place in the hierarchy.
				Transform old = transform;
				t.m_LocalPosition = old.m_LocalPosition;
				t.m_LocalRotation = old.m_LocalRotation;
				t.m_LocalScale = old.m_LocalScale;
				t.m_Awoken = true;
				Transform p = old.m_Parent;
				int index = p != null ? p.m_Children.IndexOf(old) : -1;
				if (p != null)
					p.m_Children[index] = t;
				t.m_Parent = p;
				foreach (Transform child in old.m_Children)
				{
					child.m_Parent = t;
					t.m_Children.Add(child);
				}
				old.m_Children.Clear();
				old.m_Parent = null;
				components[components.IndexOf(old)] = t;
				transform = t;
				old.MarkDestroyed();
				return t;
			}
			components.Add(c);
			if (activeInHierarchy)
			{
				c.m_Awoken = true;
				if (c is MonoBehaviour mb)
				{
					Engine.Call(mb, "Awake");
					if (mb.m_Enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && activeInHierarchy)
					{
						mb.m_OnEnableCalled = true;
						Engine.Call(mb, "OnEnable");
					}
				}
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T t)
					return t;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			foreach (Component c in components)
			{
				if (c is T t)
					result.Add(t);
			}
			return result.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			List<T> result = new List<T>();
			CollectInChildren(this, includeInactive, result, true);
			return result.Count > 0 ? result[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> result = new List<T>();
			CollectInChildren(this, includeInactive, result, false);
			return result.ToArray();
		}


		static bool CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result, bool firstOnly)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return false;
			foreach (Component c in go.components)
			{
				if (c is T t)
				{
					result.Add(t);
					if (firstOnly)
						return true;
				}
			}
			foreach (Transform child in go.transform.m_Children)
			{
				if (CollectInChildren(child.m_GameObject, includeInactive, result, firstOnly) && firstOnly)
					return true;
			}
			return false;
		}

		public T GetComponentInParent<T>(bool includeInactive = false)
		{
			for (Transform t = transform; t != null; t = t.m_Parent)
			{
				GameObject go = t.m_GameObject;
				if (!includeInactive && !go.activeInHierarchy)
					continue;
				T found = go.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		/// Calls the method (any visibility) on every component that has it.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
			{
				if (c.m_Destroyed)
					continue;
				MethodInfo m = Engine.FindMessage(c.GetType(), methodName, value);
				if (m != null)
					Engine.Invoke(m, c, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
		}

		// ---- Find ----

		public static GameObject FindWithTag(string tag)
		{
			// A tag that is not defined just gives null in this stub, unlike Unity, where
			// FindWithTag throws for an undefined tag.
			foreach (Object o in Engine.Objects())
			{
				if (o is GameObject go && !go.m_Destroyed && go.tag == tag && go.activeInHierarchy)
					return go;
			}
			return null;
		}


	}
}
