using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The peer-to-peer network: sends messages to the other peers through Steam, reads incoming
/// packets every frame and hands each message to the behaviour it is addressed to. Clients only
/// talk to the host, and the host passes messages on to the other clients.
/// </summary>
public class Dravelin_Network : MonoBehaviour
{
	#region Static state

	/// <summary>True on the host and in single player.</summary>
	public static bool IsHost { get; set; } = true;

	/// <summary>True while the lobby (main menu) scene is the active scene.</summary>
	public static bool InLobbyScene
	{
		get
		{
			Dravelin_Network network = ComponentManager<Dravelin_Network>.Value;
			return network != null && SceneManager.GetActiveScene().name == network.lobbySceneName;
		}
	}

	/// <summary>Host without any other peer.</summary>
	public static bool InSinglePlayerMode
	{
		get
		{
			Dravelin_Network network = ComponentManager<Dravelin_Network>.Value;
			return IsHost && (network == null || network.peers.Count == 0);
		}
	}

	#endregion

	public string lobbySceneName = "MainMenuScene";

	[SerializeField]
	private Network_Player playerPrefab;

	/// <summary>Name and model the local player is created with.</summary>
	public RGD_Settings_Character characterSettings = new RGD_Settings_Character();

	/// <summary>Steam id of the host; the local id when this side is the host, set by OnPeerJoined on a client.</summary>
	[HideInInspector]
	public CSteamID HostID;

	/// <summary>The players by Steam id, local one included.</summary>
	public Dictionary<CSteamID, Network_Player> players = new Dictionary<CSteamID, Network_Player>();

	/// <summary>Other peers in the session. On a client this is the host only.</summary>
	public List<CSteamID> peers = new List<CSteamID>();

	public CSteamID LocalSteamID { get { return SteamUser.GetSteamID(); } }

	private void Awake()
	{
		ComponentManager<Dravelin_Network>.Value = this;
		SceneManager.sceneLoaded += SceneManager_sceneLoaded;
	}

	private void Start()
	{
		if (IsHost)
			HostID = LocalSteamID;

		if (!InLobbyScene && GetLocalPlayer() == null)
			CreateLocalPlayer();
	}

	private void Update()
	{
		ReadPackets(NetworkChannel.Channel_Game);
	}

	private void OnDestroy()
	{
		SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
	}

