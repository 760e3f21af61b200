/*
 * Eases a pivot's pitch and roll toward the tilt of five sample points, and keeps those points
 * spread over the raft's bounds. When RaftBounds reports a change, the points move horizontally to
 * its edges and centre, and then the rotate pivot is recentred on it. Each frame, while active,
 * the tilt read from the points is lerped into the rotate pivot.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class Buoyancy : MonoBehaviour
{
	[Title("Centerpoint Surface offset", null, TitleAlignments.Left, true, true)]
	[MinValue(0.0)]
	public float surfaceOffset;

	[Title("Raft bounds reference", null, TitleAlignments.Left, true, true)]
	[SerializeField]
	private RaftBounds raftBounds;

	[Title("Which transform to grab Y rotation from", null, TitleAlignments.Left, true, true)]
	[SerializeField]
	private Transform rotateYTransform;

	[SerializeField]
	[Title("Reparent blocks settings", null, TitleAlignments.Left, true, true)]
	private Transform lockedPivot;

	[SerializeField]
	private Transform rotatePivot;

	[Title("BuoyancyPoints", null, TitleAlignments.Left, true, true)]
	[SerializeField]
	private Transform pointL;

	[SerializeField]
	private Transform pointR;

	[SerializeField]
	private Transform pointT;

	[SerializeField]
	private Transform pointB;

	[SerializeField]
	private Transform pointC;

	[Title("Turns on or off the rotation and waterheight", null, TitleAlignments.Left, true, true)]
	public bool active = true;

	[SerializeField]
	[Title("Lerp rotation speed", null, TitleAlignments.Left, true, true)]
	private float lerpSpeed = 3f;

	public float CenterPointY => pointC.position.y + surfaceOffset;

	public Vector3 BuoyancyRotation
	{
		get
		{
			// Forward runs bottom to top and right runs left to right, so up is their cross
			// product; for a level rectangle, Cross((0,0,1),(1,0,0)) gives (0,1,0).
			Vector3 vector = pointT.position - pointB.position;
			Vector3 vector2 = pointR.position - pointL.position;
			Vector3 vector3 = Vector3.Cross(vector, vector2);
			if (vector != Vector3.zero && vector3 != Vector3.zero)
			{
				// Only pitch and roll come from the points; yaw is replaced with the pivot's own
				// yaw, so the heading is left as it is.
				Quaternion quaternion = Quaternion.LookRotation(vector, vector3);
				Vector3 eulerAngles = quaternion.eulerAngles;
				eulerAngles.y = rotatePivot.eulerAngles.y;
				return eulerAngles;
			}
			// Coincident points leave no usable axis, so zero angles are returned.
			return Vector3.zero;
		}
	}

	private void Awake()
	{
		if (raftBounds != null)
		{
			raftBounds.OnBoundsUpdate += OnBoundsUpdate;
		}
		else
		{
			Debug.Log("There is no bounds attached to buoyancy script, buoyancy will not work correctly");
		}
	}

	private void OnDestroy()
	{
		if (raftBounds != null)
		{
			raftBounds.OnBoundsUpdate -= OnBoundsUpdate;
		}
	}

	private void Update()
	{
		if (active)
		{
			Quaternion to = Quaternion.Euler(BuoyancyRotation);
			// Lerp clamps its factor at 1; at 60 fps with lerpSpeed 3, each frame covers 5% of the
			// remaining angle.
			rotatePivot.rotation = Quaternion.Lerp(rotatePivot.rotation, to, Time.deltaTime * lerpSpeed);
		}
	}

	private void RefreshChildrenToHolderPosition()
	{
		if (rotatePivot != null && lockedPivot != null)
		{
			// Detaching first stops the locked pivot from moving with the rotate pivot;
			// reattaching afterwards keeps its world pose, because SetParent preserves world
			// position by default.
			lockedPivot.SetParent(null);
			Vector3 position = rotatePivot.position;
			position.x = raftBounds.Center.x;
			position.z = raftBounds.Center.z;
			rotatePivot.position = position;
			lockedPivot.SetParent(rotatePivot);
		}
	}

	private void SetBuoyancyPointPosition(Transform point, Vector3 newPos)
	{
		// Only x and z are copied, so each point keeps its current height.
		Vector3 position = point.position;
		position.x = newPos.x;
		position.z = newPos.z;
		point.position = position;
	}

	private void RefreshPointsToBounds()
	{
		SetBuoyancyPointPosition(pointL, raftBounds.Left);
		SetBuoyancyPointPosition(pointR, raftBounds.Right);
		SetBuoyancyPointPosition(pointT, raftBounds.Top);
		SetBuoyancyPointPosition(pointB, raftBounds.Bottom);
		SetBuoyancyPointPosition(pointC, raftBounds.Center);
	}

	private void OnBoundsUpdate()
	{
		RefreshPointsToBounds();
		RefreshChildrenToHolderPosition();
	}
}
