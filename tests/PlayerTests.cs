/*
 * Exercises the local player's movement, view and held tools by setting input keys and axes,
 * stepping the engine, and asserting on transforms, controller state, slot uses and messages for
 * peers. OnRaft builds a 3 x 3 foundation raft and lets the player settle on it. Hold fills a
 * hotbar slot and presses that slot's number key, Press holds a key for one step and releases it
 * for another, and Uses reads what a slot has left. A key or axis stays set until it is reset, so
 * each test zeroes what it set before its next stage.
 */
using FMODUnity;
using Steamworks;
using UltimateWater;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	/// <summary>A 3 x 3 raft with the local player standing in its middle.</summary>
	static GameScene OnRaft(out Network_Player player)
	{
		GameScene scene = GameScene.Build();
		for (int x = -1; x <= 1; x++)
			for (int z = -1; z <= 1; z++)
				scene.PlaceBlock("Block_Foundation", x, z);
		player = scene.LocalPlayer;
		// From local y 1 over the centre block, the two-second run lets the player come to rest on
		// the raft before the test begins.
		player.transform.localPosition = new Vector3(0f, 1f, 0f);
		Engine.Run(2f);
		return scene;
	}

	/// <summary>Puts the item in a hotbar slot and selects it with its number key.</summary>
	static UsableTool Hold(Network_Player player, string itemName, int slot = 1, int uses = 10)
	{
		player.Inventory.GetSlot(slot).SetItem(new ItemInstance(ItemManager.GetItemByName(itemName), 1, uses));
		// Number keys count slots from zero: for the default slot 1, KeyCode.Alpha1 + 1 is Alpha2.
		Press(KeyCode.Alpha1 + slot);
		return player.PlayerItemManager.SelectedTool;
	}

	/// <summary>
	/// The key is down for one step and up for the next, so code watching for a key going down or
	/// coming up sees exactly one press.
	/// </summary>
	static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		Engine.Step();
		Input.SetKey(key, false);
		Engine.Step();
	}

	static int Uses(Network_Player player, int slot = 1)
	{
		Slot s = player.Inventory.GetSlot(slot);
		return s.IsEmpty ? 0 : s.itemInstance.Uses;
	}

	[Fact]
	public void Player_walks_sprints_jumps_and_rides_the_raft()
	{
		GameScene scene = OnRaft(out Network_Player player);
		// Local z -1.5 puts the player over the back row. Half a second lets it land and take the
		// raft's locked pivot as parent.
		player.transform.localPosition = new Vector3(0f, 1f, -1.5f);
		Engine.Run(0.5f);
		Assert.True(player.Controller.HasRaftAsParent);
		Assert.Same(scene.gameManager.lockedPivot, player.transform.parent);
		float groundY = player.transform.position.y;

		Input.SetAxis("Walk", 1f);
		float z = player.transform.position.z;
		Engine.Run(0.5f);
		// The raft's own drift over the same 0.5 s is subtracted, so the range checks only the
		// walk. 1.3 to 1.6 units in half a second is 2.6 to 3.2 units per second.
		Assert.InRange(player.transform.position.z - z - scene.raft.Velocity.z * 0.5f, 1.3f, 1.6f);
		Input.SetKey(KeyCode.LeftShift, true);
		z = player.transform.position.z;
		Engine.Run(0.1f);
		// More than normalSpeed × 0.15 in 0.1 s means sprinting covers over 1.5 times the normal
		// speed.
		Assert.True(player.transform.position.z - z > player.Controller.normalSpeed * 0.15f);
		Input.SetKey(KeyCode.LeftShift, false);
		Input.SetAxis("Walk", 0f);

		Input.SetKey(KeyCode.Space, true);
		Engine.Run(0.2f);
		Input.SetKey(KeyCode.Space, false);
		Assert.True(player.transform.position.y > groundY + 0.5f);
		Engine.Run(1.5f);
		Assert.Equal(groundY, player.transform.position.y, 1);

		// Walking off the raft's edge leaves it: the player drops into the water and swims.
		Input.SetAxis("Walk", 1f);
		Engine.Run(3f);
		Input.SetAxis("Walk", 0f);
		Engine.Run(1f);
		Assert.False(player.Controller.HasRaftAsParent);
		Assert.Equal(ControllerType.Water, player.Controller.controllerType);
	}

	[Fact]
	public void Player_dives_surfaces_and_jumps_out_of_the_water()
	{
		GameScene scene = GameScene.Build();
		Network_Player player = scene.LocalPlayer;
		player.transform.position = new Vector3(0f, -1f, 0f);
		Engine.Run(1f);
		Assert.Equal(ControllerType.Water, player.Controller.controllerType);
		Assert.Equal(SubmersionState.Full, player.Controller.SubmersionState);

		// Holding Control must sink the player by more than a unit in one second with the swim
		// sound playing.
		Input.SetKey(KeyCode.LeftControl, true);
		float y = player.transform.position.y;
		Engine.Run(1f);
		Input.SetKey(KeyCode.LeftControl, false);
		Assert.True(player.transform.position.y < y - 1f);
		Assert.True(GameScene.Get<StudioEventEmitter>(player.Controller, "eventEmitter_swim").IsPlaying());

		Input.SetKey(KeyCode.Space, true);
		Engine.Run(5f);
		Input.SetKey(KeyCode.Space, false);
		Engine.Step();
		Assert.Equal(SubmersionState.None, player.Controller.SubmersionState);
		Assert.True(player.Camera.transform.position.y > 0f);

		// Pressing jump at the surface hands the player to the ground controller with upward
		// velocity, which is how it leaves the water.
		Press(KeyCode.Space);
		Assert.Equal(ControllerType.Ground, player.Controller.controllerType);
		Assert.True(player.Controller.yVelocity > 0f);
	}

	[Fact]
	public void Ladder_trigger_makes_the_player_climb_and_steps_play_sounds()
	{
		GameScene scene = OnRaft(out Network_Player player);
		StudioEventEmitter footstep = GameScene.Get<StudioEventEmitter>(player.Controller, "eventEmitter_footstep");
		Input.SetAxis("Walk", 0.5f);
		Engine.Run(0.5f);
		Assert.True(footstep.IsPlaying());
		Assert.Equal(1f, footstep.GetParameter("material"));

		// Walking off a ledge snaps down onto the ground below instead of falling.
		Input.SetAxis("Walk", 0f);
		Engine.Step();
		float groundY = player.transform.position.y;
		// After a lift of half a unit, a single step must bring the player back to the ground
		// height, so the snap happens within one frame.
		player.transform.position += Vector3.up * 0.5f;
		Engine.Step();
		Assert.Equal(groundY, player.transform.position.y, 2);

		Input.SetAxis("Walk", 0.5f);
		BoxCollider ladder = new GameObject("Ladder").AddComponent<BoxCollider>();
		ladder.gameObject.tag = "Ladder";
		ladder.isTrigger = true;
		float y = player.transform.position.y;
		// SendMessage calls the player's trigger handlers directly with the ladder collider rather
		// than waiting for a physics contact; walk input then moves the player upward.
		player.gameObject.SendMessage("OnTriggerStay", ladder);
		Engine.Run(0.5f);
		Assert.True(player.Controller.climbing);
		Assert.True(player.transform.position.y > y + 0.5f);
		player.gameObject.SendMessage("OnTriggerExit", ladder);
		Assert.False(player.Controller.climbing);
		Input.SetAxis("Walk", 0f);
	}

	[Fact]
	public void Mouse_turns_the_view_by_sensitivity_with_pitch_clamped_and_inverted()
	{
		GameScene scene = GameScene.Build();
		Network_Player player = scene.LocalPlayer;
		scene.settings.controls.MouseSensitivity = 2f;
		Input.SetAxis("Mouse X", 10f);
		Engine.Step();
		Input.SetAxis("Mouse X", 0f);
		// 10 × sensitivity 2 gives 20 degrees of yaw.
		Assert.Equal(20f, player.transform.eulerAngles.y, 1);

		Input.SetAxis("Mouse Y", 100f);
		Engine.Step();
		Input.SetAxis("Mouse Y", 0f);
		// Mouse Y 100 × 2 would pitch 200 degrees upward but stops at 60. DeltaAngle turns Unity's
		// 0 to 360 euler reading into the signed -60.
		Assert.Equal(-60f, Mathf.DeltaAngle(0f, player.playerPivot.localEulerAngles.x), 1);

		GameScene.Get<UnityEngine.UI.Toggle>(scene.settings.controls, "mouseInvertYToggle").isOn = true;
		Input.SetAxis("Mouse Y", 10f);
		Engine.Step();
		Input.SetAxis("Mouse Y", 0f);
		// Inverted, Mouse Y 10 pitches down by 10 × 2 = 20 degrees, taking -60 to -40.
		Assert.Equal(-40f, Mathf.DeltaAngle(0f, player.playerPivot.localEulerAngles.x), 1);

		scene.canvas.OpenMenu(MenuType.PauseMenu);
		Input.SetAxis("Mouse X", 10f);
		Engine.Step();
		Input.SetAxis("Mouse X", 0f);
		Assert.Equal(20f, player.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void Selecting_a_hotbar_slot_selects_its_tool()
	{
		GameScene scene = GameScene.Build();
		Network_Player player = scene.LocalPlayer;
		CSteamID peer = new CSteamID(42);
		scene.network.OnPeerJoined(peer);
		Relay.Sent(peer);
		UsableTool paddle = Hold(player, "Paddle", 1);
		Assert.IsType<Paddle>(paddle);
		Assert.True(paddle.gameObject.activeSelf);
		// Selecting a tool tells peers the UniqueIndex of its item.
		Assert.Contains(Relay.Sent(peer), m => m is Message_SelectItem select && select.itemIndex == ItemManager.GetItemByName("Paddle").UniqueIndex);

		UsableTool spear = Hold(player, "Spear", 2);
		Assert.IsType<Spear>(spear);
		Assert.True(spear.gameObject.activeSelf);
		Assert.False(paddle.gameObject.activeSelf);

		Press(KeyCode.Alpha4);
		Assert.Null(player.PlayerItemManager.SelectedTool);
		Assert.False(spear.gameObject.activeSelf);

		// A tool put into the selected slot comes into the hand and leaves it when taken out.
		Press(KeyCode.Alpha1);
		// Slots 1 and 2 are filled, and the assertion relies on the axe landing in the selected
		// slot 0.
		player.Inventory.AddItem("Axe", 1);
		Engine.Step();
		Assert.IsType<Axe>(player.PlayerItemManager.SelectedTool);
		player.Inventory.RemoveItem("Axe", 1);
		Engine.Step();
		Assert.Null(player.PlayerItemManager.SelectedTool);
	}

	[Fact]
	public void Bow_charges_with_arrows_and_shoots_one_from_the_pool()
	{
		GameScene scene = GameScene.Build();
		Network_Player player = scene.LocalPlayer;
		Bow bow = (Bow)Hold(player, "Bow");
		UnityEngine.UI.Image loadCircle = GameScene.Get<UnityEngine.UI.Image>(scene.canvas, "loadCircle");

		Input.SetKey(KeyCode.Mouse0, true);
		Engine.Run(0.5f);
		Assert.False(loadCircle.gameObject.activeSelf);
		Input.SetKey(KeyCode.Mouse0, false);
		Engine.Step();

		player.Inventory.AddItem("Arrow_Stone", 3);
		Input.SetKey(KeyCode.Mouse0, true);
		Engine.Run(0.5f);
		Assert.True(loadCircle.gameObject.activeSelf);
		Assert.InRange(loadCircle.fillAmount, 0.4f, 0.6f);
		Assert.True(PlayerItemManager.IsBusy);
		Input.SetKey(KeyCode.Mouse0, false);
		Engine.Step();

		Arrow arrow = null;
		// The loop keeps the last Arrow under the pool, and that arrow is taken as the one just
		// fired.
		foreach (Arrow candidate in PoolManager.Transform.GetComponentsInChildren<Arrow>())
			arrow = candidate;
		Assert.NotNull(arrow);
		// The shot spends one arrow, 3 down to 2, and one bow use, 10 down to 9. The arrow's
		// pickup must also be tracked under its object index.
		Assert.Equal(2, player.Inventory.GetItemCount("Arrow_Stone"));
		Assert.Equal(9, Uses(player));
		Vector3 forward = player.Camera.transform.forward;
		Assert.True(Vector3.Dot(arrow.GetComponent<Rigidbody>().velocity, forward) > 5f);
		Assert.Same(arrow.pickupItem, PickupObjectManager.GetTrackedItemFromIndex(arrow.pickupItem.ObjectIndex));
	}

	[Fact]
	public void Spear_hit_damages_an_entity_more_at_the_head_and_harvests_a_dead_shark()
	{
		GameScene scene = GameScene.Build();
		Network_Player player = scene.LocalPlayer;
		Spear spear = (Spear)Hold(player, "Spear");
		// The press only starts the hit animation. OnSpearHit is then called directly each time to
		// do the work the animation would.
		Press(KeyCode.Mouse0);
		Assert.True(player.Animator.anim.GetBool("ItemHitTrigger"));
		Transform camera = player.CameraTransform;
		GameObject sharkObject = new GameObject("Shark");
		sharkObject.layer = LayerMask.NameToLayer("Entity");
		sharkObject.transform.position = camera.position + camera.forward * 2f;
		sharkObject.AddComponent<BoxCollider>();
		Shark shark = sharkObject.AddComponent<Shark>();
		shark.yield.Add(new Cost { item = ItemManager.GetItemByName("Plank"), amount = 2 });

		spear.OnSpearHit();
		Assert.Equal(95f, shark.health);
		Assert.Equal(9, Uses(player));

		sharkObject.tag = "Entity_Head";
		spear.OnSpearHit();
		// A head-tagged hit takes 15 health, from 95 to 80.
		Assert.Equal(80f, shark.health);

		sharkObject.tag = "Untagged";
		shark.health = 1f;
		spear.OnSpearHit();
		Assert.Equal(SharkState.Dead, shark.state);
		// Hitting the dead shark moves its 2-plank yield into the inventory and empties the yield
		// list.
		spear.OnSpearHit();
		Assert.Equal(2, player.Inventory.GetItemCount("Plank"));
		Assert.Empty(shark.yield);

		// The shark is now 7 units away. From 9 uses after the first hit, the four later swings
		// end at 6, so one of them spent no use.
		sharkObject.transform.position += camera.forward * 5f;
		spear.OnSpearHit();
		Assert.Equal(6, Uses(player));
	}

	[Fact]
	public void Paddle_pushes_the_raft_along_the_player_only_when_allowed()
	{
		GameScene scene = OnRaft(out Network_Player player);
		Paddle paddle = (Paddle)Hold(player, "Paddle", 1, 5);
		Press(KeyCode.Mouse0);
		Assert.True(player.Animator.anim.GetBool("ItemHitTrigger"));
		// Anchoring the raft to the player holds its drift back for three seconds, so the paddle's
		// push shows clearly in the x velocity.
		scene.raft.AddAnchor(player.transform, false);
		Engine.Run(3f);
		player.transform.eulerAngles = new Vector3(0f, 90f, 0f);
		float x = scene.raftBody.velocity.x;
		paddle.gameObject.SendMessage("OnPaddle");
		Engine.Step();
		Assert.True(scene.raftBody.velocity.x > x + 1f);
		Assert.Equal(4, Uses(player));
		Assert.Contains(scene.raft.GetComponentsInChildren<ParticleSystemHider>(), h => h.gameObject.activeSelf);

		// A pitch of 340 is 20 degrees upward. A stroke made with this aim is refused and spends
		// no use.
		player.playerPivot.localEulerAngles = new Vector3(340f, 0f, 0f);
		paddle.gameObject.SendMessage("OnPaddle");
		Assert.Equal(4, Uses(player));
		player.playerPivot.localEulerAngles = Vector3.zero;

		// As a client, the stroke goes to the host as a Message_Paddle.
		Dravelin_Network.IsHost = false;
		CSteamID host = scene.network.HostID = new CSteamID(7);
		paddle.gameObject.SendMessage("OnPaddle");
		Assert.Contains(Relay.Sent(host), m => m is Message_Paddle);
		Dravelin_Network.IsHost = true;

		// Unparented and in the water at x 20, away from the raft, a stroke spends nothing.
		player.transform.SetParent(null);
		player.transform.position = new Vector3(20f, -1f, 0f);
		Engine.Run(0.5f);
		paddle.gameObject.SendMessage("OnPaddle");
		Assert.Equal(4, Uses(player));
	}

	[Fact]
	public void Binoculars_zoom_the_view_and_restore_it()
	{
		GameScene scene = GameScene.Build();
		Network_Player player = scene.LocalPlayer;
		scene.settings.controls.MouseSensitivity = 4f;
		Assert.Equal(50f, player.Camera.fieldOfView);
		Binoculars binoculars = (Binoculars)Hold(player, "Binoculars");
		Input.SetKey(KeyCode.Mouse0, true);
		Engine.Run(2.5f);
		Assert.True(scene.canvas.binocularImage.activeSelf);
		Assert.Equal(40f, player.Camera.fieldOfView, 0);
		Assert.True(scene.settings.controls.MouseSensitivity < 4f);

		Input.SetAxis("Mouse ScrollWheel", 1f);
		Engine.Run(1f);
		Input.SetAxis("Mouse ScrollWheel", 0f);
		Assert.True(player.Camera.fieldOfView < 35f);

		Input.SetKey(KeyCode.Mouse0, false);
		Engine.Run(1.5f);
		Assert.False(scene.canvas.binocularImage.activeSelf);
		Assert.Equal(50f, player.Camera.fieldOfView);
		Assert.Equal(4f, scene.settings.controls.MouseSensitivity);

		scene.settings.controls.MouseSensitivity = 6f;
		Input.SetKey(KeyCode.Mouse0, true);
		Engine.Run(2.5f);
		// Switching slots while zoomed and then releasing must leave the sensitivity at the set 6,
		// not at the lowered value. Alpha2 then reselects slot 1 to show the binoculars still
		// zoom.
		player.Inventory.hotbar.SetSelectedSlotIndex(2);
		player.Inventory.hotbar.SelectHotslot(player.Inventory.GetSlot(2));
		Input.SetKey(KeyCode.Mouse0, false);
		Assert.Equal(6f, scene.settings.controls.MouseSensitivity);
		Press(KeyCode.Alpha2);
		Input.SetKey(KeyCode.Mouse0, true);
		Engine.Run(2.5f);
		Assert.True(scene.canvas.binocularImage.activeSelf);
	}
}
