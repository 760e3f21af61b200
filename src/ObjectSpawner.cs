using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A source of floating pickups. Each kind it spawns is a pool name, found by its spawnable index;
/// a floating item keeps its spawner, kind and pool duplicate so it can be respawned from a save.
/// </summary>
public class ObjectSpawner : MonoBehaviour
{
	public static List<ObjectSpawner> AllSpawners = new List<ObjectSpawner>();

	public uint UniqueIndex;

	[SerializeField]
	private List<string> spawnablePoolNames = new List<string>();

	private void Awake()
	{
		AllSpawners.Add(this);
	}

	private void OnDestroy()
	{
		AllSpawners.Remove(this);
	}

	public string GetPoolName(uint uniqueSpawnableIndex)
	{
		return spawnablePoolNames[(int)uniqueSpawnableIndex];
	}
}
