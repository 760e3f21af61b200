/*
 * Tracks wet bricks in a static list shared by all instances and keeps them in sync over the
 * network. A pickup removes and destroys a brick, a create message restores the state of every
 * listed brick by object index, and pickup or completion messages act on the brick with the given
 * index. The list is cleared when the game returns to the menu.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

public class PlayerNetworkManager : MonoBehaviour_Network, SceneEventInterface
{
	[ReadOnly]
	public Storage_Small currentStorage;

	public static List<Brick_Wet> allBricks = new List<Brick_Wet>();

	Network_Player playerNetwork;

	void Start()
    {
		playerNetwork = GetComponentInParent<Network_Player>();
	}

	void SceneEventInterface.OnSceneEvent(SceneEvent sceneEvent)
	{
		if (sceneEvent == SceneEvent.BackToMenu)
		{
			// Clearing here keeps bricks from the session that was left out of lookups in the next
			// one.
			allBricks.Clear();
		}
	}

	public void PickupWetBrick(Brick_Wet brick)
	{
		if (brick == null) return;
		// Covers a pickup that arrives before Start has assigned playerNetwork.
		if (playerNetwork == null) playerNetwork = GetComponentInParent<Network_Player>();

		playerNetwork.Animator.SetAnimation(PlayerAnimation.Trigger_GrabItem, false);

		// Every client that runs this plays the grab animation and destroys the brick, but only
		// the local player's inventory receives the item.
		if (playerNetwork.IsLocalPlayer)
		{
			playerNetwork.Inventory.AddItem(brick.pickup.item.UniqueName, brick.pickup.amount);
		}

		if (allBricks != null)
			allBricks.Remove(brick);

		Destroy(brick.gameObject);
	}

	public Brick_Wet GetBrickByObjectIndex(uint objectIndex)
	{
		// Returns null when no tracked brick has the index.
		return allBricks.Find(b => b.ObjectIndex == objectIndex);
	}

	#region =========== NETWORK ACTIONS ===========

	public override void Serialize_Create()
	{
		AddMessage(new Message_PlayerNetworkManager_Create(Messages.PlayerNetworkManager_Create, this));
	}

	public override bool Deserialize(Message_NetworkBehaviour msg, Steamworks.CSteamID remoteID)
	{
		switch (msg.type)
		{
			case Messages.PlayerNetworkManager_Create:
				Message_PlayerNetworkManager_Create create_msg = msg as Message_PlayerNetworkManager_Create;
				create_msg.Restore(this, create_msg);
				return false;

			case Messages.Brick_Pickup:
				Message_Brick pickup_brick_msg = msg as Message_Brick;
				Brick_Wet pickupBrick = GetBrickByObjectIndex(pickup_brick_msg.brickObjectIndex);

				// Returns true only when the brick was found locally and handled; an unknown index
				// yields false.
				if (pickupBrick != null)
				{
					PickupWetBrick(pickupBrick);
					return true;
				}
				return false;

			case Messages.Brick_Complete:
				Message_Brick complete_brick_msg = msg as Message_Brick;
				Brick_Wet completedBrick = GetBrickByObjectIndex(complete_brick_msg.brickObjectIndex);

				if (completedBrick != null)
				{
					completedBrick.OnFinishedDrying();
					return true;
				}
				return false;
		}
		return false;
	}

	#endregion
}
