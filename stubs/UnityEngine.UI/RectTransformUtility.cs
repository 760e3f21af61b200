// Stand-in for UnityEngine's RectTransformUtility (Unity engine is not available here).
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		/// <summary>
		/// Finds where the screen point's ray meets the rectangle's plane. With a camera the ray runs through that
		/// pixel; without one the screen x and y are world x and y and the ray runs along forward. Returns false
		/// when the ray runs parallel to the plane.
		/// </summary>
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = Vector3.zero;

			Ray ray = cam != null ? cam.ScreenPointToRay(new Vector3(screenPoint.x, screenPoint.y, 0f)) : new Ray(new Vector3(screenPoint.x, screenPoint.y, 0f), Vector3.forward);
			Vector3 normal = rect.rotation * Vector3.back;
			float facing = Vector3.Dot(ray.direction, normal);

			if (Mathf.Abs(facing) < 1e-6f)
				return false;

			worldPoint = ray.GetPoint(Vector3.Dot(rect.position - ray.origin, normal) / facing);
			return true;
		}
	}
}
