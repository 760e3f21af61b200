using System;

/// <summary>
/// A message addressed to one networked behaviour, found on the receiving side by its object and
/// behaviour index.
/// </summary>
[Serializable]
public class Message_NetworkBehaviour : Message
{
	public uint objectIndex;
	public uint behaviourIndex;

	public Message_NetworkBehaviour(Messages type, MonoBehaviour_Network behaviour) : base(type)
	{
		objectIndex = behaviour.ObjectIndex;
		behaviourIndex = behaviour.BehaviourIndex;
	}
}
