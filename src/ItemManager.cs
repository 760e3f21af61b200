using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds every item definition of the game and finds them by index or name.
/// </summary>
public class ItemManager : MonoBehaviour
{
	[SerializeField]
	private List<Item_Base> items = new List<Item_Base>();

	private static List<Item_Base> allItems = new List<Item_Base>();

	private void Awake()
	{
		allItems = items;
	}

	public static List<Item_Base> GetAllItems()
	{
		return allItems;
	}

	/// <summary>
	/// Returns null when no item has that index.
	/// </summary>
	public static Item_Base GetItemByIndex(int uniqueIndex)
	{
		return allItems.Find(item => item.UniqueIndex == uniqueIndex);
	}

	public static Item_Base GetItemByName(string uniqueName)
	{
		return allItems.Find(item => item.UniqueName == uniqueName);
	}
}
