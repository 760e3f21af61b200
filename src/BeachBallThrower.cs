/*
 * Throws a networked beach ball from throwPoint along the camera. The host spawns the ball with
 * fresh object and behaviour indexes and forwards the message; a client only sends the message to
 * the host. Throw builds the ball from the message alone.
 */
using UnityEngine;

/// <summary>Throws a beach ball along the camera; the host gives the ball its indexes.</summary>
public class BeachBallThrower : UsableTool
{
	[SerializeField]
	private GameObject beachBallPrefab;

	[SerializeField]
	private Transform throwPoint;

	[SerializeField]
	private float throwForce = 10f;

	protected override void OnToolUse()
	{
		if (!playerNetwork.IsLocalPlayer)
			return;

		// Both indexes start at 0; the host sets them in Throw.
		Message_NetworkBehaviour_Physics_Initialize msg = new Message_NetworkBehaviour_Physics_Initialize(Messages.BeachBall_Initialize, playerNetwork, throwPoint.position, playerNetwork.CameraTransform.forward * throwForce, playerNetwork.Controller.HasRaftAsParent, 0, 0);

		if (Dravelin_Network.IsHost)
		{
			// Throw runs before the RPC so the forwarded message already carries the host's
			// indexes.
			Throw(msg);
			playerNetwork.Network.RPC(msg, Target.Other, Steamworks.EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
		}
		else
			playerNetwork.SendP2P(msg);
	}

	/// <summary>Makes the ball at the message's position and pushes it with its force.</summary>
	public bool Throw(Message_NetworkBehaviour_Physics_Initialize msg)
	{
		if (Dravelin_Network.IsHost)
		{
			// Only the host assigns indexes; elsewhere the ball keeps the numbers the message
			// brings.
			msg.physicsObjectIndex = SaveAndLoad.GetUniqueObjectIndex();
			msg.physicsBehaviourIndex = NetworkUpdateManager.GetUniqueBehaviourIndex();
		}

		GameObject ball = Instantiate(beachBallPrefab, msg.position.Value, Quaternion.identity);
		// Under lockedPivot the ball moves with the raft.
		if (msg.parentedToRaft)
			ball.transform.SetParent(SingletonGeneric<GameManager>.Singleton.lockedPivot);

		MonoBehaviour_Network network = ball.GetComponent<MonoBehaviour_Network>();
		if (network != null)
		{
			network.ObjectIndex = msg.physicsObjectIndex;
			network.BehaviourIndex = msg.physicsBehaviourIndex;
			NetworkUpdateManager.AddBehaviour(network);
		}

		ball.SetActive(true);
		Rigidbody body = ball.GetComponent<Rigidbody>();
		if (body != null)
			body.AddForce(msg.force.Value, ForceMode.Impulse);
		return true;
	}
}
