/*
 * Checks that saving a game and loading it back restores block, station, player and world state.
 * The state goes either onto the same objects in the running scene or into a freshly built scene.
 * Each test first points Application.persistentDataPath at its own temp folder, and Dispose puts
 * the old path back. The world tests change state, save under a name, undo or rebuild everything,
 * then load and assert that the saved values return. The last test uses Reload with PartialRecord
 * to build records from hand-picked keys and checks the defaults that missing keys produce.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SaveLoadTests : IDisposable
{
	/// <summary>
	/// The initializer runs before the constructor body, so this holds the path that was in effect
	/// before this test changed it.
	/// </summary>
	readonly string defaultPath = Application.persistentDataPath;

	public SaveLoadTests()
	{
		// xUnit makes a new instance for each test, so every test saves into its own folder and
		// cannot read another test's save; the N format writes the GUID as 32 hex digits with no
		// hyphens.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "raft-tests", Guid.NewGuid().ToString("N"));
	}

	public void Dispose()
	{
		Application.persistentDataPath = defaultPath;
	}

	[Fact]
	public void World_is_saved_and_loaded_back_onto_its_objects()
	{
		GameScene scene = GameScene.Build();
		Block foundation = scene.PlaceBlock("Block_Foundation", 0, 0);
		// Placed only so it can be removed after the save; the load must rebuild it under its old
		// object index.
		Block removed = scene.PlaceBlock("Block_Foundation", 1, 0);
		Sail sail = scene.PlaceBlock("Block_Sail", 0, 0, 1).GetComponent<Sail>();
		Brick_Wet brick = (Brick_Wet)scene.PlaceBlock("Brick_Wet", 1, 0, 1);
		Door door = scene.PlaceBlock("Block_Door", 2, 0).GetComponent<Door>();
		Storage_Small storage = (Storage_Small)scene.PlaceBlock("Block_Storage", 0, 1);
		BirdsNest nest = scene.PlaceBlock("Block_BirdsNest", 1, 1).GetComponent<BirdsNest>();
		CookingStand stand = (CookingStand)scene.PlaceBlock("Block_CookingStand", 2, 1);
		Anchor_Stationary anchor = (Anchor_Stationary)scene.PlaceBlock("Block_Anchor", 0, 2);
		Network_Player player = scene.LocalPlayer;
		player.transform.localPosition = new Vector3(0f, 1f, 0f);
		// Lets the scene run for a second so the player and blocks settle before state is changed
		// and saved.
		Engine.Run(1f);
		door.Open();
		storage.inventory.AddItem("Potato", 3);
		nest.eggs[1].SetActive(false);
		stand.fuel.AddFuel(2);
		stand.cookingSlots[0].StartCooking(ItemManager.GetItemByName("Potato"), new[] { stand.cookingSlots[0] });
		stand.cookingSlots[0].ForceSetTimer(5f);
		anchor.AtBottom = true;
		Transform anchorBody = anchor.GetAnchorTransform();
		// Detaching the anchor body lets it lie at the ocean bottom on its own; the load must put
		// it back there and re-anchor the raft.
		anchorBody.SetParent(null);
		anchorBody.position = new Vector3(0f, GameManager.OceanBottom, 3f);
		foundation.SetHealth(40);
		foundation.SetInstanceColor(ColorPicker.GetColorFromUniqueIndex(2));
		sail.Open();
		sail.SetRotation(30f);
		brick.Timer = 7f;
		player.Stats.stat_hunger.Value = 42f;
		player.Inventory.AddItem("Plank", 5);
		// Captured after the settle run so the later check compares against the position that was
		// actually saved.
		Vector3 savedPosition = player.transform.localPosition;
		SaveAndLoad saveAndLoad = ComponentManager<SaveAndLoad>.Value;
		// Everything from here to the load undoes the saved state, so each later assertion can
		// only pass if its value came from the save.
		saveAndLoad.Save("Test");

		foundation.SetHealth(100);
		foundation.SetInstanceColor(null);
		sail.open = false;
		sail.SetRotation(0f);
		brick.Timer = 0f;
		// The index is read before removal because the block is gone afterwards.
		uint removedIndex = removed.ObjectIndex;
		BlockCreator.RemoveBlock(removed);
		Engine.Step();
		player.Stats.stat_hunger.Value = 100f;
		player.Inventory.RemoveItem("Plank", 5);
		player.transform.localPosition = new Vector3(1f, 3f, 1f);
		door.isOpen = false;
		storage.inventory.RemoveItem("Potato", 3);
		nest.eggs[1].SetActive(true);
		// Burns in large steps until the stand reports no fuel, leaving a count of zero that the
		// load must raise back to 2.
		while (stand.fuel.HasFuel)
			stand.fuel.Burn(100f);
		stand.cookingSlots[0].ForceSetTimer(0f);
		anchorBody.position = Vector3.zero;

		// Loads onto the objects that already exist, so the asserts read the same references that
		// were taken before the save.
		RGD_Game game = saveAndLoad.Load("Test");
		Assert.Equal("Test", game.name);
		Assert.Equal(40, foundation.Health);
		Assert.Equal(2u, foundation.GetUniqueColorIndex());
		Assert.True(sail.open);
		Assert.Equal(30f, sail.LocalRotation, 2);
		Assert.Equal(7f, brick.Timer, 2);
		// The rebuilt block is looked up by its saved index and must also come back at a fixed
		// local position, not merely exist.
		Block placedAgain = BlockCreator.GetBlockByObjectIndex(removedIndex);
		Assert.NotNull(placedAgain);
		Assert.Equal(new Vector3(1.5f, 0f, 0f), placedAgain.transform.localPosition);
		Assert.True(door.isOpen);
		Assert.Equal(3, storage.inventory.GetItemCount("Potato"));
		Assert.True(nest.eggs[0].activeSelf);
		Assert.False(nest.eggs[1].activeSelf);
		Assert.Equal(2, stand.fuel.GetFuelCount());
		Assert.Equal(5f, stand.cookingSlots[0].CookTimer, 2);
		Assert.Equal(GameManager.OceanBottom, anchorBody.position.y, 2);
		Assert.Equal(3f, anchorBody.position.z, 2);
		Assert.True(scene.raft.IsAnchored);
		Assert.Equal(42f, player.Stats.stat_hunger.Value);
		Assert.Equal(5, player.Inventory.GetItemCount("Plank"));
		// The player is expected under the locked pivot again, and only the x of its local
		// position is compared.
		Assert.Same(scene.gameManager.lockedPivot, player.transform.parent);
		Assert.Equal(savedPosition.x, player.transform.localPosition.x, 2);
		// Indices handed out after a load must lie above the largest index in the save, so new
		// objects cannot collide with restored ones.
		Assert.True(SaveAndLoad.GetUniqueObjectIndex() > (uint)game.biggestObjectIndex);
		Assert.False(GameManager.IsInNewGame);
	}

	[Fact]
	public void Research_receiver_collector_landmarks_and_a_dead_player_are_saved_and_loaded()
	{
		// Saves from this scene and loads into a second, fresh scene, so each block is found again
		// with FindBlock instead of being kept by reference.
		GameScene scene = GameScene.Build();
		scene.PlaceBlock("Block_Foundation", 0, 0);
		ResearchTable table = scene.PlaceBlock("Block_ResearchTable", 0, 0, 1).GetComponent<ResearchTable>();
		Reciever reciever = scene.PlaceBlock("Block_Reciever", 1, 0).GetComponent<Reciever>();
		Reciever_Antenna antenna = scene.PlaceBlock("Block_Antenna", 2, 0).GetComponent<Reciever_Antenna>();
		ItemCollector collector = scene.PlaceBlock("Block_ItemCollector", 0, 1).GetComponent<ItemCollector>();
		PickupItem_Networked floating = new GameObject("Barrel").AddComponent<PickupItem_Networked>();
		Cropplot cropplot = (Cropplot)scene.PlaceBlock("Block_Cropplot", 1, 1);
		Anchor_Throwable_Stand throwable = (Anchor_Throwable_Stand)scene.PlaceBlock("Block_AnchorThrowable", 2, 1);
		scene.PlaceBlock("Block_Bed", 2, 2);
		PickupItem_Networked barrel = scene.pools.GetObject("Barrel").GetComponent<PickupItem_Networked>();
		barrel.transform.position = new Vector3(5f, 0f, 9f);
		barrel.spawner = UnityEngine.Object.FindObjectOfType<ObjectSpawner>();
		RaftLandmark wreck = WorldManager.AllLandmarks[1].GetComponent<RaftLandmark>();
		// Its height after the one-second run is the value the reload must reproduce.
		wreck.StartSinking(false);
		Engine.Run(1f);
		float wreckHeight = wreck.transform.position.y;
		// Plants into slot 1 only; the reload checks that slot 0 is still empty.
		Plant plant = cropplot.PlantSeed(scene.LocalPlayer.PlantManager.GetPlantByIndex(ItemManager.GetItemByName("Potato").UniqueIndex), SaveAndLoad.GetUniqueObjectIndex(), 1);
		cropplot.plantationSlots[1].AddWater(false);
		plant.SetGrowTimer(12f);
		throwable.PickupModel.transform.SetParent(null);
		throwable.PickupModel.transform.position = new Vector3(-3f, GameManager.OceanBottom, 2f);
		throwable.HasThrownAnchor = throwable.FullyAnchored = true;
		Inventory_ResearchTable research = ComponentManager<Inventory_ResearchTable>.Value;
		Landmark landmark = WorldManager.AllLandmarks[0];
		PickupItem taken = landmark.items[1];

		table.Slot.SetItem(new ItemInstance(ItemManager.GetItemByName("Plank"), 1, 0));
		reciever.battery.Insert(null, 40);
		reciever.battery.On = true;
		antenna.ConnectToReciever(reciever);
		collector.CollectItem(floating, false);
		research.Research(ItemManager.GetItemByName("Potato"), false);
		// Learns the second menu entry at once; after the reload, the learned Potato entry is
		// expected first in the menu.
		research.GetMenuItems()[1].LearnInstantly();
		taken.gameObject.SetActive(false);
		// Removes one yield entry; the reload expects exactly one entry to be left.
		landmark.items[0].yield.RemoveAt(1);
		scene.LocalPlayer.PlayerScript.Kill();
		ComponentManager<SaveAndLoad>.Value.Save("Second");

		GameScene next = GameScene.Build();
		// A fresh barrel is given the saved barrel's index and is tracked before the load, so the
		// collector's saved item can be matched to it.
		PickupItem_Networked floatingAgain = new GameObject("Barrel").AddComponent<PickupItem_Networked>();
		Engine.Step();
		floatingAgain.ObjectIndex = floating.ObjectIndex;
		PickupObjectManager.StartTrackingPickup(floatingAgain);
		ComponentManager<SaveAndLoad>.Value.Load("Second");
		// Steps once after loading so restored objects finish setting up before the checks.
		Engine.Step();

		table = FindBlock<ResearchTable>();
		reciever = FindBlock<Reciever>();
		collector = FindBlock<ItemCollector>();
		Assert.Equal("Plank", table.Slot.itemInstance.UniqueName);
		Assert.Equal(40, reciever.battery.BatteryUses);
		Assert.True(reciever.battery.On);
		Assert.Same(FindBlock<Reciever_Antenna>(), reciever.antennas[0]);
		Assert.Contains(floatingAgain, collector.collectedItems);
		research = ComponentManager<Inventory_ResearchTable>.Value;
		Assert.Contains(ItemManager.GetItemByName("Potato"), research.GetResearchedItems());
		Assert.True(research.GetMenuItems()[0].Learned);
		Assert.Equal("Potato", research.GetMenuItems()[0].GetItem().UniqueName);
		landmark = WorldManager.AllLandmarks[0];
		Assert.False(landmark.items[1].gameObject.activeSelf);
		Assert.Single(landmark.items[0].yield);
		wreck = WorldManager.AllLandmarks[1].GetComponent<RaftLandmark>();
		Assert.True(wreck.sinkScript.Sinking);
		Assert.Equal(wreckHeight, wreck.transform.position.y, 1);
		Assert.True(next.LocalPlayer.PlayerScript.IsDead);
		Assert.NotNull(FindBlock<Bed>());
		cropplot = FindBlock<Cropplot>();
		Assert.Null(cropplot.plantationSlots[0].plant);
		// A small range rather than an exact value, since the grow timer may advance during the
		// step after loading.
		Assert.InRange(cropplot.plantationSlots[1].plant.GetGrowTimer(), 12f, 12.1f);
		Assert.True(cropplot.plantationSlots[1].hasWater);
		throwable = FindBlock<Anchor_Throwable_Stand>();
		Assert.True(throwable.HasThrownAnchor);
		Assert.Equal(new Vector3(-3f, GameManager.OceanBottom, 2f), throwable.GetThrownAnchor().position);
		Assert.True(next.raft.IsAnchored);
		PickupItem_Networked barrelAgain = PickupObjectManager.GetTrackedItemFromIndex(barrel.ObjectIndex);
		Assert.True(barrelAgain.gameObject.activeSelf);
		Assert.Equal(9f, barrelAgain.transform.position.z, 2);
	}

	/// <summary>
	/// Returns the component T of the first placed block that has one, in GetPlacedBlocks order, or
	/// null when no placed block has it.
	/// </summary>
	static T FindBlock<T>() where T : Component
	{
		foreach (Block block in BlockCreator.GetPlacedBlocks())
			if (block.GetComponent<T>() != null)
				return block.GetComponent<T>();
		return null;
	}

	/// <summary>Writes only the keys it is given, recorded as the named record type.</summary>
	[Serializable]
	class PartialRecord : ISerializable
	{
		readonly Action<SerializationInfo> write;

		public PartialRecord(Action<SerializationInfo> write) { this.write = write; }

		public void GetObjectData(SerializationInfo info, StreamingContext context) { write(info); }
	}

	/// <summary>
	/// Round-trips through BinaryFormatter in memory; because the writer calls SetType, the stream
	/// records the target type, so Deserialize builds a T from only the written keys.
	/// </summary>
	static T Reload<T>(Action<SerializationInfo> write)
	{
		MemoryStream stream = new MemoryStream();
		new BinaryFormatter().Serialize(stream, new PartialRecord(write));
		// Rewinds so deserialization reads from the start of what was just written.
		stream.Position = 0;
		return (T)new BinaryFormatter().Deserialize(stream);
	}

	[Fact]
	public void Record_without_a_field_loads_its_default()
	{
		GameScene scene = GameScene.Build();
		// Writes only the type and the object index, so the dry timer and sorting order must come
		// from their defaults.
		RGD_Brick record = Reload<RGD_Brick>(info =>
		{
			info.SetType(typeof(RGD_Brick));
			info.AddValue("RGDType", RGDType.Block_Brick);
			info.AddValue("BrickObjectIndex", 9u);
		});
		Assert.Equal(9u, record.brickObjectIndex);
		// A missing dry timer loads as -1, and restoring -1 leaves the brick's own timer of 3
		// untouched.
		Assert.Equal(-1f, record.dryTimer);
		Assert.Equal(RGDSortingOrder.Base, record.sortingOrder);

		Brick_Wet brick = (Brick_Wet)scene.PlaceBlock("Brick_Wet", 0, 0);
		brick.Timer = 3f;
		record.RestoreBrick(brick);
		Assert.Equal(3f, brick.Timer);
		record.dryTimer = 100f;
		record.RestoreBrick(brick);
		Assert.True(brick.IsDry);

		RGD_Player player = Reload<RGD_Player>(info =>
		{
			info.SetType(typeof(RGD_Player));
			// The only key is a shift count one above what the world has received; restoring it is
			// expected to put the player under the locked pivot at local height 1.5.
			info.AddValue("ShiftCount", scene.world.recievedShiftCount + 1);
		});
		player.RestorePlayer(scene.LocalPlayer);
		Assert.Same(scene.gameManager.lockedPivot, scene.LocalPlayer.transform.parent);
		Assert.Equal(new Vector3(0f, 1.5f, 0f), scene.LocalPlayer.transform.localPosition);
	}
}
