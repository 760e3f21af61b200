// Stand-in for Steamworks.NET's user id and P2P networking (Steam is not available here); packets go through the in-process SteamRelay.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	[Serializable]
	public struct CSteamID : IEquatable<CSteamID>
	{
		public static readonly CSteamID Nil = new CSteamID();

		public ulong m_SteamID;

		public CSteamID(ulong ulSteamID)
		{
			m_SteamID = ulSteamID;
		}

		public static bool operator ==(CSteamID x, CSteamID y)
		{
			return x.m_SteamID == y.m_SteamID;
		}

		public static bool operator !=(CSteamID x, CSteamID y)
		{
			return x.m_SteamID != y.m_SteamID;
		}

		public bool Equals(CSteamID other)
		{
			return m_SteamID == other.m_SteamID;
		}

		public override bool Equals(object other)
		{
			return other is CSteamID && Equals((CSteamID)other);
		}

		public override int GetHashCode()
		{
			return m_SteamID.GetHashCode();
		}

		public override string ToString()
		{
			return m_SteamID.ToString();
		}
	}

	public enum EP2PSend
	{
		k_EP2PSendUnreliable,
		k_EP2PSendUnreliableNoDelay,
		k_EP2PSendReliable,
		k_EP2PSendReliableWithBuffering
	}

	public static class SteamUser
	{
		public static CSteamID GetSteamID()
		{
			return SteamRelay.LocalID;
		}
	}

	public static class SteamNetworking
	{
		public static bool SendP2PPacket(CSteamID steamIDRemote, byte[] pubData, uint cubData, EP2PSend eP2PSendType, int nChannel = 0)
		{
			byte[] data = new byte[cubData];
			Array.Copy(pubData, data, cubData);
			SteamRelay.Send(steamIDRemote, data, nChannel);
			return true;
		}

		public static bool IsP2PPacketAvailable(out uint pcubMsgSize, int nChannel = 0)
		{
			byte[] data = SteamRelay.Peek(nChannel);
			pcubMsgSize = data == null ? 0u : (uint)data.Length;
			return data != null;
		}

		/// <summary>
		/// Takes the next packet on the channel; a packet longer than the buffer is cut to fit.
		/// </summary>
		public static bool ReadP2PPacket(byte[] pubDest, uint cubDest, out uint pcubMsgSize, out CSteamID psteamIDRemote, int nChannel = 0)
		{
			byte[] data;
			if (!SteamRelay.Receive(nChannel, out data, out psteamIDRemote))
			{
				pcubMsgSize = 0;
				return false;
			}

			pcubMsgSize = Math.Min((uint)data.Length, cubDest);
			Array.Copy(data, pubDest, pcubMsgSize);
			return true;
		}
	}

	/// <summary>
	/// The in-process relay behind SteamNetworking: packets sent to the local id are queued for the local game to read,
	/// packets to other ids wait for a host to take them, and a host can deliver packets as if a remote peer sent them.
	/// </summary>
	public static class SteamRelay
	{
		public static CSteamID LocalID { get; set; } = new CSteamID(DefaultLocalID);

		private const ulong DefaultLocalID = 76561198000000001;

		private static readonly Dictionary<int, Queue<KeyValuePair<CSteamID, byte[]>>> incoming = new Dictionary<int, Queue<KeyValuePair<CSteamID, byte[]>>>();
		private static readonly Dictionary<CSteamID, List<byte[]>> sent = new Dictionary<CSteamID, List<byte[]>>();

		/// <summary>
		/// Removes and returns the packets sent to that id, oldest first.
		/// </summary>
		public static List<byte[]> TakeSent(CSteamID to)
		{
			List<byte[]> packets;
			if (!sent.TryGetValue(to, out packets))
				return new List<byte[]>();

			sent.Remove(to);
			return packets;
		}

		/// <summary>
		/// Queues a packet for the local game as if `from` had sent it.
		/// </summary>
		public static void Deliver(CSteamID from, byte[] data, int channel = 0)
		{
			Queue<KeyValuePair<CSteamID, byte[]>> queue;
			if (!incoming.TryGetValue(channel, out queue))
			{
				queue = new Queue<KeyValuePair<CSteamID, byte[]>>();
				incoming[channel] = queue;
			}
			queue.Enqueue(new KeyValuePair<CSteamID, byte[]>(from, data));
		}

		public static void ResetState()
		{
			LocalID = new CSteamID(DefaultLocalID);
			incoming.Clear();
			sent.Clear();
		}

		internal static void Send(CSteamID to, byte[] data, int channel)
		{
			if (to == LocalID)
			{
				Deliver(LocalID, data, channel);
				return;
			}

			List<byte[]> packets;
			if (!sent.TryGetValue(to, out packets))
			{
				packets = new List<byte[]>();
				sent[to] = packets;
			}
			packets.Add(data);
		}

		internal static byte[] Peek(int channel)
		{
			Queue<KeyValuePair<CSteamID, byte[]>> queue;
			if (!incoming.TryGetValue(channel, out queue) || queue.Count == 0)
				return null;
			return queue.Peek().Value;
		}

		internal static bool Receive(int channel, out byte[] data, out CSteamID from)
		{
			Queue<KeyValuePair<CSteamID, byte[]>> queue;
			if (!incoming.TryGetValue(channel, out queue) || queue.Count == 0)
			{
				data = null;
				from = CSteamID.Nil;
				return false;
			}

			KeyValuePair<CSteamID, byte[]> packet = queue.Dequeue();
			data = packet.Value;
			from = packet.Key;
			return true;
		}
	}
}
