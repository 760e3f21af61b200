using UnityEngine;

/// <summary>
/// A research table block with one slot for the item being researched.
/// </summary>
public class ResearchTable : MonoBehaviour_ID
{
	[SerializeField]
	private Slot slot;

	public Slot Slot { get { return slot; } }

	public override RGD Serialize_Save()
	{
		return new RGD_ResearchTable(RGDType.Block_ResearchTable, GetComponent<Block>(), this);
	}
}
