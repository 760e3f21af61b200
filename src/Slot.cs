/// <summary>One place in an inventory holding an item instance, or nothing.</summary>
[System.Serializable]
public class Slot
{
	public ItemInstance itemInstance;

	public bool IsEmpty { get { return itemInstance == null; } }

	public void SetItem(ItemInstance itemInstance)
	{
		this.itemInstance = itemInstance;
	}
}
