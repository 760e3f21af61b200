/*
 * Adds a Steam user ID to a behaviour message, keeping only its raw ulong and rebuilding a
 * CSteamID each time the property is read.
 */
using System;
using Steamworks;

[Serializable]
public class Message_NetworkBehaviour_SteamID : Message_NetworkBehaviour
{
	private ulong steamID;

	public Message_NetworkBehaviour_SteamID(Messages type, MonoBehaviour_Network behaviour, CSteamID steamID) : base(type, behaviour)
	{
		SteamID = steamID;
	}

	public CSteamID SteamID
	{
		get { return new CSteamID(steamID); }
		set { steamID = value.m_SteamID; }
	}
}
