using System.Collections.Generic;
using Steamworks;

/// <summary>
/// Base for behaviours that talk over the network. A behaviour is found on every peer by its object
/// index and behaviour index, and collects the messages it wants sent with AddMessage.
/// </summary>
public class MonoBehaviour_Network : MonoBehaviour_ID
{
	// Behaviour Identifier.
	private uint behaviourIndex;

	public uint BehaviourIndex
	{
		get
		{
			return behaviourIndex;
		}
		set
		{
			behaviourIndex = value;
		}
	}

	/// <summary>Messages added by the Serialize methods, waiting to be sent.</summary>
	private List<Message> messages = new List<Message>();

	public void AddMessage(Message message)
	{
		messages.Add(message);
	}

	/// <summary>Returns the waiting messages and empties the list.</summary>
	public List<Message> TakeMessages()
	{
		List<Message> taken = messages;
		messages = new List<Message>();
		return taken;
	}

	/// <summary>Adds the messages a joining peer needs to recreate this behaviour's state.</summary>
	public virtual void Serialize_Create()
	{

	}

	/// <summary>Adds the messages sent every network tick.</summary>
	public virtual void Serialize_Update()
	{

	}

	/// <summary>
	/// Handles a message addressed to this behaviour. Returns true when it was acted on; the host then
	/// passes it on to the other peers.
	/// </summary>
	public virtual bool Deserialize(Message_NetworkBehaviour msg, CSteamID remoteID)
	{
		return false;
	}
}
