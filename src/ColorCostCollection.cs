using UnityEngine;

/// <summary>
/// The dye counters beside the cursor that show what the selected colour costs.
/// </summary>
public class ColorCostCollection : MonoBehaviour
{
	/// <summary>
	/// One counter per dye, in ColorPicker.DyeItemNames order.
	/// </summary>
	public ColorCounter[] colorCounters;

	public void ShowCost(int[] paintCost)
	{
		for (int i = 0; i < colorCounters.Length; i++)
			colorCounters[i].Select(paintCost[i], ColorPicker.GetDyeCount(i));
	}
}
