using UnityEngine;

/// <summary>A bed block: players sleep in it and respawn at it.</summary>
public class Bed : Block
{
	/// <summary>Where the sleeper lies; the bed's own position when not set.</summary>
	public Transform sleepPoint;

	[HideInInspector]
	public bool Occupied;

	public Vector3 SleepPosition { get { return sleepPoint != null ? sleepPoint.position : transform.position; } }
}
