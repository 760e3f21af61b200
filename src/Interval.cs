/*
 * Serializable generic base for a min/max range that returns random values.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class Interval<T>
{
	public T minValue;

	public T maxValue;

	public abstract T GetRandomValue();
}
