using System;
using UnityEngine;

/// <summary>
/// Starts a physics object (thrown or shot) on every peer. The host fills in the indexes the new
/// object is tracked under.
/// </summary>
[Serializable]
public class Message_NetworkBehaviour_Physics_Initialize : Message_NetworkBehaviour
{
	public SerializableVector3 position;
	public SerializableVector3 force;
	public bool parentedToRaft;
	public uint physicsObjectIndex;
	public uint physicsBehaviourIndex;

	public Message_NetworkBehaviour_Physics_Initialize(Messages type, MonoBehaviour_Network behaviour, Vector3 position, Vector3 force, bool parentedToRaft, uint physicsObjectIndex, uint physicsBehaviourIndex) : base(type, behaviour)
	{
		this.position = new SerializableVector3(position);
		this.force = new SerializableVector3(force);
		this.parentedToRaft = parentedToRaft;
		this.physicsObjectIndex = physicsObjectIndex;
		this.physicsBehaviourIndex = physicsBehaviourIndex;
	}
}
