/*
 * Network snapshot of the wet bricks tracked in PlayerNetworkManager.allBricks. The constructor
 * captures each one as an RGD_Brick, and Restore on the receiving side applies each record to the
 * local brick that has the same object index.
 */
using System;
using UnityEngine;

[Serializable]
public class Message_PlayerNetworkManager_Create : Message_NetworkBehaviour
{
	public RGD_Brick[] rgdBricks;

	public Message_PlayerNetworkManager_Create(Messages type, MonoBehaviour_Network behaviour) : base(type, behaviour)
	{
		AddBricks();
	}

	public void Restore(PlayerNetworkManager manager, Message_PlayerNetworkManager_Create msgCreate)
	{
		RestoreBricks(manager, msgCreate);
	}

	public void AddBricks()
	{
		// The array is sized from the list at construction, so bricks added later are not
		// included.
		rgdBricks = new RGD_Brick[PlayerNetworkManager.allBricks.Count];

		for (int i = 0; i < PlayerNetworkManager.allBricks.Count; i++)
		{
			rgdBricks[i] = new RGD_Brick(RGDType.Block_Brick, PlayerNetworkManager.allBricks[i]);
		}
	}
	public void RestoreBricks(PlayerNetworkManager manager, Message_PlayerNetworkManager_Create msg)
	{
		foreach (var brick in rgdBricks)
		{
			brick.RestoreBrick(manager.GetBrickByObjectIndex(brick.brickObjectIndex));
		}
	}
}
