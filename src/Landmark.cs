using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A place in the world with pickups (an island, a floating raft). It registers in
/// WorldManager.AllLandmarks so that its items are saved and sent to joining peers.
/// </summary>
public class Landmark : MonoBehaviour
{
	public uint uniqueLandmarkIndex;

	[HideInInspector]
	public List<PickupItem> items = new List<PickupItem>();

	private void Awake()
	{
		items.AddRange(GetComponentsInChildren<PickupItem>(true));
		WorldManager.AllLandmarks.Add(this);
		WorldManager.OnWorldOriginShiftEvent += OnWorldShift;
	}

	private void OnDestroy()
	{
		WorldManager.AllLandmarks.Remove(this);
		WorldManager.OnWorldOriginShiftEvent -= OnWorldShift;
	}

	/// <summary>
	/// Moves back with the world, its pickups with it.
	/// </summary>
	private void OnWorldShift(Vector3 shift)
	{
		base.transform.position -= shift;
	}

	/// <summary>
	/// Finds the item at a position relative to this landmark, as RGD_LandmarkItem stores it.
	/// Returns null when no item is there.
	/// </summary>
	public PickupItem GetLandmarkItemByLocalPosition(Vector3 localPosition)
	{
		return items.Find(item => Vector3.Distance(Helper.GetLocalPositionComparedToRoot(base.transform, item.transform), localPosition) < 0.01f);
	}
}
