// Stand-in for UnityEngine's Behaviour (Unity engine is not available here).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		internal bool m_OnEnableCalled;

		/// Changing it on an active, awoken object calls OnEnable/OnDisable.
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (!(this is MonoBehaviour) || m_GameObject == null || !m_Awoken || m_Destroyed)
					return;
				if (value && !m_OnEnableCalled && m_GameObject.activeInHierarchy)
				{
					m_OnEnableCalled = true;
					Engine.Call(this, "OnEnable");
				}
				else if (!value && m_OnEnableCalled)
				{
					m_OnEnableCalled = false;
					Engine.Call(this, "OnDisable");
				}
			}
		}

		public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
	}
}
