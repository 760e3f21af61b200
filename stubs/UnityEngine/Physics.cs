// Stand-in for UnityEngine's Physics, Ray, RaycastHit and physics enums (Unity engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum QueryTriggerInteraction
	{
		UseGlobal,
		Ignore,
		Collide
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezePosition = 14,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public struct Ray
	{
		public Vector3 origin;
		private Vector3 dir;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			dir = direction.normalized;
		}

		public Vector3 direction { get => dir; set => dir = value.normalized; }

		public Vector3 GetPoint(float distance) { return origin + dir * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Transform transform => collider != null ? collider.transform : null;
		public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
	}

	/// <summary>
	/// Queries test enabled colliders of active objects whose layer is in the mask, as oriented boxes
	/// (a character controller by its enclosing box). Triggers count only with
	/// QueryTriggerInteraction.Collide. Bodies move in Step; nothing collides with anything.
	/// </summary>
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(origin, direction, 0f, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(origin, direction, radius, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		/// <summary>Whether the oriented box overlaps any collider.</summary>
		public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			Box query = new Box(center, orientation * Vector3.right * halfExtents.x, orientation * Vector3.up * halfExtents.y, orientation * Vector3.forward * halfExtents.z);
			foreach (Collider collider in Collider.Live())
			{
				Box box;
				if (Counts(collider, layerMask, queryTriggerInteraction) && collider.GetBox(out box) && Box.Overlap(query, box))
					return true;
			}
			return false;
		}

		/// <summary>Integrates every non-kinematic Rigidbody of an active object by dt; called by Engine after each FixedUpdate round.</summary>
		public static void Step(float dt)
		{
			foreach (Rigidbody body in Rigidbody.Live())
				body.Step(dt);
		}

		private static bool Counts(Collider collider, int layerMask, QueryTriggerInteraction query)
		{
			return collider.enabled && collider.gameObject.activeInHierarchy && (layerMask & (1 << collider.gameObject.layer)) != 0 && (!collider.isTrigger || query == QueryTriggerInteraction.Collide);
		}

		private static bool Cast(Vector3 origin, Vector3 direction, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction query)
		{
			return Nearest(Collider.Live(), c => Counts(c, layerMask, query), origin, direction.normalized, radius, maxDistance, out hitInfo);
		}

		/// <summary>Nearest hit of a ray (radius 0) or swept sphere among the colliders that count; colliders the cast starts inside are skipped.</summary>
		internal static bool Nearest(IEnumerable<Collider> colliders, Func<Collider, bool> counts, Vector3 origin, Vector3 dir, float radius, float maxDistance, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider collider in colliders)
			{
				Box box;
				if (!counts(collider) || !collider.GetBox(out box))
					continue;
				float distance;
				Vector3 normal;
				if (box.Cast(origin, dir, radius, out distance, out normal) && distance <= maxDistance && (!found || distance < hitInfo.distance))
				{
					found = true;
					hitInfo.distance = distance;
					hitInfo.normal = normal;
					hitInfo.point = origin + dir * distance - normal * radius;
					hitInfo.collider = collider;
				}
			}
			return found;
		}

		public static void ResetState() { gravity = new Vector3(0f, -9.81f, 0f); }
	}

	/// <summary>An oriented box in world space: center and three half-axis vectors (scale included).</summary>
	internal struct Box
	{
		public Vector3 center;
		public Vector3[] halfAxes;

		public Box(Vector3 center, Vector3 x, Vector3 y, Vector3 z)
		{
			this.center = center;
			halfAxes = new Vector3[] { x, y, z };
		}

		/// <summary>Box from a local-space center and size in a transform (position, rotation, scale of the hierarchy).</summary>
		public static Box FromLocal(Transform t, Vector3 localCenter, Vector3 size)
		{
			Vector3 c = t.TransformPoint(localCenter);
			return new Box(c,
				t.TransformPoint(localCenter + new Vector3(size.x / 2f, 0f, 0f)) - c,
				t.TransformPoint(localCenter + new Vector3(0f, size.y / 2f, 0f)) - c,
				t.TransformPoint(localCenter + new Vector3(0f, 0f, size.z / 2f)) - c);
		}

		/// <summary>Slab test of a ray against the box grown by radius; false when the ray starts inside or misses.</summary>
		public bool Cast(Vector3 origin, Vector3 dir, float radius, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			float tMin = float.NegativeInfinity;
			float tMax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float extent = halfAxes[i].magnitude;
				if (extent <= 0f && radius <= 0f)
					return false;
				Vector3 axis = extent > 0f ? halfAxes[i] / extent : Vector3.zero;
				if (axis == Vector3.zero)
					return false;
				extent += radius;
				float d = Vector3.Dot(axis, dir);
				float o = Vector3.Dot(axis, origin - center);
				if (Mathf.Abs(d) < 1e-8f)
				{
					if (Mathf.Abs(o) > extent)
						return false;
					continue;
				}
				float t1 = (-extent - o) / d;
				float t2 = (extent - o) / d;
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if (t1 > tMin)
				{
					tMin = t1;
					normal = d > 0f ? -axis : axis;
				}
				if (t2 < tMax)
					tMax = t2;
			}
			if (tMin > tMax || tMin < 0f)
				return false;
			distance = tMin;
			return true;
		}

		/// <summary>Separating axis test of two oriented boxes.</summary>
		public static bool Overlap(Box a, Box b)
		{
			List<Vector3> axes = new List<Vector3>();
			for (int i = 0; i < 3; i++)
			{
				axes.Add(a.halfAxes[i]);
				axes.Add(b.halfAxes[i]);
				for (int j = 0; j < 3; j++)
					axes.Add(Vector3.Cross(a.halfAxes[i], b.halfAxes[j]));
			}
			Vector3 between = b.center - a.center;
			foreach (Vector3 axis in axes)
			{
				if (axis.sqrMagnitude < 1e-12f)
					continue;
				Vector3 n = axis.normalized;
				float ra = 0f;
				float rb = 0f;
				for (int i = 0; i < 3; i++)
				{
					ra += Mathf.Abs(Vector3.Dot(a.halfAxes[i], n));
					rb += Mathf.Abs(Vector3.Dot(b.halfAxes[i], n));
				}
				if (Mathf.Abs(Vector3.Dot(between, n)) > ra + rb)
					return false;
			}
			return true;
		}
	}
}
