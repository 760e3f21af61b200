using UnityEngine;

/// <summary>
/// A door block; isOpen is its state.
/// </summary>
public class Door : MonoBehaviour_ID
{
	public bool isOpen;

	public void Open()
	{
		isOpen = true;
	}

	public override RGD Serialize_Save()
	{
		return new RGD_Door(RGDType.Block_Door, GetComponent<Block>(), isOpen);
	}
}
