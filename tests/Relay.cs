/*
 * Sent takes every byte array queued for a peer, deserializes each as a Packet and flattens single
 * and multiple packets into one list. Find returns the first message of a type, or null. It
 * discards the rest of what it took, so later reads no longer see it. Deliver wraps one message as
 * a reliable single packet.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Steamworks;

/// <summary>Reads what the game sent to a peer and delivers packets as if a peer sent them.</summary>
public static class Relay
{
	public static List<Message> Sent(CSteamID to)
	{
		List<Message> messages = new List<Message>();
		foreach (byte[] data in SteamRelay.TakeSent(to))
		{
			Packet packet = (Packet)new BinaryFormatter().Deserialize(new MemoryStream(data));
			if (packet is Packet_Multiple multiple)
				messages.AddRange(multiple.messages);
			else
				messages.Add(((Packet_Single)packet).message);
		}
		return messages;
	}

	public static T Find<T>(CSteamID to) where T : Message
	{
		return (T)Sent(to).Find(m => m is T);
	}

	public static void Deliver(CSteamID from, Message message)
	{
		MemoryStream stream = new MemoryStream();
		new BinaryFormatter().Serialize(stream, new Packet_Single(EP2PSend.k_EP2PSendReliable, message));
		SteamRelay.Deliver(from, stream.ToArray());
	}
}
