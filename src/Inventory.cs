using System.Collections.Generic;
using UnityEngine;

/// <summary>A row of slots; items are added, removed and counted by unique name.</summary>
public class Inventory : MonoBehaviour
{
	[SerializeField]
	protected int slotCount = 20;

	protected List<Slot> slots = new List<Slot>();

	protected virtual void Awake()
	{
		while (slots.Count < slotCount)
			slots.Add(new Slot());
	}

	public Slot GetSlot(int index)
	{
		if (index < 0 || index >= slots.Count)
			return null;

		return slots[index];
	}

	/// <summary>Adds to the slot already holding that item, else to the first empty one. Returns false when there was no room.</summary>
	public bool AddItem(string uniqueItemName, int amount)
	{
		Item_Base item = ItemManager.GetItemByName(uniqueItemName);
		if (item == null || amount <= 0)
			return false;

		Slot slot = slots.Find(s => !s.IsEmpty && s.itemInstance.UniqueIndex == item.UniqueIndex);
		if (slot != null)
		{
			ItemInstance old = slot.itemInstance;
			slot.SetItem(new ItemInstance(item, old.Amount + amount, old.Uses));
			return true;
		}

		slot = slots.Find(s => s.IsEmpty);
		if (slot == null)
			return false;

		slot.SetItem(new ItemInstance(item, amount, 0));
		return true;
	}

	/// <summary>Takes up to that many of the item, emptying slots that run out.</summary>
	public void RemoveItem(string uniqueItemName, int amount)
	{
		for (int i = 0; i < slots.Count && amount > 0; i++)
		{
			Slot slot = slots[i];
			if (slot.IsEmpty || ItemName(slot) != uniqueItemName)
				continue;

			ItemInstance old = slot.itemInstance;
			int taken = Mathf.Min(amount, old.Amount);
			amount -= taken;

			if (old.Amount - taken <= 0)
				slot.SetItem(null);
			else
				slot.SetItem(new ItemInstance(ItemManager.GetItemByIndex(old.UniqueIndex), old.Amount - taken, old.Uses));
		}
	}

	public int GetItemCount(string uniqueItemName)
	{
		int count = 0;
		for (int i = 0; i < slots.Count; i++)
		{
			if (!slots[i].IsEmpty && ItemName(slots[i]) == uniqueItemName)
				count += slots[i].itemInstance.Amount;
		}
		return count;
	}

	public RGD_Slot[] GetRGDSlots()
	{
		return ToRGD(slots);
	}

	public void SetSlotsFromRGD(RGD_Slot[] rgdSlots)
	{
		FromRGD(slots, rgdSlots);
	}

	protected static string ItemName(Slot slot)
	{
		Item_Base item = ItemManager.GetItemByIndex(slot.itemInstance.UniqueIndex);
		return item != null ? item.UniqueName : null;
	}

	protected static RGD_Slot[] ToRGD(List<Slot> slotList)
	{
		RGD_Slot[] rgdSlots = new RGD_Slot[slotList.Count];
		for (int i = 0; i < slotList.Count; i++)
			rgdSlots[i] = new RGD_Slot(slotList[i], i);
		return rgdSlots;
	}

	/// <summary>Each record goes to the slot with its index; slots without a record are emptied.</summary>
	protected static void FromRGD(List<Slot> slotList, RGD_Slot[] rgdSlots)
	{
		if (rgdSlots == null)
			return;

		for (int i = 0; i < slotList.Count; i++)
			slotList[i].SetItem(null);

		for (int i = 0; i < rgdSlots.Length; i++)
		{
			if (rgdSlots[i] != null && rgdSlots[i].slotIndex >= 0 && rgdSlots[i].slotIndex < slotList.Count)
				rgdSlots[i].RestoreSlot(slotList[rgdSlots[i].slotIndex]);
		}
	}
}
