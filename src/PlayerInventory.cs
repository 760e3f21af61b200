using System.Collections.Generic;
using UnityEngine;

/// <summary>The player's inventory: the first slots make the hotbar, plus the equipment slots.</summary>
public class PlayerInventory : Inventory
{
	[HideInInspector]
	public Hotbar hotbar;

	[SerializeField]
	private int equipSlotCount = 3;

	private List<Slot> equipSlots = new List<Slot>();

	private Network_Player playerNetwork;

	protected override void Awake()
	{
		base.Awake();

		while (equipSlots.Count < equipSlotCount)
			equipSlots.Add(new Slot());

		hotbar = GetComponent<Hotbar>();
		playerNetwork = GetComponentInParent<Network_Player>();
		playerNetwork.Inventory = this;
	}

	void Start()
	{
		if (playerNetwork.IsLocalPlayer)
			ComponentManager<PlayerInventory>.Value = this;
	}

	/// <summary>Wears down the item in the selected hotbar slot; it breaks when no uses are left. Items with 0 uses have no durability.</summary>
	public void RemoveDurabillityFromHotSlot(int amount)
	{
		Slot slot = hotbar.GetSelectedSlot();
		if (slot == null || slot.IsEmpty || slot.itemInstance.Uses <= 0)
			return;

		ItemInstance old = slot.itemInstance;
		if (old.Uses - amount <= 0)
		{
			slot.SetItem(null);
			hotbar.SelectHotslot(slot);
		}
		else
			slot.SetItem(new ItemInstance(ItemManager.GetItemByIndex(old.UniqueIndex), old.Amount, old.Uses - amount));
	}

	public RGD_Slot[] GetRGDSlotsEquip()
	{
		return ToRGD(equipSlots);
	}

	public void SetEquipSlotsFromRGD(RGD_Slot[] rgdSlots)
	{
		FromRGD(equipSlots, rgdSlots);
	}
}
