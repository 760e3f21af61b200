using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The research menu: items researched so far and the recipes that can be learned.
/// </summary>
public class Inventory_ResearchTable : MonoBehaviour
{
	public static bool hasBeenSaved;

	[SerializeField]
	private List<ResearchMenuItem> menuItems = new List<ResearchMenuItem>();
	private List<Item_Base> researchedItems = new List<Item_Base>();

	private void Awake()
	{
		ComponentManager<Inventory_ResearchTable>.Value = this;
	}

	public List<ResearchMenuItem> GetMenuItems()
	{
		return menuItems;
	}

	public List<Item_Base> GetResearchedItems()
	{
		return researchedItems;
	}

	public void Research(Item_Base item, bool sendNetwork)
	{
		if (!researchedItems.Contains(item))
			researchedItems.Add(item);
	}

	public void LearnAllRecipesInstantly()
	{
		for (int i = 0; i < menuItems.Count; i++)
		{
			menuItems[i].LearnInstantly();
		}
		SortMenuItems();
	}

	/// <summary>
	/// Learned recipes come first; the order among the rest is kept.
	/// </summary>
	public void SortMenuItems()
	{
		List<ResearchMenuItem> learned = menuItems.FindAll(m => m.Learned);
		List<ResearchMenuItem> notLearned = menuItems.FindAll(m => !m.Learned);
		menuItems = learned;
		menuItems.AddRange(notLearned);
	}
}
