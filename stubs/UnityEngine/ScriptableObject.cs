// Stand-in for UnityEngine's ScriptableObject (Unity engine is not available here).
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		/// Awake then OnEnable run at once, as for a new asset instance.
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.Call(so, "Awake");
			Engine.Call(so, "OnEnable");
			return so;
		}
	}
}
