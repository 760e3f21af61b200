using UnityEngine;

/// <summary>
/// Throws shark bait. The throw animation's event (<see cref="OnThrowBait"/>) makes the bait on every
/// peer; the local player then tells the others so the bait gets an object index and joins the placed blocks.
/// </summary>
public class SharkBaitThrower : UsableTool
{
	[SerializeField]
	private Block sharkBaitPrefab;

	[SerializeField]
	private Transform throwPoint;

	[SerializeField]
	private float throwForce = 8f;

	/// <summary>The bait thrown last, waiting for its object index.</summary>
	[HideInInspector]
	public Block currentSharkBait;

	protected override void OnToolUse()
	{
		if (playerNetwork.IsLocalPlayer)
			playerAnimator.SetAnimation(PlayerAnimation.Trigger_ItemHitTrigger);
	}

	/// <summary>Animation event: the bait leaves the hand.</summary>
	public void OnThrowBait()
	{
		currentSharkBait = Instantiate(sharkBaitPrefab, throwPoint.position, throwPoint.rotation);
		currentSharkBait.gameObject.SetActive(true);
		Rigidbody body = currentSharkBait.GetComponent<Rigidbody>();
		if (body != null)
			body.AddForce(throwPoint.forward * throwForce, ForceMode.Impulse);

		if (!playerNetwork.IsLocalPlayer)
			return;

		playerNetwork.Inventory.RemoveItem(currentSharkBait.buildableItem.UniqueName, 1);

		Message_SharkBait msg = new Message_SharkBait(Messages.Shark_Bait, playerNetwork, 0);
		if (Dravelin_Network.IsHost)
		{
			currentSharkBait.ObjectIndex = msg.sharkBaitObjectIndex = SaveAndLoad.GetUniqueObjectIndex();
			BlockCreator.GetPlacedBlocks().Add(currentSharkBait);
			playerNetwork.Network.RPC(msg, Target.Other, Steamworks.EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
		}
		else
			playerNetwork.SendP2P(msg);
	}
}

[System.Serializable]
public class Message_SharkBait : Message_NetworkBehaviour
{
	public uint sharkBaitObjectIndex;

	public Message_SharkBait(Messages type, MonoBehaviour_Network behaviour, uint sharkBaitObjectIndex) : base(type, behaviour)
	{
		this.sharkBaitObjectIndex = sharkBaitObjectIndex;
	}
}
