/*
 * Swings the axe for the local player and turns a hit into a message. A raycast within hitRange
 * picks a tree before a block. The host harvests the tree into the player's inventory with chips
 * and sound, or removes the block, then forwards the message to the others. A client only sends it
 * to the host. The messages carry the hit point, the normal and the object indexes.
 */
using Steamworks;
using UnityEngine;

/// <summary>Chops trees (their yield goes to the player) and takes down blocks.</summary>
public class Axe : UsableTool
{
	[SerializeField]
	private float hitRange = 3f;

	[SerializeField, FMODUnity.EventRef]
	private string eventRef_hit;

	/// <summary>Local player swings: a tree at the cursor is hit, else a block is removed.</summary>
	protected override void OnToolUse()
	{
		if (!playerNetwork.IsLocalPlayer)
			return;

		// The animation plays before the raycast, so a swing at nothing still animates.
		playerAnimator.SetAnimation(PlayerAnimation.Trigger_ItemHitTrigger);

		if (!Helper.HitAtCursor(out RaycastHit hit, hitRange))
			return;

		Message_NetworkBehaviour msg = null;
		Tree tree = hit.transform.GetComponentInParent<Tree>();
		Block block = hit.transform.GetComponentInParent<Block>();
		// A collider under both a Tree and a Block counts as a tree; the tree's index comes from
		// its PickupItem_Networked, cast to int.
		if (tree != null)
			msg = new Message_AxeHit(Messages.AxeHit, playerNetwork, playerNetwork.steamID, hit.point, hit.normal, (int)tree.GetComponent<PickupItem_Networked>().ObjectIndex);
		else if (block != null)
			msg = new Message_BlockCreator_RemoveBlock(Messages.Axe_RemoveBlock, playerNetwork, block.ObjectIndex);
		else
			return;

		if (Dravelin_Network.IsHost)
		{
			if (tree != null)
			{
				// Chips are parented to the player's parent transform so they travel with it.
				PlayEffect(playerNetwork.transform.parent, hit.point, hit.normal);
				tree.Harvest(playerNetwork.Inventory);
			}
			else
				DestroyBlock(block);

			// The host acts first, then forwards the same message.
			playerNetwork.Network.RPC(msg, Target.Other, EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
		}
		else
			playerNetwork.SendP2P(msg);
	}

	/// <summary>Chips and the hit sound where the axe struck, travelling with the parent (the raft) if given.</summary>
	public void PlayEffect(Transform parent, Vector3 hitPoint, Vector3 hitNormal)
	{
		GameObject clone = ParticleManager.PlaySystem("WoodChips", hitPoint, Quaternion.LookRotation(hitNormal));
		// Without a parent the chips stay where they spawned.
		if (clone != null && parent != null)
			clone.transform.SetParent(parent);

		FMODUnity.RuntimeManager.PlayOneShot(eventRef_hit, hitPoint);
	}

	/// <summary>
	/// Returns false only on null; otherwise BlockCreator removes the block from the placed list,
	/// tells listeners and destroys it.
	/// </summary>
	public bool DestroyBlock(Block block)
	{
		if (block == null)
			return false;

		BlockCreator.RemoveBlock(block);
		return true;
	}
}

[System.Serializable]
public class Message_AxeHit : Message_NetworkBehaviour
{
	private ulong steamID;
	private float xPoint, yPoint, zPoint;
	private float xNormal, yNormal, zNormal;

	/// <summary>Object index of the tree's pickup, -1 when no tree was hit.</summary>
	public int treeObjectIndex;

	public Message_AxeHit(Messages type, MonoBehaviour_Network behaviour, CSteamID steamID, Vector3 hitPoint, Vector3 hitNormal, int treeObjectIndex) : base(type, behaviour)
	{
		SteamID = steamID;
		HitPoint = hitPoint;
		HitNormal = hitNormal;
		this.treeObjectIndex = treeObjectIndex;
	}

	public CSteamID SteamID { get { return new CSteamID(steamID); } set { steamID = value.m_SteamID; } }
	public Vector3 HitPoint { get { return new Vector3(xPoint, yPoint, zPoint); } set { xPoint = value.x; yPoint = value.y; zPoint = value.z; } }
	public Vector3 HitNormal { get { return new Vector3(xNormal, yNormal, zNormal); } set { xNormal = value.x; yNormal = value.y; zNormal = value.z; } }
}

[System.Serializable]
public class Message_BlockCreator_RemoveBlock : Message_NetworkBehaviour
{
	public uint blockObjectIndex;

	public Message_BlockCreator_RemoveBlock(Messages type, MonoBehaviour_Network behaviour, uint blockObjectIndex) : base(type, behaviour)
	{
		this.blockObjectIndex = blockObjectIndex;
	}
}
