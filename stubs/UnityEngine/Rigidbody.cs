// Stand-in for UnityEngine's Rigidbody (Unity engine is not available here): integrated by Physics.Step, no collisions.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		private static readonly List<Rigidbody> all = new List<Rigidbody>();

		private Vector3 acceleration;
		private bool hasMovePosition;
		private Vector3 movePosition;
		private bool hasMoveRotation;
		private Quaternion moveRotation;

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public RigidbodyConstraints constraints { get; set; }

		public Rigidbody() { all.Add(this); }

		internal static List<Rigidbody> Live()
		{
			all.RemoveAll(b => b == null);
			return new List<Rigidbody>(all);
		}

		/// <summary>
		/// Here the transform moves at once. In Unity, setting Rigidbody.position updates the
		/// transform only after the next physics step.
		/// </summary>
		public Vector3 position
		{
			get => transform.position;
			set => transform.position = value;
		}

		public Quaternion rotation
		{
			get => transform.rotation;
			set => transform.rotation = value;
		}

		public bool freezeRotation
		{
			get => (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation;
			set => constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation;
		}

		/// <summary>Impulse and VelocityChange change the velocity at once; Force and Acceleration act over the next physics step.</summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: acceleration += force / mass; break;
				case ForceMode.Acceleration: acceleration += force; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}

		/// <summary>Moves the body to this position at the next physics step.</summary>
		public void MovePosition(Vector3 position)
		{
			hasMovePosition = true;
			movePosition = position;
		}

		public void MoveRotation(Quaternion rot)
		{
			hasMoveRotation = true;
			moveRotation = rot;
		}

		internal void Step(float dt)
		{
			if (!gameObject.activeInHierarchy)
				return;
			if (hasMovePosition)
				transform.position = movePosition;
			if (hasMoveRotation)
				transform.rotation = moveRotation;
			hasMovePosition = hasMoveRotation = false;
			if (!isKinematic)
			{
				Vector3 v = velocity + acceleration * dt;
				if (useGravity)
					v += Physics.gravity * dt;
				v *= Mathf.Clamp01(1f - drag * dt);
				if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
				if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
				if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
				velocity = v;
				transform.position += v * dt;

				// Angular velocity here is never damped or capped. Unity applies angularDrag and
				// limits the speed to maxAngularVelocity.
				Vector3 w = angularVelocity;
				if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
				if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
				if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
				angularVelocity = w;
				if (w != Vector3.zero)
					transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * transform.rotation;
			}
			acceleration = Vector3.zero;
		}
	}
}
