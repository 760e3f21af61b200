/*
 * Finds beds by scanning BlockCreator's placed blocks for Bed instances, building a new list on
 * every call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Finds the placed beds.</summary>
public static class BedManager
{
	public static Bed GetBedFromIndex(uint bedObjectIndex)
	{
		// Returns null when no placed bed has that index.
		return GetBeds().Find(b => b.ObjectIndex == bedObjectIndex);
	}

	/// <summary>The nearest free bed, or null when there is none.</summary>
	public static Bed FindClosestBedToPlayer(Network_Player player)
	{
		Bed closest = null;
		float closestDistance = float.MaxValue;
		foreach (Bed bed in GetBeds())
		{
			float distance = Vector3.Distance(bed.transform.position, player.transform.position);
			// Occupied beds are skipped; the strict comparison keeps the earlier bed on a tie.
			if (!bed.Occupied && distance < closestDistance)
			{
				closest = bed;
				closestDistance = distance;
			}
		}
		return closest;
	}

	private static List<Bed> GetBeds()
	{
		List<Bed> beds = new List<Bed>();
		foreach (Block block in BlockCreator.GetPlacedBlocks())
		{
			Bed bed = block as Bed;
			if (bed != null)
				beds.Add(bed);
		}
		return beds;
	}
}
