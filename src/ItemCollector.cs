using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A block that catches floating items, keeping them attached until picked up.
/// </summary>
public class ItemCollector : MonoBehaviour_ID
{
	public List<PickupItem_Networked> collectedItems = new List<PickupItem_Networked>();

	public void CollectItem(PickupItem_Networked item, bool sendNetwork)
	{
		if (collectedItems.Contains(item))
			return;

		collectedItems.Add(item);
		item.transform.SetParent(transform);
	}

	public override RGD Serialize_Save()
	{
		return new RGD_ItemCollector(RGDType.Block_ItemCollector, GetComponent<Block>(), this);
	}
}
