/*
 * Feeds messages from one peer into a scene as if a remote player acted, then asserts that each
 * reaches its effect on that player, the shared world or the local player. Send delivers through
 * Relay and steps once. Select sends a selection and steps again, so the remote player's tool is
 * in hand before the messages that need it. The second test runs as a client and checks that a
 * respawn start echoed back by the host is not sent a second time.
 */
using Steamworks;
using UnityEngine;
using Xunit;

public class RemotePlayerTests
{
	static readonly CSteamID Peer = new CSteamID(42);

	static void Send(Message message)
	{
		Relay.Deliver(Peer, message);
		Engine.Step();
	}

	/// <summary>
	/// The extra step gives the selection another frame before the next message arrives.
	/// </summary>
	static void Select(Network_Player remote, string itemName)
	{
		Send(new Message_SelectItem(Messages.SelectItem, remote.PlayerItemManager, ItemManager.GetItemByName(itemName).UniqueIndex));
		Engine.Step();
	}

	[Fact]
	public void Remote_player_actions_reach_their_effects()
	{
		GameScene scene = GameScene.Build();
		for (int x = -1; x <= 1; x++)
			scene.PlaceBlock("Block_Foundation", x, 0);
		Bed bed = (Bed)scene.PlaceBlock("Block_Bed", 0, 1);
		Block sign = scene.PlaceBlock("Block_Sign", 1, 1);
		Network_Player remote = NetworkTests.CreateRemotePlayer(scene);
		Network_Player local = scene.LocalPlayer;

		Send(new Message_NetworkBehaviour(Messages.PlayerKilled, remote));
		Assert.True(remote.PlayerScript.IsDead);
		// Each player has its own animator values.
		Assert.True(remote.Animator.anim.GetBool("Dead"));
		Assert.False(local.Animator.anim.GetBool("Dead"));
		// StartCarry is sent on the local player's behaviour with the peer's id. The remote player
		// is the one who becomes carried, by the local player.
		Send(new Message_NetworkBehaviour_SteamID(Messages.RessurectComponent_StartCarry, local, Peer));
		Assert.True(remote.RessurectComponent.BeingCarried);
		Assert.Same(local, remote.RessurectComponent.CarriedByPlayer);
		Send(new Message_NetworkBehaviour(Messages.RessurectComponent_StopCarry, local));
		Assert.False(remote.RessurectComponent.BeingCarried);
		Send(new Message_NetworkBehaviour_SteamID(Messages.RessurectComponent_StartCarry, local, Peer));
		// Placing the carried player in the bed ends the carry and puts the remote player at the
		// bed's sleep position.
		Send(new Message_Bed_Enter(Messages.RessurectComponent_PlaceInBed, local, bed.ObjectIndex));
		Assert.False(remote.RessurectComponent.BeingCarried);
		Assert.True(Vector3.Distance(bed.SleepPosition, remote.transform.position) < 0.01f);

		Send(new Message_NetworkBehaviour(Messages.Respawn_Start, remote));
		Send(new Message_NetworkBehaviour(Messages.Respawn_Complete, remote));
		Assert.False(remote.PlayerScript.IsDead);

		Send(new Message_Bed_Enter(Messages.Bed_Enter, remote, bed.ObjectIndex));
		Assert.True(remote.BedComponent.Sleeping);
		Assert.True(bed.Occupied);
		Send(new Message_NetworkBehaviour(Messages.Bed_Exit, remote));
		Assert.False(remote.BedComponent.Sleeping);

		float hunger = remote.Stats.stat_hunger.Value = 50f;
		Send(new Message_Consume(Messages.Consume, remote, ItemManager.GetItemByName("Potato").UniqueIndex));
		Assert.Equal(hunger + 20f, remote.Stats.stat_hunger.Value);

		// The remote player holds its brush first, as its selection message says.
		Select(remote, "PaintBrush");
		Assert.IsType<PaintBrush>(remote.PlayerItemManager.SelectedTool);
		Block painted = BlockCreator.GetPlacedBlocks()[0];
		// A colour built from unique index 2 leaves the block reporting index 2.
		Send(new Message_PaintBlock(Messages.PaintBlock, remote, painted.ObjectIndex, ColorPicker.GetColorFromUniqueIndex(2)));
		Assert.Equal(2u, painted.GetUniqueColorIndex());

		Send(new Message_TextWriter_Write(Messages.TextWriter_Write, remote, sign.ObjectIndex, "Hello"));
		Assert.Equal("Hello", sign.GetComponent<TextWriterObject>().textMesh.text);

		GameObject hat = local.PlayerEquipment.equipmentModels[0];
		GameObject remoteHat = remote.PlayerEquipment.equipmentModels[0];
		// Equipment index 0 shows only on the remote player's model, not on the local player's.
		Send(new Message_Equipment(Messages.Equipment_Equip, remote, 0));
		Assert.True(remoteHat.activeSelf);
		Assert.False(hat.activeSelf);
		Send(new Message_Equipment(Messages.Equipment_UnEquip, remote, 0));
		Assert.False(remoteHat.activeSelf);

		Block removed = BlockCreator.GetPlacedBlocks()[2];
		Send(new Message_BlockCreator_RemoveBlock(Messages.Axe_RemoveBlock, remote, removed.ObjectIndex));
		Assert.DoesNotContain(removed, BlockCreator.GetPlacedBlocks());

		Select(remote, "Paddle");
		Vector3 raftVelocity = scene.raftBody.velocity;
		Send(new Message_Paddle(Messages.Paddle, remote, Vector3.zero, Vector3.right, 5f));
		// A stroke of force 5 along +x raises the raft's x velocity by more than 3 within one
		// step.
		Assert.True(scene.raftBody.velocity.x > raftVelocity.x + 3f);

		// An axe hit on a tree harvests it into the hitting player's inventory.
		GameObject treeObject = new GameObject("Tree");
		Tree tree = treeObject.AddComponent<Tree>();
		tree.yield = new Cost { item = ItemManager.GetItemByName("Plank"), amount = 2 };
		PickupItem_Networked treePickup = treeObject.AddComponent<PickupItem_Networked>();
		// This step gives the tree's pickup an object index before the hit message names it.
		Engine.Step();
		Send(new Message_AxeHit(Messages.AxeHit, remote, Peer, Vector3.zero, Vector3.up, (int)treePickup.ObjectIndex));
		Assert.Equal(2, remote.Inventory.GetItemCount("Plank"));
		Assert.Equal(0, local.Inventory.GetItemCount("Plank"));

		// The bait thrown by the remote player's animation gets the host's index and counts as placed.
		Select(remote, "SharkBait");
		remote.SharkBaitThrower.OnThrowBait();
		Block bait = remote.SharkBaitThrower.currentSharkBait;
		Send(new Message_SharkBait(Messages.Shark_Bait, remote, 0));
		Assert.NotEqual(0u, bait.ObjectIndex);
		Assert.Contains(bait, BlockCreator.GetPlacedBlocks());

		Send(new Message_Blueprint(Messages.Blueprint_Switch, remote, ItemManager.GetItemByName("Block_Bed").UniqueIndex));
		Assert.Same(ItemManager.GetItemByName("Block_Bed"), remote.BlueprintComponent.CurrentBlueprint);

		Send(new Message_NetworkBehaviour_Physics_Initialize(Messages.BeachBall_Initialize, remote, new Vector3(0f, 3f, 0f), Vector3.up * 4f, false, 0, 0));
		Rigidbody ball = System.Array.Find(Object.FindObjectsOfType<Rigidbody>(), body => body.name == "BeachBall(Clone)");
		Assert.True(ball.velocity.y > 2f);

		Message_Equipment_Create wearing = new Message_Equipment_Create(Messages.Equipment_Create, remote, remote.PlayerEquipment);
		// The equipped indexes are overwritten so that the delivered create message wears index 1.
		wearing.equippedIndexes = new[] { 1 };
		Send(wearing);
		Assert.True(remote.PlayerEquipment.equipmentModels[1].activeSelf);

		Select(remote, "Bow");
		// A shot from the remote bow flies from the pool, and its hit lands where the message says.
		Send(new Message_NetworkBehaviour_Physics_Initialize(Messages.Bow_Shoot, remote, new Vector3(0f, 2f, 0f), Vector3.forward * 10f, false, 0, 0));
		Arrow arrow = null;
		foreach (Arrow candidate in PoolManager.Transform.GetComponentsInChildren<Arrow>())
			arrow = candidate;
		Assert.NotNull(arrow);
		Assert.True(arrow.GetComponent<Rigidbody>().velocity.z > 5f);
		// Arrow_Hit places the arrow at the hit point and makes its body kinematic.
		Send(new Message_Arrow_Hit(Messages.Arrow_Hit, remote, arrow.pickupItem.ObjectIndex, new Vector3(0f, 1f, 9f), new Vector3(0f, 90f, 0f)));
		Assert.True(Vector3.Distance(new Vector3(0f, 1f, 9f), arrow.transform.position) < 0.01f);
		Assert.True(arrow.GetComponent<Rigidbody>().isKinematic);
	}

