// Stand-in for UnityEngine.UI's Slider (Unity engine is not available here).
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		public float minValue = 0f;
		public float maxValue = 1f;
		public bool wholeNumbers;
		public SliderEvent onValueChanged = new SliderEvent();

		private float m_Value;

		/// <summary>
		/// Kept within minValue..maxValue (rounded with wholeNumbers); a change fires onValueChanged.
		/// </summary>
		public float value
		{
			get { return m_Value; }
			set
			{
				float newValue = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers)
					newValue = Mathf.Round(newValue);

				if (newValue == m_Value)
					return;

				m_Value = newValue;
				onValueChanged.Invoke(m_Value);
			}
		}
	}
}
