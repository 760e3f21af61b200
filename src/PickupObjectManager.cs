using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds networked pickups by their object index.
/// </summary>
public static class PickupObjectManager
{
	private static Dictionary<uint, PickupItem_Networked> trackedPickups = new Dictionary<uint, PickupItem_Networked>();

	/// <summary>
	/// Tracks the pickup under its current object index, replacing what was there.
	/// </summary>
	public static void StartTrackingPickup(PickupItem_Networked pickup)
	{
		trackedPickups[pickup.ObjectIndex] = pickup;
	}

	/// <summary>
	/// Returns null when no pickup is tracked under that index.
	/// </summary>
	public static PickupItem_Networked GetTrackedItemFromIndex(uint objectIndex)
	{
		trackedPickups.TryGetValue(objectIndex, out PickupItem_Networked pickup);
		return pickup;
	}

	public static List<PickupItem_Networked> GetAllTrackedItems()
	{
		return new List<PickupItem_Networked>(trackedPickups.Values);
	}

	/// <summary>
	/// Takes a copy from the saved spawner's pool and puts it back where it floated, under its
	/// saved indexes. Items whose spawner no longer exists are skipped.
	/// </summary>
	public static void RestoreFloatingItem(RGD_FloatingItem rgd)
	{
		ObjectSpawner spawner = ObjectSpawner.AllSpawners.Find(s => s.UniqueIndex == rgd.spawnerIndex);
		if (spawner == null)
		{
			return;
		}
		GameObject obj = ComponentManager<PoolManager>.Value.GetObject(spawner.GetPoolName(rgd.uniqueSpawnableIndex), true, rgd.poolDuplicateIndex);
		obj.transform.SetPositionAndRotation(rgd.Position.Value, Quaternion.Euler(rgd.Rotation.Value));
		PickupItem_Networked pickup = obj.GetComponent<PickupItem_Networked>();
		pickup.spawner = spawner;
		pickup.uniqueSpawnableIndex = rgd.uniqueSpawnableIndex;
		pickup.poolDuplicateIndex = rgd.poolDuplicateIndex;
		pickup.ObjectIndex = rgd.floatingObjectIndex;
		if (pickup.networkBehaviour != null)
		{
			pickup.networkBehaviour.ObjectIndex = rgd.floatingObjectIndex;
			pickup.networkBehaviour.BehaviourIndex = rgd.behaviourIndex;
			NetworkUpdateManager.AddBehaviour(pickup.networkBehaviour);
		}
		StartTrackingPickup(pickup);
	}
}
