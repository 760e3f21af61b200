using System;

/// <summary>
/// An amount of one item, used for prices and yields.
/// </summary>
[Serializable]
public class Cost
{
	public Item_Base item;

	public int amount;
}