	[Fact]
	public void Respawn_start_echoed_back_to_its_player_sends_nothing_again()
	{
		GameScene scene = GameScene.Build(asHost: false);
		Network_Player local = scene.LocalPlayer;
		CSteamID host = scene.network.HostID;
		// The host gives the client's player its indexes.
		Message_Player_Create create = new Message_Player_Create(Messages.CreatePlayer, local, SteamRelay.LocalID, new RGD_Settings_Character(), false);
		// Index 100 for both the object and the behaviour gives the local player indexes that the
		// host's later messages can name.
		create.objectIndex = create.behaviourIndex = 100;
		Relay.Deliver(host, create);
		Engine.Step();
		local.PlayerScript.Kill();
		local.PlayerScript.StartRespawn(null);
		// Kill followed by StartRespawn sends Respawn_Start to the host. Reading it here takes it
		// off the queue before the echo.
		Assert.Contains(Relay.Sent(host), m => m.type == Messages.Respawn_Start);

		// When the host echoes Respawn_Start back, no second one may be sent. The 2.5-second run
		// then completes the respawn.
		Relay.Deliver(host, new Message_NetworkBehaviour(Messages.Respawn_Start, local));
		Engine.Step();
		Assert.DoesNotContain(Relay.Sent(host), m => m.type == Messages.Respawn_Start);
		Engine.Run(2.5f);
		Assert.False(local.PlayerScript.IsDead);
	}
}
