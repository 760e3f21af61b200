using UnityEngine;

/// <summary>The local player picks up what it looks at with the Interact button (wet bricks).</summary>
public class Pickup : MonoBehaviour
{
	private Network_Player playerNetwork;

	void Awake()
	{
		playerNetwork = GetComponent<Network_Player>();
	}

	void Update()
	{
		if (!playerNetwork.IsLocalPlayer || CanvasHelper.ActiveMenu != MenuType.None || !MyInput.GetButtonDown("Interact"))
			return;

		if (!Helper.HitAtCursor(out RaycastHit hit, Player.UseDistance))
			return;

		Brick_Wet brick = hit.transform.GetComponentInParent<Brick_Wet>();
		if (brick != null)
			PickupBrick(brick);
	}

	/// <summary>The host picks the brick up and tells the others; a client asks the host.</summary>
	public void PickupBrick(Brick_Wet brick)
	{
		PlayerNetworkManager manager = playerNetwork.PlayerNetworkManager;
		Message_Brick msg = new Message_Brick(Messages.Brick_Pickup, manager, brick.ObjectIndex);
		if (Dravelin_Network.IsHost)
		{
			manager.PickupWetBrick(brick);
			playerNetwork.Network.RPC(msg, Target.Other, Steamworks.EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
		}
		else
			playerNetwork.SendP2P(msg);
	}
}
