using Steamworks;
using UnityEngine;

/// <summary>The building blueprint the player holds; the other peers see it switch.</summary>
public class BlueprintComponent : MonoBehaviour
{
	/// <summary>Item of the blueprint held, null when none.</summary>
	public Item_Base CurrentBlueprint { get; private set; }

	private Network_Player playerNetwork;

	void Awake()
	{
		playerNetwork = GetComponentInParent<Network_Player>();
	}

	/// <summary>The local player switches blueprint and tells the others.</summary>
	public void SwitchBlueprint(Item_Base item)
	{
		Message_Blueprint msg = new Message_Blueprint(Messages.Blueprint_Switch, playerNetwork, item == null ? -1 : item.UniqueIndex);
		SetBlueprint(msg);

		if (Dravelin_Network.IsHost)
			playerNetwork.Network.RPC(msg, Target.Other, EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
		else
			playerNetwork.SendP2P(msg);
	}

	public void SetBlueprint(Message_Blueprint msg)
	{
		CurrentBlueprint = msg.itemIndex < 0 ? null : ItemManager.GetItemByIndex(msg.itemIndex);
	}
}

[System.Serializable]
public class Message_Blueprint : Message_NetworkBehaviour
{
	public int itemIndex;

	public Message_Blueprint(Messages type, MonoBehaviour_Network behaviour, int itemIndex) : base(type, behaviour)
	{
		this.itemIndex = itemIndex;
	}
}
