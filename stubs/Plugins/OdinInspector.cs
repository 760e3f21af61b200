// Stand-in for Sirenix.OdinInspector's inspector attributes (editor-only markers; the plug-in is not available here).
using System;

namespace Sirenix.OdinInspector
{
	/// <summary>
	/// Odin has more title alignments than Left, but this stub keeps only that one.
	/// </summary>
	public enum TitleAlignments
	{
		Left
	}

	public enum ButtonSizes
	{
		Small
	}

	public class TitleAttribute : Attribute
	{
		public string Title;
		public string Subtitle;
		public TitleAlignments TitleAlignment;
		public bool HorizontalLine;
		public bool Bold;

		public TitleAttribute(string title, string subtitle = null, TitleAlignments titleAlignment = TitleAlignments.Left, bool horizontalLine = true, bool bold = true)
		{
			Title = title;
			Subtitle = subtitle;
			TitleAlignment = titleAlignment;
			HorizontalLine = horizontalLine;
			Bold = bold;
		}
	}

	public class HideIfAttribute : Attribute
	{
		public string MemberName;
		public object Value;

		/// <summary>
		/// Odin also has a form without the value, but here it must be given.
		/// </summary>
		public HideIfAttribute(string memberName, object optionalValue)
		{
			MemberName = memberName;
			Value = optionalValue;
		}
	}

	public class ShowIfAttribute : Attribute
	{
		public string MemberName;
		public object Value;

		public ShowIfAttribute(string memberName, object optionalValue)
		{
			MemberName = memberName;
			Value = optionalValue;
		}
	}

	public class ReadOnlyAttribute : Attribute
	{
	}

	public class ButtonAttribute : Attribute
	{
		public string Name;
		public ButtonSizes ButtonSize;

		public ButtonAttribute(string name, ButtonSizes buttonSize)
		{
			Name = name;
			ButtonSize = buttonSize;
		}
	}

	public class ListDrawerSettingsAttribute : Attribute
	{
		public bool Expanded;
		public bool ShowItemCount;
		public bool ShowPaging;
	}

	public class MinValueAttribute : Attribute
	{
		public double MinValue;

		public MinValueAttribute(double minValue)
		{
			MinValue = minValue;
		}
	}

	public class LabelTextAttribute : Attribute
	{
		public string Text;

		public LabelTextAttribute(string text)
		{
			Text = text;
		}
	}

	public class SuffixLabelAttribute : Attribute
	{
		public string Label;

		public SuffixLabelAttribute(string label)
		{
			Label = label;
		}
	}

	public class OnInspectorGUIAttribute : Attribute
	{
	}
}
