using Steamworks;
using UnityEngine;

/// <summary>Lets the player lie in a bed and get up again.</summary>
public class BedComponent : MonoBehaviour
{
	public bool Sleeping { get; private set; }

	private Bed currentBed;

	private Network_Player playerNetwork;

	void Awake()
	{
		playerNetwork = GetComponentInParent<Network_Player>();
	}

	/// <summary>The local player enters the bed: the host does so and tells the others, a client asks the host.</summary>
	public void EnterBed(Bed bed)
	{
		Message_Bed_Enter msg = new Message_Bed_Enter(Messages.Bed_Enter, playerNetwork, bed.ObjectIndex);
		if (Dravelin_Network.IsHost)
		{
			if (Sleep(bed))
				playerNetwork.Network.RPC(msg, Target.Other, EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
		}
		else
			playerNetwork.SendP2P(msg);
	}

	public void ExitBed()
	{
		Message_NetworkBehaviour msg = new Message_NetworkBehaviour(Messages.Bed_Exit, playerNetwork);
		if (Dravelin_Network.IsHost)
		{
			if (StopSleep())
				playerNetwork.Network.RPC(msg, Target.Other, EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
		}
		else
			playerNetwork.SendP2P(msg);
	}

	/// <summary>Lays the player in the bed; false when there is no bed or it is taken.</summary>
	public bool Sleep(Bed bed)
	{
		if (bed == null || bed.Occupied || Sleeping)
			return false;

		currentBed = bed;
		bed.Occupied = true;
		Sleeping = true;
		playerNetwork.transform.position = bed.SleepPosition;
		if (playerNetwork.IsLocalPlayer)
			playerNetwork.Controller.enabled = false;
		return true;
	}

	public bool StopSleep()
	{
		if (!Sleeping)
			return false;

		currentBed.Occupied = false;
		currentBed = null;
		Sleeping = false;
		if (playerNetwork.IsLocalPlayer)
			playerNetwork.Controller.enabled = true;
		return true;
	}
}

[System.Serializable]
public class Message_Bed_Enter : Message_NetworkBehaviour
{
	public uint bedObjectIndex;

	public Message_Bed_Enter(Messages type, MonoBehaviour_Network behaviour, uint bedObjectIndex) : base(type, behaviour)
	{
		this.bedObjectIndex = bedObjectIndex;
	}
}
