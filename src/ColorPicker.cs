using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The paint menu: colour collections and their buttons; hovering a button selects its colour
/// and the bars show what it costs against the dyes in the player's inventory.
/// </summary>
public class ColorPicker : MonoBehaviour
{
	/// <summary>
	/// Dye items in the order of ColorValue.PaintCost, the cost counters and the bars.
	/// </summary>
	public static readonly string[] DyeItemNames = { "Color_Red", "Color_Yellow", "Color_Blue", "Color_White", "Color_Black" };

	public List<ColorCollection> colorCollections = new List<ColorCollection>();

	public ColorCostCollection cursorCostCollection;

	/// <summary>
	/// One bar per dye, in DyeItemNames order.
	/// </summary>
	[SerializeField]
	ColorBar[] colorBars;

	public float disabledAlpha = 0.5f;
	public Color normalTextColor = Color.white;
	public Color disabledTextColor = Color.red;

	public ColorValue SelectedColorValue { get; private set; }

	void Awake()
	{
		ComponentManager<ColorPicker>.Value = this;

		foreach (ColorButton button in GetComponentsInChildren<ColorButton>(true))
			button.AttachColorPicker(this);

		if (colorCollections.Count > 0 && colorCollections[0].colorValues.Count > 0)
			SelectedColorValue = colorCollections[0].colorValues[0];
	}

	public void OnButtonHover(ColorButton button)
	{
		SelectedColorValue = button.colorValues;

		int[] paintCost = SelectedColorValue.PaintCost;
		for (int i = 0; i < colorBars.Length; i++)
		{
			int amountOfColor = GetDyeCount(i);
			// The bar fills to the share of the owned dye the colour uses.
			float value = amountOfColor > 0 ? Mathf.Clamp01((float)paintCost[i] / amountOfColor) : (paintCost[i] > 0 ? 1f : 0f);
			colorBars[i].Set(value, amountOfColor, paintCost[i]);
		}
	}

	public bool HasEnoughMaterialsToPaint(ColorValue color)
	{
		if (GameManager.GameMode == GameMode.Creative)
			return true;

		int[] paintCost = color.PaintCost;
		for (int i = 0; i < paintCost.Length; i++)
		{
			if (GetDyeCount(i) < paintCost[i])
				return false;
		}
		return true;
	}

	/// <summary>
	/// How many of a dye the local player holds.
	/// </summary>
	public static int GetDyeCount(int dyeIndex)
	{
		return ComponentManager<PlayerInventory>.Value.GetItemCount(DyeItemNames[dyeIndex]);
	}

	/// <summary>
	/// Finds a colour of the picker's collections by its unique index; null when none has it.
	/// </summary>
	public static ColorValue GetColorFromUniqueIndex(uint uniqueColorIndex)
	{
		ColorPicker picker = ComponentManager<ColorPicker>.Value;
		if (picker == null)
			return null;

		foreach (ColorCollection collection in picker.colorCollections)
		{
			foreach (ColorValue colorValue in collection.colorValues)
			{
				if (colorValue.uniqueColorIndex == uniqueColorIndex)
					return colorValue;
			}
		}
		return null;
	}
}
