// Stand-in for UnityEngine's MonoBehaviour (Unity engine is not available here).
using System;
using System.Collections;

namespace UnityEngine
{
	/// Lifecycle messages (Awake, OnEnable, Start, Update, ...) are found by reflection and called by Engine.
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;

		/// Runs the routine at once up to its first yield; Engine resumes it (null: next frame, WaitForSeconds, a Coroutine: when it ends).
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
				Engine.StopCoroutine(routine);
		}

		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }

	}
}
