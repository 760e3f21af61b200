using System.Collections;
using UnityEngine;

/// <summary>
/// The player's life: death, respawn and the references the controller reads (mouse-look scripts,
/// the character controller's collider).
/// </summary>
public class Player : MonoBehaviour
{
	/// <summary>How far the player reaches with tools and hands.</summary>
	public static float UseDistance = 3f;

	/// <summary>True while the local player is dead.</summary>
	public static bool LocalPlayerIsDead
	{
		get
		{
			Player localPlayer = ComponentManager<Player>.Value;
			return localPlayer != null && localPlayer.IsDead;
		}
	}

	public bool IsDead { get; private set; }

	/// <summary>Turns the player around (yaw), on this object.</summary>
	public MouseLook mouseLookXScript;

	/// <summary>Tilts the view (pitch), on the player pivot.</summary>
	public MouseLook mouseLookYScript;

	[HideInInspector]
	public Collider characterControllerCollider;

	[SerializeField]
	private float respawnTime = 2f;

	private Network_Player playerNetwork;

	void Awake()
	{
		playerNetwork = GetComponent<Network_Player>();
		characterControllerCollider = GetComponent<CharacterController>();
	}

	/// <summary>Kills the player. The local player tells the others unless restored from a save.</summary>
	public void Kill(bool fromSave = false)
	{
		if (IsDead)
			return;

		IsDead = true;
		playerNetwork.Animator.anim.SetBool("Dead", true);

		if (playerNetwork.IsLocalPlayer && !fromSave)
			SendMessageToOthers(Messages.PlayerKilled);
	}

	/// <summary>
	/// Moves the dead player to the bed (or a spot on the raft); the local player tells the others and
	/// comes back to life after a while, unless the respawn came from the network.
	/// </summary>
	public void StartRespawn(Bed bed, bool fromNetwork = false)
	{
		if (bed != null)
			transform.position = bed.SleepPosition;
		else
			playerNetwork.SetToValidSpawnPoint();
		HoldNetworkPosition();

		playerNetwork.Animator.anim.SetBool("Dead", false);

		if (playerNetwork.IsLocalPlayer && !fromNetwork)
		{
			SendMessageToOthers(Messages.Respawn_Start);
			StartCoroutine(CompleteRespawn());
		}
	}

	public void OnRespawnComplete()
	{
		IsDead = false;
		playerNetwork.Stats.ResetStats();
		characterControllerCollider.enabled = true;
		playerNetwork.Controller.yVelocity = 0;
		playerNetwork.Controller.enabled = true;
	}

	/// <summary>Clears the fall and parents the player to what it stands on.</summary>
	public void MakeUnStuck()
	{
		playerNetwork.Controller.yVelocity = 0;
		playerNetwork.Controller.SetCorrectGroundParent();
	}

	/// <summary>After a teleport, a remote copy stays here instead of easing back to the last sent position.</summary>
	public void HoldNetworkPosition()
	{
		PersonController controller = playerNetwork.Controller;
		controller.SetNetworkPosition(controller.HasRaftAsParent ? transform.localPosition : transform.position);
	}

	private IEnumerator CompleteRespawn()
	{
		yield return new WaitForSeconds(respawnTime);

		OnRespawnComplete();
		SendMessageToOthers(Messages.Respawn_Complete);
	}

	private void SendMessageToOthers(Messages type)
	{
		Message_NetworkBehaviour msg = new Message_NetworkBehaviour(type, playerNetwork);
		if (Dravelin_Network.IsHost)
			playerNetwork.Network.RPC(msg, Target.Other, Steamworks.EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
		else
			playerNetwork.SendP2P(msg);
	}
}
