using System;

/// <summary>The host's raft position, yaw and speed, sent to clients every network tick.</summary>
[Serializable]
public class Message_Raft : Message_NetworkBehaviour
{
	public float xPos;
	public float zPos;
	public float yRot;
	public float velocity;

	public Message_Raft(Messages type, MonoBehaviour_Network behaviour, Raft raft) : base(type, behaviour)
	{
		xPos = raft.transform.position.x;
		zPos = raft.transform.position.z;
		yRot = raft.transform.eulerAngles.y;
		velocity = raft.Velocity.sqrMagnitude;
	}
}
