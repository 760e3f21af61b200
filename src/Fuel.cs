using System;
using UnityEngine;

/// <summary>
/// Fuel of a cooking stand: a count of fuel pieces and a timer for the piece burning now.
/// </summary>
[Serializable]
public class Fuel
{
	public float burnTimePerFuel = 30f;

	private int fuelCount;
	private float timer;

	public bool HasFuel { get { return fuelCount > 0; } }

	public float GetTimer()
	{
		return timer;
	}

	public int GetFuelCount()
	{
		return fuelCount;
	}

	/// <summary>
	/// Adding fuel to an empty stand starts burning a new piece, which resets the timer.
	/// </summary>
	public void AddFuel(int amount)
	{
		if (fuelCount <= 0)
			timer = burnTimePerFuel;
		fuelCount += amount;
	}

	public void ForceSetTimer(float time)
	{
		timer = time;
	}

	/// <summary>
	/// Burns the current piece; when it runs out the next piece starts.
	/// </summary>
	public void Burn(float deltaTime)
	{
		if (fuelCount <= 0)
			return;

		timer -= deltaTime;
		if (timer <= 0f)
		{
			fuelCount--;
			if (fuelCount > 0)
				timer += burnTimePerFuel;
			else
				timer = 0f;
		}
	}
}
