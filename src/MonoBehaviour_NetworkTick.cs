using System.Collections.Generic;
using Steamworks;
using UnityEngine;

/// <summary>
/// A networked behaviour that sends its Serialize_Update messages to the other peers a fixed number
/// of times per second.
/// </summary>
public class MonoBehaviour_NetworkTick : MonoBehaviour_Network
{
	[SerializeField]
	private float ticksPerSecond = 10f;

	private float tickTimer;

	/// <summary>Called every frame by the subclass; sends an update when a tick is due.</summary>
	public void UpdateNetworkTick()
	{
		tickTimer += Time.deltaTime;
		if (tickTimer < 1f / ticksPerSecond)
			return;
		tickTimer = 0f;

		Dravelin_Network network = ComponentManager<Dravelin_Network>.Value;
		Serialize_Update();
		List<Message> messages = TakeMessages();
		for (int i = 0; i < messages.Count; i++)
		{
			network.RPC(messages[i], Target.Other, EP2PSend.k_EP2PSendUnreliable, NetworkChannel.Channel_Game);
		}
	}
}
