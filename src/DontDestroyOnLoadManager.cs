using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps objects of the first scene alive across scene loads (used instead of marking each of them).
/// </summary>
public static class DontDestroyOnLoadManager
{
	private static List<GameObject> objects = new List<GameObject>();

	public static void AddGameObject(GameObject obj)
	{
		objects.Add(obj);
		Object.DontDestroyOnLoad(obj);
	}
}
