using Steamworks;
using UnityEngine;

/// <summary>Lets a living player carry a dead one and place it in a bed, which brings it back.</summary>
public class RessurectComponent : MonoBehaviour
{
	public bool BeingCarried { get; private set; }

	/// <summary>The player carrying this one, while <see cref="BeingCarried"/>.</summary>
	public Network_Player CarriedByPlayer { get; private set; }

	/// <summary>Where a carried body is held; this object when not set.</summary>
	[SerializeField]
	private Transform carryPoint;

	private Network_Player carriedPlayer;

	private Network_Player playerNetwork;

	void Awake()
	{
		playerNetwork = GetComponentInParent<Network_Player>();
		if (carryPoint == null)
			carryPoint = transform;
	}

	public bool CanCarryPlayer(Network_Player player)
	{
		return player != playerNetwork && carriedPlayer == null && !playerNetwork.PlayerScript.IsDead
			&& player.PlayerScript.IsDead && !player.RessurectComponent.BeingCarried;
	}

	/// <summary>The local player asks to carry the dead player.</summary>
	public void RequestCarry(Network_Player player)
	{
		Message_NetworkBehaviour_SteamID msg = new Message_NetworkBehaviour_SteamID(Messages.RessurectComponent_StartCarry, playerNetwork, player.steamID);
		if (Dravelin_Network.IsHost)
		{
			if (CanCarryPlayer(player) && StartCarryingPlayer(player))
				playerNetwork.Network.RPC(msg, Target.Other, EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
		}
		else
			playerNetwork.SendP2P(msg);
	}

	public bool StartCarryingPlayer(Network_Player player)
	{
		if (carriedPlayer != null)
			return false;

		carriedPlayer = player;
		player.RessurectComponent.BeingCarried = true;
		player.RessurectComponent.CarriedByPlayer = playerNetwork;
		player.transform.SetParent(carryPoint);
		player.transform.localPosition = Vector3.zero;
		// The carried body follows the carrier, not its own movement.
		player.Controller.enabled = false;
		return true;
	}

	/// <summary>Lets go of the carried player, dropping it in front of the carrier unless told not to.</summary>
	public void StopCarryingPlayer(bool dropPlayer = true)
	{
		if (carriedPlayer == null)
			return;

		RessurectComponent carried = carriedPlayer.RessurectComponent;
		carried.BeingCarried = false;
		carried.CarriedByPlayer = null;
		carriedPlayer.transform.SetParent(playerNetwork.transform.parent);
		if (dropPlayer)
			carriedPlayer.transform.position = playerNetwork.transform.position + playerNetwork.transform.forward;
		carriedPlayer.PlayerScript.HoldNetworkPosition();
		carriedPlayer.Controller.enabled = true;
		carriedPlayer = null;
	}

	/// <summary>Puts the carried player in the bed, where it respawns.</summary>
	public bool PlaceInBed(Bed bed)
	{
		if (carriedPlayer == null || bed == null)
			return false;

		Network_Player player = carriedPlayer;
		StopCarryingPlayer(false);
		player.PlayerScript.StartRespawn(bed);
		return true;
	}
}
