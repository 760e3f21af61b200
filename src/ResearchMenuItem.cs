using UnityEngine;

/// <summary>
/// One recipe in the research menu; learned once its item has been researched and learned.
/// </summary>
public class ResearchMenuItem : MonoBehaviour
{
	[SerializeField]
	private Item_Base item;

	public bool Learned { get; private set; }

	public Item_Base GetItem()
	{
		return item;
	}

	public void LearnInstantly()
	{
		Learned = true;
	}
}
