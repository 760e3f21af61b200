using UnityEngine;

/// <summary>
/// A block that cooks items in its slots while it has fuel.
/// </summary>
public class CookingStand : Block
{
	public Fuel fuel = new Fuel();
	public CookingSlot[] cookingSlots;

	private void Update()
	{
		if (!fuel.HasFuel)
			return;

		fuel.Burn(Time.deltaTime);
		for (int i = 0; i < cookingSlots.Length; i++)
		{
			cookingSlots[i].Cook(Time.deltaTime);
		}
	}

	public int GetIndexOfCookingSlot(CookingSlot slot)
	{
		return System.Array.IndexOf(cookingSlots, slot);
	}

	public override RGD Serialize_Save()
	{
		return new RGD_CookingStand(RGDType.Block_CookingStand, this);
	}
}
