using UnityEngine;

/// <summary>
/// A list of items that random drops are picked from, each equally likely.
/// </summary>
[CreateAssetMenu(fileName = "RandomDropperAsset", menuName = "Dravelin/RandomDropperAsset", order = 1)]
public class RandomDropperAsset : ScriptableObject
{
	[SerializeField]
	private Item_Base[] items = new Item_Base[0];

	public Item_Base GetRandomItem()
	{
		return items[Random.Range(0, items.Length)];
	}

	public Item_Base[] GetRandomItems(int amount)
	{
		Item_Base[] randomItems = new Item_Base[amount];
		for (int i = 0; i < amount; i++)
		{
			randomItems[i] = GetRandomItem();
		}
		return randomItems;
	}
}
