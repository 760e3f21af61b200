/*
 * Drives painting and wet bricks through the scene, then checks dye use, block colour, the colour
 * menu, brick state and what the peer was sent. HoldBrush places a foundation, aims the local
 * player down at it and selects the brush from the second hotbar slot. The tests then call the
 * tool, fire UI events or deliver peer messages, step the engine and assert. Relay.Sent is called
 * once right after OnPeerJoined, so what the join queued is taken off first and later lookups see
 * only the messages from the action under test.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PaintAndBrickTests
{
	static readonly CSteamID Peer = new CSteamID(42);

	static PaintBrush HoldBrush(GameScene scene, out Block block)
	{
		block = scene.PlaceBlock("Block_Foundation", 0, 1);
		Network_Player player = scene.LocalPlayer;
		player.transform.position = new Vector3(0f, 2.2f, 0f);
		// With the controller off, the engine steps below cannot move or drop the player away from
		// its spot above the block.
		player.Controller.enabled = false;
		// One step with a large downward mouse delta pitches the view down to its clamp. The axis
		// is then zeroed because an axis stays set and would keep turning the view on every later
		// step.
		Input.SetAxis("Mouse Y", -100f);
		Engine.Step();
		Input.SetAxis("Mouse Y", 0f);
		// The arguments are item, amount and uses, so the brush starts with 10 uses. Slot 1 is the
		// slot that Alpha2 selects.
		player.Inventory.GetSlot(1).SetItem(new ItemInstance(ItemManager.GetItemByName("PaintBrush"), 1, 10));
		Input.SetKey(KeyCode.Alpha2, true);
		Engine.Step();
		Input.SetKey(KeyCode.Alpha2, false);
		Engine.Step();
		return (PaintBrush)player.PlayerItemManager.SelectedTool;
	}

	[Fact]
	public void Paint_brush_spends_dyes_and_colours_the_aimed_block()
	{
		GameScene scene = GameScene.Build();
		PaintBrush brush = HoldBrush(scene, out Block block);
		Network_Player player = scene.LocalPlayer;
		scene.network.OnPeerJoined(Peer);
		Relay.Sent(Peer);

		// The first colour costs one red dye; without it nothing happens.
		brush.OnUse();
		Assert.Equal(0u, block.GetUniqueColorIndex());
		player.Inventory.AddItem("Color_Red", 2);
		// The paint count is a static stat that earlier tests may have raised, so only its rise by
		// one is checked.
		int paints = AchievementHandler.Stat_build_paintCount;
		brush.OnUse();
		Assert.Equal(1u, block.GetUniqueColorIndex());
		Assert.Equal(1, player.Inventory.GetItemCount("Color_Red"));
		Assert.Equal(paints + 1, AchievementHandler.Stat_build_paintCount);
		Message_PaintBlock sent = Relay.Find<Message_PaintBlock>(Peer);
		Assert.Equal(block.ObjectIndex, sent.blockObjectIndex);
		Assert.Equal(1u, sent.uniqueColorIndex);

		// The same colour again spends nothing.
		brush.OnUse();
		Assert.Equal(1, player.Inventory.GetItemCount("Color_Red"));
	}

	[Fact]
	public void Right_button_holds_the_colour_menu_and_hover_picks_a_colour()
	{
		GameScene scene = GameScene.Build();
		HoldBrush(scene, out Block block);
		Network_Player player = scene.LocalPlayer;
		// One blue dye is less than the blue colour needs. So the bar text reads 2/1, the cursor
		// counter reads 1/2 in the disabled colour, and HasEnoughMaterialsToPaint ends false.
		player.Inventory.AddItem("Color_Blue", 1);
		Input.SetKey(KeyCode.Mouse1, true);
		Engine.Step();
		Assert.Equal(MenuType.PaintMenu, CanvasHelper.ActiveMenu);
		Assert.True(scene.colorPicker.transform.Find("PaintMenu").gameObject.activeSelf);
		Engine.Step();

		ColorButton blueButton = scene.colorPicker.GetComponentsInChildren<ColorButton>()[1];
		blueButton.GetComponent<EventTrigger>().Fire(EventTriggerType.PointerEnter);
		Assert.Same(blueButton.colorValues, scene.colorPicker.SelectedColorValue);
		Assert.Equal(Color.white, blueButton.Button.targetGraphic.color);
		Engine.Run(1f);
		ColorBar blueBar = scene.colorPicker.GetComponentsInChildren<ColorBar>()[2];
		Assert.Equal(1f, GameScene.Get<Image>(blueBar, "image").fillAmount, 2);
		Assert.Equal("2/1", GameScene.Get<Text>(blueBar, "costText").text);
		blueButton.GetComponent<EventTrigger>().Fire(EventTriggerType.PointerExit);
		Assert.Equal(blueButton.colorValues.buttonColor, blueButton.Button.targetGraphic.color);

		Input.SetKey(KeyCode.Mouse1, false);
		Engine.Step();
		Assert.Equal(MenuType.None, CanvasHelper.ActiveMenu);
		Engine.Step();
		Assert.True(scene.colorPicker.cursorCostCollection.gameObject.activeInHierarchy);
		ColorCounter blueCounter = scene.colorPicker.cursorCostCollection.colorCounters[2];
		Assert.Equal("1/2", blueCounter.text.text);
		Assert.Equal(scene.colorPicker.disabledTextColor, blueCounter.text.color);
		Assert.False(scene.colorPicker.cursorCostCollection.colorCounters[0].text.gameObject.activeSelf);
		Assert.False(scene.colorPicker.HasEnoughMaterialsToPaint(blueButton.colorValues));
	}

	[Fact]
	public void Wet_bricks_are_picked_up_dried_and_restored_from_messages()
	{
		GameScene scene = GameScene.Build();
		Network_Player player = scene.LocalPlayer;
		Brick_Wet first = (Brick_Wet)scene.PlaceBlock("Brick_Wet", 0, 0);
		Brick_Wet second = (Brick_Wet)scene.PlaceBlock("Brick_Wet", 1, 0);
		Engine.Run(2f);
		Assert.Equal(2, PlayerNetworkManager.allBricks.Count);

		PlayerNetworkManager manager = player.PlayerNetworkManager;
		// Brick messages carry the local player's manager and the brick's object index.
		// Brick_Complete dries the brick and swaps its pickup to the dry brick item.
		Relay.Deliver(Peer, new Message_Brick(Messages.Brick_Complete, manager, second.ObjectIndex));
		Engine.Step();
		Assert.True(second.IsDry);
		Assert.Same(ItemManager.GetItemByName("Brick_Dry"), second.pickup.item);

		// The pickup puts a wet brick into the local inventory and destroys the block, which
		// Unity's overloaded == then reports as null, and the block leaves the static brick list.
		Relay.Deliver(Peer, new Message_Brick(Messages.Brick_Pickup, manager, first.ObjectIndex));
		Engine.Step();
		Assert.Equal(1, player.Inventory.GetItemCount("Brick_Wet"));
		Assert.True(first == null);
		Assert.Single(PlayerNetworkManager.allBricks);

		// The create message snapshots the one remaining brick, the second. It gives that brick a
		// dry timer of 12 while the live timer is zeroed, so delivery must restore 12, and the
		// upper bound allows 0.1 for the step.
		Message_PlayerNetworkManager_Create create = new Message_PlayerNetworkManager_Create(Messages.PlayerNetworkManager_Create, manager);
		create.rgdBricks[0].dryTimer = 12f;
		second.Timer = 0f;
		Relay.Deliver(Peer, create);
		Engine.Step();
		Assert.InRange(second.Timer, 12f, 12.1f);

		// On the host a brick dries by itself once its time is up and tells the peers.
		Brick_Wet third = (Brick_Wet)scene.PlaceBlock("Brick_Wet", 2, 0);
		scene.network.OnPeerJoined(Peer);
		Relay.Sent(Peer);
		third.dryTimeSeconds = 1f;
		Engine.Run(1.2f);
		Assert.True(third.IsDry);
		Assert.Contains(Relay.Sent(Peer), m => m is Message_Brick brick && brick.type == Messages.Brick_Complete && brick.brickObjectIndex == third.ObjectIndex);
	}
}
