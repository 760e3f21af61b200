using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Something in the world a player can pick up or harvest: the item it gives and what it yields.
/// </summary>
public class PickupItem : MonoBehaviour
{
	public ItemInstance itemInstance;

	public List<Cost> yield = new List<Cost>();

	[HideInInspector]
	public PickupItem_Networked networkID;

	private void Awake()
	{
		networkID = GetComponent<PickupItem_Networked>();
	}
}
