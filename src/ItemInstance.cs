using System;

/// <summary>
/// An amount of one item with the uses left on it, as held in a slot or lying as a pickup.
/// </summary>
[Serializable]
public class ItemInstance
{
	public Item_Base baseItem;

	public int Amount { get; set; }

	public int Uses { get; set; }

	public ItemInstance(Item_Base baseItem, int amount, int uses)
	{
		this.baseItem = baseItem;
		Amount = amount;
		Uses = uses;
	}

	public int UniqueIndex => baseItem.UniqueIndex;

	public string UniqueName => baseItem.UniqueName;
}
