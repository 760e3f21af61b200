/*
 * Holds the saved players keyed by the numeric steam id. The dictionary is written and read under
 * the "Players" entry.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// RGD For storing the players of a world, keyed by their steam id.
/// </summary>
[Serializable]
public class RGD_World : SerializableBehaviour
{
	/// <summary>
	/// SaveAndLoad.Save fills this with CSteamID.m_SteamID keys, and Load looks players up by the
	/// same number.
	/// </summary>
	public Dictionary<ulong, RGD_Player> players = new Dictionary<ulong, RGD_Player>();

	public RGD_World()
	{

	}

	public RGD_World(SerializationInfo info, StreamingContext sc) : base(info, sc)
	{
		foreach(SerializationEntry entry in info)
		{
			switch(entry.Name)
			{
				case "Players":
					players = (Dictionary<ulong, RGD_Player>) entry.Value;
					break;
			}
		}
	}

	public override void GetObjectData(SerializationInfo info, StreamingContext sc)
	{
		base.GetObjectData(info, sc);

		info.AddValue("Players", players);
	}

	[OnDeserializing]
	protected override void SetDefaults(StreamingContext sc)
	{
		base.SetDefaults(sc);

		// Runs before reading, so a file without a "Players" entry leaves this null;
		// SaveAndLoad.Load checks for that.
		players = null;
	}
}
