// Stand-in for UnityEngine's RectTransform (Unity engine is not available here): a Transform that replaces the plain one.
namespace UnityEngine
{
	public class RectTransform : Transform { }
}
