// Stand-in for UnityEngine.UI's Toggle (Unity engine is not available here).
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();

		private bool m_IsOn;

		/// <summary>
		/// A change fires onValueChanged.
		/// </summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (value == m_IsOn)
					return;

				m_IsOn = value;
				onValueChanged.Invoke(m_IsOn);
			}
		}
	}
}
