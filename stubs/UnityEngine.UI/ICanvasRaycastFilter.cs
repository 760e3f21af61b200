// Stand-in for UnityEngine's ICanvasRaycastFilter (Unity engine is not available here).
namespace UnityEngine
{
	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}
}
