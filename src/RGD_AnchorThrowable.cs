/*
 * Saves a throwable anchor stand and, on load, puts a thrown anchor back where it was. The
 * anchor's transform is read only when it was thrown or is fully anchored, so for an unthrown
 * anchor both vectors stay null. RestoreAnchorThrowable acts only for a thrown anchor. It frees
 * and places the pickup model, drops it to the ground if it had not settled, then marks the stand
 * anchored, ties the rope and registers the anchor with the raft.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// RGD For storing empty or equipped Throwable Anchor stands.
/// </summary>
[Serializable]
public class RGD_AnchorThrowable : RGD_Block
{
	public SerializableVector3 AnchorPosition;
	public SerializableVector3 AnchorRotation;
	public bool hasBeenThrown;
	public bool fullyAnchored;

	public RGD_AnchorThrowable(RGDType type, Block block, Anchor_Throwable_Stand anchorStand) : base(type, block)
	{
		hasBeenThrown = anchorStand.HasThrownAnchor;
		fullyAnchored = anchorStand.FullyAnchored;

		if(hasBeenThrown || fullyAnchored)
		{
			var transform = anchorStand.GetThrownAnchor();
			this.AnchorPosition = new SerializableVector3(transform.transform.position);
			this.AnchorRotation = new SerializableVector3(transform.transform.eulerAngles);
		}
	}

	public RGD_AnchorThrowable(SerializationInfo info, StreamingContext sc) : base(info, sc)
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
				case "HasBeenThrown":
					hasBeenThrown = (bool) entry.Value;
					break;
				case "FullyAnchored":
					fullyAnchored = (bool) entry.Value;
					break;
			}
		}
	}

	public void RestoreAnchorThrowable(Anchor_Throwable_Stand anchorStand)
	{
		if(hasBeenThrown)
		{
			var rb = anchorStand.PickupModel;
			rb.SetActive(true);
			rb.transform.SetParent(null);
			rb.transform.eulerAngles = AnchorRotation.Value;
			rb.transform.position = AnchorPosition.Value;

			// A throw still in flight at save time is finished by snapping down to the first
			// obstruction, or to OceanBottom if the ray hits nothing.
			if(!fullyAnchored)
			{
				RaycastHit hit;
				if(Physics.Raycast(rb.transform.position, Vector3.down, out hit, float.MaxValue, LayerMasks.MASK_Obstruction))
				{
					rb.transform.position = hit.point;
				}
				else
				{
					rb.transform.position = new Vector3(rb.transform.position.x, GameManager.OceanBottom, rb.transform.position.z);
				}
			}

			// Both flags are set true whatever fullyAnchored held, because the anchor has now been
			// placed.
			anchorStand.FullyAnchored = true;
			anchorStand.HasThrownAnchor = true;
			anchorStand.Rope.SetPosition(0, anchorStand.RopeConnectionTransform);
			anchorStand.Rope.SetPosition(1, rb.transform);
			ComponentManager<Raft>.Value.AddAnchor(rb.transform, false);
		}
	}

	public override void GetObjectData(SerializationInfo info, StreamingContext sc)
	{
		base.GetObjectData(info, sc);

		info.AddValue("AnchorPosition", AnchorPosition);
		info.AddValue("AnchorRotation", AnchorRotation);
		info.AddValue("HasBeenThrown", hasBeenThrown);
		info.AddValue("FullyAnchored", fullyAnchored);
	}

	[OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);

		AnchorPosition = new SerializableVector3();
		AnchorRotation = new SerializableVector3();
		hasBeenThrown = false;
		fullyAnchored = false;
    }
}
