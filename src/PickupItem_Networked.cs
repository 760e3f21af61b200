using UnityEngine;

/// <summary>
/// Gives a pickup an object index shared by all peers so that messages can name it; it is tracked
/// by PickupObjectManager.
/// </summary>
public class PickupItem_Networked : MonoBehaviour_ID
{
	public MonoBehaviour_Network networkBehaviour;

	[HideInInspector]
	public ObjectSpawner spawner;

	[HideInInspector]
	public uint uniqueSpawnableIndex;

	[HideInInspector]
	public int poolDuplicateIndex;

	private void Start()
	{
		// Pickups placed in the scene get their index here; spawned ones (arrows) are given one first.
		if (ObjectIndex == 0)
		{
			ObjectIndex = SaveAndLoad.GetUniqueObjectIndex();
		}
		PickupObjectManager.StartTrackingPickup(this);
	}
}
