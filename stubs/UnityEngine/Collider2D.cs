// Stand-in for UnityEngine's Collider2D and BoxCollider2D (Unity engine is not available here).
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		/// <summary>Whether the world point lies inside the shape; a shapeless collider contains nothing.</summary>
		public virtual bool OverlapPoint(Vector2 point) { return false; }
	}

	/// <summary>A rectangle of size around offset in its transform's plane (scale and rotation included).</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		public Vector2 offset { get; set; }

		public override bool OverlapPoint(Vector2 point)
		{
			Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
			return Mathf.Abs(local.x - offset.x) <= size.x / 2f && Mathf.Abs(local.y - offset.y) <= size.y / 2f;
		}
	}
}
