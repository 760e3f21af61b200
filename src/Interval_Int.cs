/*
 * Integer range whose random draw includes both bounds.
 */
using System;
using UnityEngine;

[Serializable]
public class Interval_Int : Interval<int>
{
	public override int GetRandomValue()
	{
		// Unity's int Range excludes its max, so adding one makes maxValue reachable: min 1, max 3
		// returns 1, 2 or 3.
		return UnityEngine.Random.Range(base.minValue, base.maxValue + 1);
	}
}
