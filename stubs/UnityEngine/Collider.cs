// Stand-in for UnityEngine's Collider, BoxCollider, Collision and ContactPoint (Unity engine is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		private static readonly List<Collider> all = new List<Collider>();

		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

		public Collider() { all.Add(this); }

		/// <summary>Colliders not destroyed (active or not).</summary>
		internal static List<Collider> Live()
		{
			all.RemoveAll(c => c == null);
			return new List<Collider>(all);
		}

		/// <summary>The world-space box the queries test; false for a shape without one.</summary>
		internal virtual bool GetBox(out Box box)
		{
			box = default;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override bool GetBox(out Box box)
		{
			box = Box.FromLocal(transform, center, size);
			return true;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	/// <summary>What OnCollisionEnter receives; a host builds one for the collider that was hit.</summary>
	public class Collision
	{
		public Collider collider { get; }
		public Vector3 relativeVelocity { get; }
		public ContactPoint[] contacts { get; }

		public Collision(Collider other, Vector3 relativeVelocity)
		{
			collider = other;
			this.relativeVelocity = relativeVelocity;
			contacts = new ContactPoint[] { new ContactPoint { point = other.transform.position, normal = relativeVelocity.normalized } };
		}

		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public Rigidbody rigidbody => collider.attachedRigidbody;
	}
}
