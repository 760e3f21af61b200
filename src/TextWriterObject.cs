/*
 * Shows a sign's text and shares each local edit: Write sets the text here first, then sends the
 * block's object index with the text, which TextWriterManager can turn back into the sign.
 */
using Steamworks;
using UnityEngine;

/// <summary>A sign on a block showing text the players write.</summary>
public class TextWriterObject : MonoBehaviour
{
	public TextMesh textMesh;

	public void SetText(string text)
	{
		textMesh.text = text;
	}

	/// <summary>The local player writes the text and tells the others.</summary>
	public void Write(string text)
	{
		Network_Player playerNetwork = ComponentManager<Network_Player>.Value;
		SetText(text);

		Message_TextWriter_Write msg = new Message_TextWriter_Write(Messages.TextWriter_Write, playerNetwork, GetComponent<Block>().ObjectIndex, text);
		// The host sends by RPC to the other players, and a client passes the message to SendP2P
		// instead.
		if (Dravelin_Network.IsHost)
			playerNetwork.Network.RPC(msg, Target.Other, EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
		else
			playerNetwork.SendP2P(msg);
	}
}

[System.Serializable]
public class Message_TextWriter_Write : Message_NetworkBehaviour
{
	public uint blockObjectIndex;
	public string text;

	public Message_TextWriter_Write(Messages type, MonoBehaviour_Network behaviour, uint blockObjectIndex, string text) : base(type, behaviour)
	{
		this.blockObjectIndex = blockObjectIndex;
		this.text = text;
	}
}
