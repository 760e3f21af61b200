// Stand-in for UnityEngine's TextMesh (Unity engine is not available here).
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}
}
