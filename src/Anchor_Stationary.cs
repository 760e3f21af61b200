using UnityEngine;

/// <summary>
/// A block with an anchor on a rope. A dropped anchor lies on the bottom and holds the raft.
/// </summary>
public class Anchor_Stationary : Block
{
	[SerializeField]
	private Rigidbody anchorBody;

	[SerializeField]
	private Rope rope;

	[SerializeField]
	private Transform ropeConnectionPoint;

	public bool AtBottom { get; set; }

	public bool DroppingAnchor { get; set; }

	public bool CanUse { get; set; } = true;

	/// <summary>
	/// Rope length between the block and the anchor.
	/// </summary>
	public float JointDistance { get; set; }

	public Rope Rope => rope;

	public Transform RopeConnectionPoint => ropeConnectionPoint;

	public Transform GetAnchorTransform()
	{
		return anchorBody.transform;
	}

	public Rigidbody GetAnchorBody()
	{
		return anchorBody;
	}

	public GameObject GetAnchor()
	{
		return anchorBody.gameObject;
	}

	public override RGD Serialize_Save()
	{
		return new RGD_AnchorStationary(RGDType.Block_Anchor_Stationary, this, this);
	}
}
