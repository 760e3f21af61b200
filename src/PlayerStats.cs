/*
 * Keeps the player's four stats and a table of what each edible item gives. Each frame the local
 * player's copy sets the shared well-being factor to bad once hunger or thirst reaches zero.
 * ConsumeLocal takes one of the item from the inventory, applies its values through Consume, then
 * sends its item index to the other peers, by RPC when host and by P2P otherwise; Consume changes
 * only the stats.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerStats : MonoBehaviour_ID
{
	public Stat stat_hunger = new Stat();
	public Stat stat_thirst = new Stat();
	public Stat stat_health = new Stat();
	public Stat stat_oxygen = new Stat();

	/// <summary>What each edible item gives.</summary>
	public List<Edible> edibles = new List<Edible>();

	private Network_Player playerNetwork;

	void Awake()
	{
		playerNetwork = GetComponent<Network_Player>();
	}

	void Update()
	{
		// Only the local player writes this, since Stat_WellBeing is static and shared by every
		// player object on this machine.
		if (playerNetwork.IsLocalPlayer)
			Stat_WellBeing.Factor = (stat_hunger.Value <= 0 || stat_thirst.Value <= 0) ? WellBeing.Bad : WellBeing.Good;
	}

	/// <summary>Eats or drinks the item: its hunger and thirst values are added to the stats.</summary>
	public void Consume(Item_Base edibleItem)
	{
		// Matches by item reference, so an item missing from the table changes nothing. The Stat
		// setter clamps each sum, so a 90 hunger plus 30 stops at a max of 100.
		Edible edible = edibles.Find(e => e.item == edibleItem);
		if (edible == null)
			return;

		stat_hunger.Value += edible.hunger;
		stat_thirst.Value += edible.thirst;
	}

	/// <summary>Eats the item on every peer: the local player pays the item and tells the others.</summary>
	public void ConsumeLocal(Item_Base edibleItem)
	{
		playerNetwork.Inventory.RemoveItem(edibleItem.UniqueName, 1);
		Consume(edibleItem);

		Message_Consume msg = new Message_Consume(Messages.Consume, playerNetwork, edibleItem.UniqueIndex);
		if (Dravelin_Network.IsHost)
			playerNetwork.Network.RPC(msg, Target.Other, Steamworks.EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
		else
			playerNetwork.SendP2P(msg);
	}

	[System.Serializable]
	public class Edible
	{
		public Item_Base item;
		public float hunger;
		public float thirst;
	}

	public void ResetStats()
	{
		stat_hunger.Value = stat_hunger.Max;
		stat_thirst.Value = stat_thirst.Max;
		stat_health.Value = stat_health.Max;
		stat_oxygen.Value = stat_oxygen.Max;
	}
}

[System.Serializable]
public class Message_Consume : Message_NetworkBehaviour
{
	public int edibleItemIndex;

	public Message_Consume(Messages type, MonoBehaviour_Network behaviour, int edibleItemIndex) : base(type, behaviour)
	{
		this.edibleItemIndex = edibleItemIndex;
	}
}
