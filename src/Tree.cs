using UnityEngine;

/// <summary>A tree to chop: each harvest gives its yield to the player and takes a hit; it falls when none are left.</summary>
public class Tree : MonoBehaviour
{
	public Cost yield = new Cost();

	[SerializeField]
	private int hitsLeft = 3;

	/// <summary>Takes a hit; the yield goes to the inventory when one is given (the chopping local player).</summary>
	public bool Harvest(PlayerInventory inventory)
	{
		if (hitsLeft <= 0)
			return false;

		hitsLeft--;
		if (inventory != null && yield.item != null)
			inventory.AddItem(yield.item.UniqueName, yield.amount);

		if (hitsLeft <= 0)
			Destroy(gameObject);
		return true;
	}
}
