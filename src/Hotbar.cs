using UnityEngine;

/// <summary>
/// The first slots of the player's inventory. The number keys and the scroll wheel pick one, and
/// the item in it is handed to the <see cref="PlayerItemManager"/>.
/// </summary>
public class Hotbar : MonoBehaviour
{
	public int slotCount = 10;

	private int selectedSlotIndex = 0;

	private PlayerInventory inventory;
	private Network_Player playerNetwork;

	void Awake()
	{
		inventory = GetComponent<PlayerInventory>();
		playerNetwork = GetComponentInParent<Network_Player>();
	}

	void Start()
	{
		if (playerNetwork.IsLocalPlayer)
			SelectHotslot(GetSelectedSlot());
	}

	void Update()
	{
		if (!playerNetwork.IsLocalPlayer || CanvasHelper.ActiveMenu != MenuType.None || PlayerItemManager.IsBusy)
			return;

		int index = selectedSlotIndex;
		for (int i = 0; i < slotCount && i < 10; i++)
		{
			if (Input.GetKeyDown(i == 9 ? KeyCode.Alpha0 : KeyCode.Alpha1 + i))
				index = i;
		}

		float scroll = Input.mouseScrollDelta.y;
		if (scroll < 0)
			index = (selectedSlotIndex + 1) % slotCount;
		else if (scroll > 0)
			index = (selectedSlotIndex - 1 + slotCount) % slotCount;

		// The hand follows the selected slot, also when an item is put into it or taken out.
		SetSelectedSlotIndex(index);
		SelectHotslot(GetSelectedSlot());
	}

	public int GetSelectedSlotIndex()
	{
		return selectedSlotIndex;
	}

	public void SetSelectedSlotIndex(int index)
	{
		selectedSlotIndex = index;
	}

	public Slot GetSelectedSlot()
	{
		return inventory.GetSlot(selectedSlotIndex);
	}

	/// <summary>Selects the slot and has the item manager hold its item (nothing for an empty slot).</summary>
	public void SelectHotslot(Slot slot)
	{
		Item_Base item = (slot == null || slot.IsEmpty) ? null : ItemManager.GetItemByIndex(slot.itemInstance.UniqueIndex);
		playerNetwork.PlayerItemManager.SelectUsable(item);
	}
}
