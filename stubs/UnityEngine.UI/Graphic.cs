// Stand-in for UnityEngine.UI's Graphic, Image and Text (Unity engine is not available here).
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform
		{
			get { return GetComponent<RectTransform>(); }
		}
	}

	public class Image : Graphic
	{
		private float m_FillAmount = 1f;

		/// <summary>
		/// Share of the image shown, kept within 0..1.
		/// </summary>
		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}
}
