using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's list of plant prefabs, found by the unique index of their item.
/// </summary>
public class PlantManager : MonoBehaviour
{
	[SerializeField]
	List<Plant> plantPrefabs = new List<Plant>();

	/// <summary>
	/// Null when no plant has an item with that index.
	/// </summary>
	public Plant GetPlantByIndex(int uniqueItemIndex)
	{
		foreach (Plant plant in plantPrefabs)
		{
			if (plant.item.UniqueIndex == uniqueItemIndex)
				return plant;
		}
		return null;
	}
}
