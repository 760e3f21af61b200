using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A block with plantation slots that plants grow in.
/// </summary>
public class Cropplot : Block
{
	public List<PlantationSlot> plantationSlots = new List<PlantationSlot>();

	/// <summary>
	/// Places a copy of the plant prefab in the slot, giving its pickup the object index.
	/// </summary>
	public Plant PlantSeed(Plant plantPrefab, uint plantObjectIndex, int plantationSlotIndex)
	{
		PlantationSlot slot = plantationSlots[plantationSlotIndex];
		if (slot.plant != null)
			Destroy(slot.plant.gameObject);

		Plant plant = Instantiate(plantPrefab, slot.transform.position, slot.transform.rotation);
		plant.transform.SetParent(slot.transform);
		plant.gameObject.SetActive(true);
		plant.pickupComponent.networkID.ObjectIndex = plantObjectIndex;
		PickupObjectManager.StartTrackingPickup(plant.pickupComponent.networkID);
		slot.plant = plant;
		plant.slot = slot;
		return plant;
	}

	public override RGD Serialize_Save()
	{
		return new RGD_Cropplot(RGDType.Block_Cropplot, this);
	}
}
