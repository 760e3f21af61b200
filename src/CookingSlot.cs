using UnityEngine;

/// <summary>
/// One slot of a cooking stand. An item may take several slots (activeCookingSlots); it is done
/// when its timer reaches cookTime.
/// </summary>
public class CookingSlot : MonoBehaviour
{
	public float cookTime = 20f;

	public CookingSlot[] activeCookingSlots;

	public Item_Base CurrentItem { get; private set; }
	public float CookTimer { get; private set; }
	public bool IsComplete { get { return CurrentItem != null && CookTimer >= cookTime; } }

	public void StartCooking(Item_Base item, CookingSlot[] busySlots)
	{
		CurrentItem = item;
		activeCookingSlots = busySlots;
		CookTimer = 0f;
	}

	public void ForceSetTimer(float time)
	{
		CookTimer = time;
	}

	public void Cook(float deltaTime)
	{
		if (CurrentItem != null && !IsComplete)
			CookTimer += deltaTime;
	}
}
