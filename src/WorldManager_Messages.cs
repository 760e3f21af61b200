/*
 * Network payloads for WorldManager. A shift message carries the horizontal offset and the
 * sender's next shift count, and a landmark message captures every entry of
 * WorldManager.AllLandmarks as RGD_Landmark records in list order.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class Message_WorldManager_Shift : Message_NetworkBehaviour
{
	public float offsetX;
	public float offsetZ;
	public int newShiftCount;

	public Message_WorldManager_Shift(Messages type, MonoBehaviour_Network behaviour, Vector3 worldOffset, int shiftCount) : base(type, behaviour)
	{
		// Only X and Z are sent; the height component is dropped.
		offsetX = worldOffset.x;
		offsetZ = worldOffset.z;
		newShiftCount = shiftCount;
	}
}

[Serializable]
public class Message_WorldManager_CreateLandmarks : Message_NetworkBehaviour
{
	public RGD_Landmark[] rgdLandmarks;

	public Message_WorldManager_CreateLandmarks(Messages type, MonoBehaviour_Network behaviour) : base(type, behaviour)
	{
		rgdLandmarks = new RGD_Landmark[WorldManager.AllLandmarks.Count];

		for (int i = 0; i < rgdLandmarks.Length; i++)
		{
			rgdLandmarks[i] = new RGD_Landmark(WorldManager.AllLandmarks.ElementAt(i));
		}
	}
}
