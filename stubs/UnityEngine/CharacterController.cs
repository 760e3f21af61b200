// Stand-in for UnityEngine's CharacterController and CollisionFlags (Unity engine is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
	[System.Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	/// <summary>
	/// An upright capsule (box-shaped for queries). Move slides freely sideways and upwards; moving
	/// down it stops on the top of the first enabled non-trigger collider below its feet that is not
	/// on its own object or children (a collider top up to stepOffset above the feet is stepped onto).
	/// </summary>
	public class CharacterController : Collider
	{
		public float height { get; set; } = 2f;
		public float radius { get; set; } = 0.5f;
		public Vector3 center { get; set; }
		public float stepOffset { get; set; } = 0.3f;
		public float slopeLimit { get; set; } = 45f;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }

		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			Vector3 pos = start + new Vector3(motion.x, 0f, motion.z);
			CollisionFlags flags = CollisionFlags.None;
			bool landed = false;
			if (motion.y < 0f)
			{
				List<Collider> others = Live().FindAll(c => !IsOwn(c.transform));
				float lift = Mathf.Max(stepOffset, 0.01f);
				// Rays start lift above the feet, at the middle and half the radius out each way.
				Vector3 above = pos + center + Vector3.down * (height / 2f - lift);
				float offset = radius * 0.5f;
				Vector3[] starts = { above, above + new Vector3(offset, 0f, 0f), above - new Vector3(offset, 0f, 0f), above + new Vector3(0f, 0f, offset), above - new Vector3(0f, 0f, offset) };
				float best = float.PositiveInfinity;
				foreach (Vector3 rayStart in starts)
				{
					RaycastHit hit;
					if (Physics.Nearest(others, c => c.enabled && !c.isTrigger && c.gameObject.activeInHierarchy, rayStart, Vector3.down, 0f, lift - motion.y, out hit) && hit.distance < best)
						best = hit.distance;
				}
				if (best < float.PositiveInfinity)
				{
					pos.y += lift - best;
					landed = true;
					flags |= CollisionFlags.Below;
				}
			}
			if (!landed)
				pos.y += motion.y;
			transform.position = pos;
			isGrounded = landed;
			collisionFlags = flags;
			velocity = Time.deltaTime > 0f ? (pos - start) / Time.deltaTime : Vector3.zero;
			return flags;
		}

		private bool IsOwn(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				if (t == transform)
					return true;
			}
			return false;
		}

		internal override bool GetBox(out Box box)
		{
			box = Box.FromLocal(transform, center, new Vector3(radius * 2f, height, radius * 2f));
			return true;
		}
	}
}
