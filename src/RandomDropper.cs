using UnityEngine;
using Sirenix.OdinInspector;

/// <summary>
/// Spawns a random object from an existing random object list.
/// </summary>
public class RandomDropper : MonoBehaviour
{
    /// <summary>
    /// Holds a random list of items that can be spawned.
    /// </summary>
    [SerializeField] private RandomDropperAsset randomDropperAsset = null;

    /// <summary>
    /// Interval of the amount of items spawned
    /// </summary>
    [SerializeField]
    [TitleAttribute("Amount of items on pickup")]
    private Interval_Int amountOfItems;

    private void OnValidate()
    {
        // These clamps guarantee at least one item per drop and keep the max from falling below
        // the min.
        if (amountOfItems.minValue < 1)
            amountOfItems.minValue = 1;

        if (amountOfItems.maxValue < amountOfItems.minValue)
            amountOfItems.maxValue = amountOfItems.minValue;
    }

    /// <summary>
    /// Gets random items, the amount is based on the interval.
    /// </summary>
    public Item_Base[] GetRandomItems()
    {
        return randomDropperAsset.GetRandomItems(amountOfItems.GetRandomValue());
    }

    /// <summary>
    /// Gets a single random item.
    /// </summary>
    public Item_Base GetRandomItem()
    {
        return randomDropperAsset.GetRandomItem();
    }
}
