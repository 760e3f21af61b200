/*
 * Holds a list of object pools, registers itself with ComponentManager and initializes every pool
 * in Awake. Pools are looked up by name plus a duplicate index, so several pools can share one
 * name. Returned objects are parented back under this object and deactivated.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
    public static Transform Transform;

	[ListDrawerSettings(Expanded = true, ShowItemCount = true, ShowPaging = false)]
	public List<ObjectPool> objectPools = new List<ObjectPool>();

    void Awake()
    {
        ComponentManager<PoolManager>.Value = this;
        Transform = transform;

        foreach (var objectPool in objectPools)
        {
			objectPool.Initialize();
		}
    }

    public GameObject GetObject(string poolName, bool returnObjectActive = true, int poolDuplicateIndex = 0)
    {
        for (int i = 0; i < objectPools.Count; i++)
        {
            // The first pool that matches both name and duplicate index wins; the log below is
            // also reached when the name exists but no pool has that index.
            if (objectPools[i].name == poolName && objectPools[i].poolDuplicateIndex == poolDuplicateIndex)
                return objectPools[i].GetObject(returnObjectActive);
        }

        Debug.Log("Tried to access pool with name [" + poolName + "] from pool manager but there was no pool with that name");
        return null;
    }

	public List<ObjectPool> GetPoolsByName(string poolName)
	{
		List<ObjectPool> _pools = null;

		foreach (var pool in objectPools)
		{
			if (pool.name == poolName)
			{
				if (_pools == null) _pools = new List<ObjectPool>();

				_pools.Add(pool);
			}
		}

		// The result is null, not an empty list, when no pool has the name.
		return _pools;
	}

	public static void ReturnObject(GameObject obj)
    {
        // Relies on the static Transform set in Awake.
        if (obj.transform.parent != Transform)
        {
            obj.transform.SetParent(Transform);
        }

        obj.SetActive(false);
    }

    public int GetDuplicatePoolCount(string poolName)
    {
        int count = 0;

        for (int i = 0; i < objectPools.Count; i++)
        {
            if (objectPools[i].name == poolName)
                count++;
        }

        return count;
    }
}
