using UnityEngine;

/// <summary>
/// A stand holding a throwable anchor. A thrown anchor lies in the world, tied to the stand by a
/// rope, and holds the raft once fully anchored.
/// </summary>
public class Anchor_Throwable_Stand : Block
{
	[SerializeField]
	private GameObject pickupModel;

	[SerializeField]
	private Rope rope;

	[SerializeField]
	private Transform ropeConnectionTransform;

	public bool HasThrownAnchor { get; set; }

	public bool FullyAnchored { get; set; }

	/// <summary>
	/// The anchor model that is thrown and lies in the world while out.
	/// </summary>
	public GameObject PickupModel => pickupModel;

	public Rope Rope => rope;

	public Transform RopeConnectionTransform => ropeConnectionTransform;

	public Transform GetThrownAnchor()
	{
		return pickupModel.transform;
	}

	public override RGD Serialize_Save()
	{
		return new RGD_AnchorThrowable(RGDType.Block_Anchor_Throwable, this, this);
	}
}