	private void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (scene.name == lobbySceneName)
		{
			GameManager.RaiseSceneEvent(SceneEvent.BackToMenu);
		}
		else
		{
			GameManager.RaiseSceneEvent(SceneEvent.JoinGame);
			if (GetLocalPlayer() == null)
				CreateLocalPlayer();
		}
	}

	#region Players

	public Network_Player GetLocalPlayer()
	{
		return GetPlayerFromID(LocalSteamID);
	}

	public Network_Player GetPlayerFromID(CSteamID steamID)
	{
		Network_Player player;
		if (players.TryGetValue(steamID, out player))
			return player;
		return null;
	}

	/// <summary>Creates the local player; a client connected to its host also asks the host to create it there.</summary>
	private void CreateLocalPlayer()
	{
		CreatePlayer(LocalSteamID, characterSettings);

		if (!IsHost && peers.Count > 0)
			SendLocalPlayerToHost();
	}

	private void SendLocalPlayerToHost()
	{
		SendP2P(HostID, new Message_Player_Create(Messages.CreatePlayer, GetLocalPlayer(), LocalSteamID, characterSettings, false), EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
	}

	private Network_Player CreatePlayer(CSteamID steamID, RGD_Settings_Character settings)
	{
		Network_Player player = Instantiate(playerPrefab);
		players[steamID] = player;
		player.OnPlayerCreated(this, steamID, settings);
		return player;
	}

	/// <summary>
	/// A player created on another peer. The host gives it indexes (in OnPlayerCreated) and tells every
	/// client about it, the owner included; a client takes the indexes the host gave.
	/// </summary>
	private void OnCreatePlayerMessage(Message_Player_Create msg, CSteamID remoteID)
	{
		Network_Player player = GetPlayerFromID(msg.SteamID);
		if (player == null)
			player = CreatePlayer(msg.SteamID, msg.characterSettings);

		if (msg.dead)
			player.PlayerScript.Kill();

		if (IsHost)
		{
			player.Serialize_Create();
			List<Message> messages = player.TakeMessages();
			for (int i = 0; i < messages.Count; i++)
			{
				RPC(messages[i], Target.Other, EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
			}
		}
		else
		{
			player.SetIndexRemotePlayer(msg.objectIndex, msg.behaviourIndex);
		}
	}

	#endregion

	#region Peers

	/// <summary>
	/// A peer joined the session. The host sends it the create messages of every networked behaviour.
	/// On a client the only peer is the host: it becomes HostID and is asked to create the local player.
	/// </summary>
	public void OnPeerJoined(CSteamID peer)
	{
		if (!peers.Contains(peer))
			peers.Add(peer);

		if (!IsHost)
		{
			HostID = peer;
			if (GetLocalPlayer() != null)
				SendLocalPlayerToHost();
			return;
		}

		List<Message> messages = new List<Message>();
		List<MonoBehaviour_Network> behaviours = new List<MonoBehaviour_Network>(NetworkUpdateManager.Behaviours);
		for (int i = 0; i < behaviours.Count; i++)
		{
			if (behaviours[i] == null)
				continue;
			behaviours[i].Serialize_Create();
			messages.AddRange(behaviours[i].TakeMessages());
		}

		Packet_Multiple packet = new Packet_Multiple(EP2PSend.k_EP2PSendReliable);
		packet.messages = messages.ToArray();
		SendPacket(peer, packet, EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
	}

	#endregion

	#region Sending

	/// <summary>
	/// Sends a message to the other peers (the host sends to every client, a client to the host).
	/// Target.All sends it to this peer as well.
	/// </summary>
	public void RPC(Message message, Target target, EP2PSend sendType, NetworkChannel channel)
	{
		if (IsHost)
		{
			for (int i = 0; i < peers.Count; i++)
			{
				SendP2P(peers[i], message, sendType, channel);
			}
		}
		else
		{
			SendP2P(HostID, message, sendType, channel);
		}

		if (target == Target.All)
			SendP2P(LocalSteamID, message, sendType, channel);
	}

	/// <summary>Like RPC, but the excluded peer is skipped.</summary>
	public void RPCExclude(Message message, Target target, CSteamID exclude, EP2PSend sendType = EP2PSend.k_EP2PSendUnreliable, NetworkChannel channel = NetworkChannel.Channel_Game)
	{
		if (IsHost)
		{
			for (int i = 0; i < peers.Count; i++)
			{
				if (peers[i] != exclude)
					SendP2P(peers[i], message, sendType, channel);
			}
		}
		else if (HostID != exclude)
		{
			SendP2P(HostID, message, sendType, channel);
		}

		if (target == Target.All && LocalSteamID != exclude)
			SendP2P(LocalSteamID, message, sendType, channel);
	}

	public void SendP2P(CSteamID steamID, Message message, EP2PSend sendType, NetworkChannel channel)
	{
		SendPacket(steamID, new Packet_Single(sendType, message), sendType, channel);
	}

	private void SendPacket(CSteamID steamID, Packet packet, EP2PSend sendType, NetworkChannel channel)
	{
		byte[] data;
		using (MemoryStream stream = new MemoryStream())
		{
			new BinaryFormatter().Serialize(stream, packet);
			data = stream.ToArray();
		}
		SteamNetworking.SendP2PPacket(steamID, data, (uint)data.Length, sendType, (int)channel);
	}

	#endregion

	#region Receiving

	private void ReadPackets(NetworkChannel channel)
	{
		uint size;
		while (SteamNetworking.IsP2PPacketAvailable(out size, (int)channel))
		{
			byte[] data = new byte[size];
			uint readSize;
			CSteamID remoteID;
			if (!SteamNetworking.ReadP2PPacket(data, size, out readSize, out remoteID, (int)channel))
				break;

			Packet packet;
			using (MemoryStream stream = new MemoryStream(data, 0, (int)readSize))
			{
				packet = (Packet)new BinaryFormatter().Deserialize(stream);
			}

			if (packet.packetType == PacketType.Single)
			{
				Packet_Single single = (Packet_Single)packet;
				HandleMessage(single.message, remoteID, single.sendType, channel);
			}
			else
			{
				Packet_Multiple multiple = (Packet_Multiple)packet;
				for (int i = 0; i < multiple.messages.Length; i++)
				{
					HandleMessage(multiple.messages[i], remoteID, multiple.sendType, channel);
				}
			}
		}
	}

	/// <summary>
	/// Gives the message to the behaviour with its object and behaviour index. When the host acts on a
	/// message from a client, it passes it on to every client.
	/// </summary>
	private void HandleMessage(Message message, CSteamID remoteID, EP2PSend sendType, NetworkChannel channel)
	{
		Message_NetworkBehaviour msg = message as Message_NetworkBehaviour;
		if (msg == null)
			return;

		if (msg.type == Messages.CreatePlayer)
		{
			OnCreatePlayerMessage((Message_Player_Create)msg, remoteID);
			return;
		}

		MonoBehaviour_Network behaviour = NetworkUpdateManager.GetBehaviour(msg.objectIndex, msg.behaviourIndex);
		if (behaviour == null)
			return;

		if (behaviour.Deserialize(msg, remoteID) && IsHost && remoteID != LocalSteamID)
		{
			RPC(msg, Target.Other, sendType, channel);
		}
	}

	#endregion
}
