using System.Collections.Generic;
using Steamworks;
using UnityEngine;

/// <summary>
/// A shark. Once dead its body can be harvested with the spear until its yield runs out.
/// </summary>
public class Shark : Network_Entity
{
	public SharkState state = SharkState.Passive;

	public List<Cost> yield = new List<Cost>();

	protected override void OnDeath()
	{
		state = SharkState.Dead;
	}

	/// <summary>
	/// Takes the first yield entry; only the local player receives the items. Returns false when
	/// nothing is left.
	/// </summary>
	public bool CollectYield(Network_Player playerNetwork)
	{
		if (yield.Count == 0)
		{
			return false;
		}
		Cost cost = yield[0];
		yield.RemoveAt(0);
		if (playerNetwork.IsLocalPlayer)
		{
			playerNetwork.Inventory.AddItem(cost.item.UniqueName, cost.amount);
		}
		return true;
	}

	/// <summary>
	/// Shark_Yield names the harvesting player. The host collects for a client and, when that
	/// succeeds, passes the message on so the client receives the items.
	/// </summary>
	public override bool Deserialize(Message_NetworkBehaviour msg, CSteamID remoteID)
	{
		if (msg.type == Messages.Shark_Yield)
		{
			Message_NetworkBehaviour_SteamID yieldMsg = msg as Message_NetworkBehaviour_SteamID;
			return CollectYield(ComponentManager<Dravelin_Network>.Value.GetPlayerFromID(yieldMsg.SteamID));
		}
		return base.Deserialize(msg, remoteID);
	}
}
