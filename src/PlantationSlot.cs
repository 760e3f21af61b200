using UnityEngine;

/// <summary>
/// One spot of a cropplot; holds at most one plant, which grows only while the slot has water.
/// </summary>
public class PlantationSlot : MonoBehaviour
{
	public Plant plant;
	public bool hasWater;

	public void AddWater(bool sendNetwork)
	{
		hasWater = true;
	}
}
