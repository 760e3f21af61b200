/*
 * Saves a stationary anchor block and puts a lowered anchor back in place on load. The constructor
 * records the anchor transform's world position and rotation, the joint distance and two state
 * flags. RestoreAnchor acts only when the anchor was not raised. It detaches and places the
 * kinematic anchor body, settles it on the seabed if it was still falling, then reattaches the
 * rope and registers the anchor with the raft.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// RGD To store / load a stationary anchor.
/// </summary>
[Serializable]
public class RGD_AnchorStationary : RGD_Block
{
	public SerializableVector3 AnchorPosition;
	public SerializableVector3 AnchorRotation;
	public bool anchorAtTop;
	public bool atBottom;
	public float jointDistance;

	public RGD_AnchorStationary(RGDType type, Block block, Anchor_Stationary anchor) : base(type, block)
	{
		AnchorPosition = new SerializableVector3(anchor.GetAnchorTransform().position);
		AnchorRotation = new SerializableVector3(anchor.GetAnchorTransform().eulerAngles);
		// True only when the anchor is neither resting on the bottom nor on its way down.
		anchorAtTop = !anchor.AtBottom && !anchor.DroppingAnchor;

		atBottom = anchor.AtBottom;

		jointDistance = anchor.JointDistance;
	}

	public RGD_AnchorStationary(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
		foreach(SerializationEntry entry in info)
		{
			switch(entry.Name)
			{
				case "AnchorPosition":
					AnchorPosition = (SerializableVector3) entry.Value;
					break;
				case "AnchorRotation":
					AnchorRotation = (SerializableVector3) entry.Value;
					break;
				case "AnchorAtTop":
					anchorAtTop = (bool) entry.Value;
					break;
				case "AtBottom":
					atBottom = (bool) entry.Value;
					break;
				case "JointDistance":
					jointDistance = (float) entry.Value;
					break;
			}
		}
    }

	public void RestoreAnchor(Anchor_Stationary anchor)
	{
		if(!anchorAtTop)
		{
			anchor.AtBottom = true;
			anchor.CanUse = true;
			anchor.DroppingAnchor = false;

			Rigidbody anchorBody = anchor.GetAnchorBody();
			anchorBody.isKinematic = true;
			anchorBody.transform.SetParent(null);
			anchorBody.transform.eulerAngles = AnchorRotation.Value;
			anchorBody.transform.position = AnchorPosition.Value;

			// Saved mid-drop: the body is snapped straight down to the first obstruction hit, or
			// to GameManager.OceanBottom when the ray hits nothing.
			if(!atBottom)
			{
				RaycastHit hit;
				if(Physics.Raycast(anchorBody.transform.position, Vector3.down, out hit, float.MaxValue, LayerMasks.MASK_Obstruction))
				{
					anchorBody.transform.position = hit.point;
				}
				else
				{
					anchorBody.transform.position = new Vector3(anchorBody.transform.position.x, GameManager.OceanBottom, anchorBody.transform.position.z);
				}
			}

			// Rope ends are set after the final placement, so they follow where the body settled.
			anchor.Rope.SetPosition(0, anchorBody.transform);
			anchor.Rope.SetPosition(1, anchor.RopeConnectionPoint);

			anchor.JointDistance = jointDistance;
			ComponentManager<Raft>.Value.AddAnchor(anchor.GetAnchor().transform, false);
		}
	}

	public override void GetObjectData(SerializationInfo info, StreamingContext sc)
	{
		base.GetObjectData(info, sc);

		info.AddValue("AnchorPosition", AnchorPosition);
        info.AddValue("AnchorRotation", AnchorRotation);
        info.AddValue("AnchorAtTop", anchorAtTop);
        info.AddValue("AtBottom", atBottom);
        info.AddValue("JointDistance", jointDistance);
	}

    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);

        AnchorPosition = new SerializableVector3();
        AnchorRotation = new SerializableVector3();
        // Raised by default, so a record without the AnchorAtTop entry makes RestoreAnchor do
        // nothing.
        anchorAtTop = true;
        atBottom = false;
        jointDistance = 0;
    }
}
