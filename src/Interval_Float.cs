/*
 * Float range that gives its midpoint and random values between its bounds, both inclusive.
 */
using System;
using UnityEngine;

[Serializable]
public class Interval_Float : Interval<float>
{
	public float Median
	{
		get
		{
			// Example: min 2, max 6 gives 4.
			return (base.maxValue + base.minValue) / 2f;
		}
	}

	public override float GetRandomValue()
	{
		return UnityEngine.Random.Range(base.minValue, base.maxValue);
	}
}
