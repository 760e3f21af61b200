using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Clones of one prefab kept under the pool manager. A clone is free while it is inactive; the
/// pool grows when every clone is in use.
/// </summary>
[Serializable]
public class ObjectPool
{
	public string name;

	/// <summary>
	/// Tells apart pools that share a name.
	/// </summary>
	public int poolDuplicateIndex;

	public GameObject prefab;

	public int startAmount = 10;

	private List<GameObject> objects = new List<GameObject>();

	public void Initialize()
	{
		for (int i = 0; i < startAmount; i++)
		{
			CreateObject();
		}
	}

	public GameObject GetObject(bool returnObjectActive = true)
	{
		GameObject obj = objects.Find(o => o != null && !o.activeSelf);
		if (obj == null)
		{
			obj = CreateObject();
		}
		if (returnObjectActive)
		{
			obj.SetActive(true);
		}
		return obj;
	}

	private GameObject CreateObject()
	{
		GameObject obj = UnityEngine.Object.Instantiate(prefab, PoolManager.Transform);
		obj.SetActive(false);
		objects.Add(obj);
		return obj;
	}
}
