/*
 * Serializable inspector record that groups a named list of ColorValue entries with an integer
 * order; it carries data only and has no behavior.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Sirenix.OdinInspector;

[Serializable]
public class ColorCollection
{
	[Header("Element name")]
	public string name;
	[Header("In which order in the circle, 0 is bottom, CCW")]
	public int order;
	[Header("Colors are sorted dark to bright, i.e assign dark colors first")]
	public List<ColorValue> colorValues = new List<ColorValue>();
}
