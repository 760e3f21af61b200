// Stand-in for UnityEngine's Object (Unity engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// A destroyed object compares equal to null. GameObjects, components and ScriptableObjects are kept in the
	/// Engine's registry (FindObjectOfType, the frame loop, Engine.Reset).
	public class Object
	{
		static int nextInstanceID;

		string m_Name = "";
		int m_InstanceID;
		internal bool m_Destroyed;
		internal LinkedListNode<Object> m_Node;

		public Object()
		{
			m_InstanceID = ++nextInstanceID;
			if (this is GameObject || this is Component || this is ScriptableObject)
				Engine.Register(this);
		}

		public virtual string name { get { return m_Name; } set { m_Name = value; } }


		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && IsNull(this)); }
		public override int GetHashCode() { return m_InstanceID; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// ---- Instantiate ----

		public static Object Instantiate(Object original) { return Clone(original, null, false, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		/// worldStays: the clone keeps the original's world placement (or the given one when placed); otherwise its local values.
		static Object Clone(Object original, Transform parent, bool worldStays, bool placed, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// Any original that is neither a GameObject nor a Component is copied with
				// MemberwiseClone, so its reference-type fields such as lists, arrays and
				// dictionaries stay shared with the original; Unity's Instantiate gives the copy
				// its own serialized field values, and the Remap pass used for GameObject trees is
				// not applied here.
				Object copy = (Object)original.MemberwiseClone();
				copy.m_Node = null;
				copy.m_InstanceID = ++nextInstanceID;
				if (copy is ScriptableObject)
					Engine.Register(copy);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = CloneTree(source, map, pairs);
			foreach (KeyValuePair<Component, Component> pair in pairs)
				RemapFields(pair.Value, map);
			Transform src = source.transform, t = clone.transform;
			if (parent != null)
			{
				t.Attach(parent);
				if (placed)
					t.SetPositionAndRotation(position, rotation);
				else if (worldStays)
				{
					t.SetPositionAndRotation(src.position, src.rotation);
				}
			}
			else if (placed)
				t.SetPositionAndRotation(position, rotation);
			else
				t.SetPositionAndRotation(src.position, src.rotation);
			clone.name = source.name + "(Clone)";
			if (clone.activeInHierarchy)
				GameObject.Activate(clone);
			return original is GameObject ? clone : (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject clone = new GameObject(source);
			map[source] = clone;
			foreach (Component c in source.components)
			{
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				d.m_GameObject = clone;
				foreach (FieldInfo f in Engine.OwnFields(c.GetType()))
					f.SetValue(d, f.GetValue(c));
				if (c is Behaviour b)
					((Behaviour)d).m_Enabled = b.m_Enabled;
				if (c is Transform tc)
				{
					Transform td = (Transform)d;
					td.m_LocalPosition = tc.m_LocalPosition;
					td.m_LocalRotation = tc.m_LocalRotation;
					td.m_LocalScale = tc.m_LocalScale;
					clone.transform = td;
				}
				clone.components.Add(d);
				map[c] = d;
				pairs.Add(new KeyValuePair<Component, Component>(c, d));
			}
			foreach (Transform child in source.transform.m_Children)
			{
				GameObject childClone = CloneTree(child.gameObject, map, pairs);
				childClone.transform.Attach(clone.transform);
			}
			return clone;
		}

		static void RemapFields(object target, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Engine.OwnFields(target.GetType()))
			{
				object v = f.GetValue(target);
				object r = Remap(v, map);
				if (!ReferenceEquals(v, r) || (r != null && r.GetType().IsValueType))
					f.SetValue(target, r);
			}
		}

		/// Unity objects inside the cloned tree become their clones; arrays, lists, dictionaries and [Serializable] plain classes are copied.
		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null)
				return null;
			if (v is Object o)
			{
				object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string)
				return v;
			if (v is Array a)
			{
				object done;
				if (map.TryGetValue(a, out done))
					return done;
				Array copy = (Array)a.Clone();
				map[a] = copy;
				Type et = t.GetElementType();
				if (!et.IsPrimitive && !et.IsEnum && et != typeof(string) && copy.Rank == 1)
				{
					for (int i = 0; i < copy.Length; i++)
						copy.SetValue(Remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				object done;
				if (map.TryGetValue(v, out done))
					return done;
				IList copy = (IList)Activator.CreateInstance(t, v);
				map[v] = copy;
				for (int i = 0; i < copy.Count; i++)
					copy[i] = Remap(copy[i], map);
				return copy;
			}
			if (v is IDictionary dictionary && t.IsGenericType)
			{
				object done;
				if (map.TryGetValue(v, out done))
					return done;
				IDictionary copy = (IDictionary)Activator.CreateInstance(t);
				map[v] = copy;
				foreach (DictionaryEntry entry in dictionary)
					copy[Remap(entry.Key, map)] = Remap(entry.Value, map);
				return copy;
			}
			if (IsPlainSerializable(t))
			{
				if (t.IsValueType)
				{
					object boxed = v;
					RemapFields(boxed, map);
					return boxed;
				}
				object done;
				if (map.TryGetValue(v, out done))
					return done;
				object copy = MemberwiseCloneMethod.Invoke(v, null);
				map[v] = copy;
				RemapFields(copy, map);
				return copy;
			}
			return v;
		}

		static readonly MethodInfo MemberwiseCloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static bool IsPlainSerializable(Type t)
		{
			if (!t.IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(t) || t.IsPointer)
				return false;
			string ns = t.Namespace ?? "";
			return !(ns == "System" || ns.StartsWith("System.") || ns.StartsWith("Microsoft"));
		}

		// ---- Destroy ----

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
				return;
			Engine.ScheduleDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj))
				return;
			if (obj is GameObject go)
				GameObject.DestroyTree(go);
			else if (obj is Component c)
			{
				// A Transform is silently left in place; Unity also refuses to destroy a Transform
				// component, but it logs an error when asked to.
				if (!(c is Transform))
					c.gameObject.RemoveComponent(c);
			}
			else
				obj.MarkDestroyed();
		}

		internal void MarkDestroyed()
		{
			m_Destroyed = true;
			Engine.Unregister(this);
		}

		/// <summary>
		/// Empty here: Unity moves the target's root object into a scene that survives scene loads,
		/// while in this stub the call has no effect.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		// ---- Find ----

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.Objects())
			{
				if (type.IsInstanceOfType(o) && Findable(o))
					return o;
			}
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (Object o in Engine.Objects())
			{
				if (o is T t && Findable(o))
					found.Add(t);
			}
			return found.ToArray();
		}

		static bool Findable(Object o)
		{
			if (o.m_Destroyed)
				return false;
			if (o is Component c)
				return c.m_GameObject != null && c.m_GameObject.activeInHierarchy;
			if (o is GameObject g)
				return g.activeInHierarchy;
			return true;
		}
	}
}
