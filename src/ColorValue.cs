using System;
using UnityEngine;

/// <summary>
/// One paint colour: its colour, its index for saves and messages, and the dyes it costs.
/// </summary>
[Serializable]
public class ColorValue
{
	/// <summary>
	/// 0 means no colour, so real colours start at 1.
	/// </summary>
	public uint uniqueColorIndex;
	public Color buttonColor = Color.white;

	public Cost redCost = new Cost();
	public Cost yellowCost = new Cost();
	public Cost blueCost = new Cost();
	public Cost whiteCost = new Cost();
	public Cost blackCost = new Cost();

	/// <summary>
	/// The dye amounts in ColorPicker.DyeItemNames order: red, yellow, blue, white, black.
	/// </summary>
	public int[] PaintCost
	{
		get { return new int[] { redCost.amount, yellowCost.amount, blueCost.amount, whiteCost.amount, blackCost.amount }; }
	}
}
