// Stand-in for UnityEngine.UI's Dropdown (Unity engine is not available here).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public string text;

			public OptionData()
			{
			}

			public OptionData(string text)
			{
				this.text = text;
			}
		}

		public class DropdownEvent : UnityEvent<int>
		{
		}

		public Text captionText;
		public List<OptionData> options = new List<OptionData>();
		public DropdownEvent onValueChanged = new DropdownEvent();

		private int m_Value;

		/// <summary>
		/// Kept within the options (0 while there are none); a change shows the option and fires onValueChanged.
		/// </summary>
		public int value
		{
			get { return m_Value; }
			set
			{
				int newValue = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);
				if (newValue == m_Value)
					return;

				m_Value = newValue;
				RefreshShownValue();
				onValueChanged.Invoke(m_Value);
			}
		}

		public void AddOptions(List<OptionData> options)
		{
			this.options.AddRange(options);
			RefreshShownValue();
		}

		public void AddOptions(List<string> options)
		{
			foreach (string option in options)
				this.options.Add(new OptionData(option));
			RefreshShownValue();
		}

		public void ClearOptions()
		{
			options.Clear();
			m_Value = 0;
			RefreshShownValue();
		}

		/// <summary>
		/// Shows the selected option's text in the caption.
		/// </summary>
		public void RefreshShownValue()
		{
			if (captionText != null)
				captionText.text = m_Value < options.Count ? options[m_Value].text : string.Empty;
		}
	}
}
