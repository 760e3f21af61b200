using UnityEngine;

/// <summary>
/// A nest block holding eggs; each egg is active until it is taken.
/// </summary>
public class BirdsNest : MonoBehaviour_ID
{
	public GameObject[] eggs;

	public override RGD Serialize_Save()
	{
		return new RGD_Birdsnest(RGDType.Block_BirdsNest, GetComponent<Block>(), this);
	}
}
