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
		WorldManager.OnWorldOriginShiftEvent += OnWorldShift;
	}

	private void OnDestroy()
	{
		WorldManager.OnWorldOriginShiftEvent -= OnWorldShift;
	}

	/// <summary>
	/// A floating item (one with a spawner) moves back with the world; other pickups move with
	/// what holds them.
	/// </summary>
	private void OnWorldShift(Vector3 shift)
	{
		if (spawner != null && base.gameObject.activeInHierarchy)
		{
			base.transform.position -= shift;
		}
	}
}
