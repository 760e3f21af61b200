using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A growing plant; its yield is picked up through its pickup once grown.
/// </summary>
public class Plant : MonoBehaviour
{
	public Item_Base item;
	public PickupItem pickupComponent;
	public float growTimeSec = 60f;

	[HideInInspector]
	public PlantationSlot slot;

	private float growTimer;

	public bool FullyGrown { get { return growTimer >= growTimeSec; } }

	private void Update()
	{
		if (slot != null && slot.hasWater && !FullyGrown)
			growTimer += Time.deltaTime;
	}

	public float GetGrowTimer()
	{
		return growTimer;
	}

	public void SetGrowTimer(float time)
	{
		growTimer = time;
	}

	public void SetYield(List<Cost> yield)
	{
		pickupComponent.yield = yield;
	}
}
