/// <summary>A small storage block holding an inventory.</summary>
public class Storage_Small : Block
{
	public Inventory inventory;

	public bool isOpen;

	public Inventory GetInventoryReference()
	{
		return inventory;
	}

	public override RGD Serialize_Save()
	{
		return new RGD_Storage(RGDType.Block_Storage, this, ObjectIndex, inventory, isOpen);
	}
}
