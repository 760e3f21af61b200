using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Steamworks;
using UnityEngine;

/// <summary>
/// Writes the world to an RGD_Game file under the game's data folder and reads it back. Object
/// indexes handed out by GetUniqueObjectIndex continue above the biggest index in use or saved.
/// </summary>
public class SaveAndLoad : MonoBehaviour
{
	public static string WorldFolder { get { return Path.Combine(Application.persistentDataPath, "World"); } }

	private static uint biggestObjectIndex;

	// Time played before this session, and when this session started counting.
	private float timePlayedBefore;
	private float sessionStartTime;

	private void Awake()
	{
		ComponentManager<SaveAndLoad>.Value = this;
		sessionStartTime = Time.time;
	}

	public static uint GetUniqueObjectIndex()
	{
		biggestObjectIndex++;
		return biggestObjectIndex;
	}

	public static string GetWorldPath(string worldName)
	{
		return Path.Combine(WorldFolder, worldName + ".rgd");
	}

	/// <summary>
	/// Saves every placed block's records, floating items, landmarks, research and players.
	/// </summary>
	public void Save(string worldName)
	{
		RGD_Game game = new RGD_Game();
		game.name = worldName;
		game.mode = GameManager.GameMode;
		game.lastPlayedDateTicks = DateTime.Now.Ticks;
		game.timePlayedSeconds = timePlayedBefore + (Time.time - sessionStartTime);

		// A block with a record of its own kind on another component (nest, door, sail ...) is saved
		// through that record only, since it holds the block's values too.
		foreach (Block block in BlockCreator.GetPlacedBlocks())
		{
			List<RGD> records = new List<RGD>();
			foreach (MonoBehaviour_ID behaviour in block.GetComponents<MonoBehaviour_ID>())
			{
				RGD rgd = behaviour.Serialize_Save();
				if (rgd != null)
					records.Add(rgd);
			}
			if (records.Count > 1)
				records.RemoveAll(r => r.GetType() == typeof(RGD_Block));
			game.behaviours.AddRange(records);

			if (block.networkedBehaviour != null)
				game.behaviours.Add(new RGD_NetworkBehaviour(RGDType.None, block.networkedBehaviour));
		}

		foreach (PickupItem_Networked pickup in PickupObjectManager.GetAllTrackedItems())
		{
			// Pickups without a spawner belong to landmarks, plants or players; inactive ones are back in their pool.
			if (pickup != null && pickup.spawner != null && pickup.gameObject.activeInHierarchy)
				game.floatingItems.Add(new RGD_FloatingItem(pickup));
		}

		foreach (Landmark landmark in WorldManager.AllLandmarks)
		{
			RaftLandmark raftLandmark = landmark.GetComponent<RaftLandmark>();
			if (raftLandmark != null)
				game.landmarks.Add(new RGD_Landmark_Raft(raftLandmark, landmark));
			else
				game.landmarks.Add(new RGD_Landmark(landmark));
		}

		if (ComponentManager<Inventory_ResearchTable>.Value != null)
			game.researchTableWorld = new RGD_ResearchTableWorld(ComponentManager<Inventory_ResearchTable>.Value);

		game.world = new RGD_World();
		foreach (KeyValuePair<CSteamID, Network_Player> player in ComponentManager<Dravelin_Network>.Value.players)
		{
			game.world.players[player.Key.m_SteamID] = new RGD_Player(player.Value);
		}

		game.biggestObjectIndex = (int) biggestObjectIndex;
		foreach (MonoBehaviour_Network behaviour in NetworkUpdateManager.Behaviours)
		{
			if (behaviour != null && behaviour.BehaviourIndex > game.biggestNetworkIndex)
				game.biggestNetworkIndex = (int) behaviour.BehaviourIndex;
		}

		Directory.CreateDirectory(WorldFolder);
		using (FileStream stream = File.Create(GetWorldPath(worldName)))
		{
			new BinaryFormatter().Serialize(stream, game);
		}
	}

	/// <summary>
	/// Reads the world file and restores it onto the scene's objects: floating items and landmarks
	/// first (collectors find their items by index), then the records in sorting order, placing
	/// blocks that are missing, then research and players. Returns null when there is no file.
	/// </summary>
	public RGD_Game Load(string worldName)
	{
		string path = GetWorldPath(worldName);
		if (!File.Exists(path))
			return null;

		RGD_Game game;
		using (FileStream stream = File.OpenRead(path))
		{
			game = (RGD_Game) new BinaryFormatter().Deserialize(stream);
		}

		if (game.biggestObjectIndex > biggestObjectIndex)
			biggestObjectIndex = (uint) game.biggestObjectIndex;
		timePlayedBefore = game.timePlayedSeconds;
		sessionStartTime = Time.time;
		GameManager.GameMode = game.mode;
		GameManager.IsInNewGame = false;

		if (game.floatingItems != null)
		{
			foreach (RGD_FloatingItem rgd in game.floatingItems)
				PickupObjectManager.RestoreFloatingItem(rgd);
		}

		if (game.landmarks != null)
		{
			foreach (RGD_Landmark rgdLandmark in game.landmarks)
			{
				Landmark landmark = WorldManager.AllLandmarks.Find(l => (int) l.uniqueLandmarkIndex == rgdLandmark.uniqueLandmarkIndex);
				if (landmark != null)
					rgdLandmark.RestoreLandmark(landmark, Dravelin_Network.IsHost);
			}
		}

		Network_Player localPlayer = ComponentManager<Dravelin_Network>.Value.GetLocalPlayer();
		Dictionary<uint, MonoBehaviour_Network> networkedBehaviours = new Dictionary<uint, MonoBehaviour_Network>();
		RecieverInfo recieverInfo = ComponentManager<Network_Host>.Value.worldManager.recieverInfo;

		if (game.behaviours != null)
		{
			foreach (RGD rgd in game.behaviours.OrderBy(r => r.sortingOrder))
			{
				RGD_Block rgdBlock = rgd as RGD_Block;
				if (rgdBlock != null)
				{
					Block block = FindOrPlaceBlock(rgdBlock, localPlayer);
					if (block == null)
						continue;

					if (block.networkedBehaviour != null)
						networkedBehaviours[rgdBlock.networkedObjectIndex] = block.networkedBehaviour;

					if (rgd is RGD_AnchorStationary)
						((RGD_AnchorStationary) rgd).RestoreAnchor(block.GetComponent<Anchor_Stationary>());
					else if (rgd is RGD_AnchorThrowable)
						((RGD_AnchorThrowable) rgd).RestoreAnchorThrowable(block.GetComponent<Anchor_Throwable_Stand>());
					else if (rgd is RGD_Birdsnest)
						((RGD_Birdsnest) rgd).RestoreBirdsNest(block.GetComponent<BirdsNest>());
					else if (rgd is RGD_Brick)
						((RGD_Brick) rgd).RestoreBrick(block.GetComponent<Brick_Wet>());
					else if (rgd is RGD_CookingStand)
						((RGD_CookingStand) rgd).RestoreStand(block.GetComponent<CookingStand>());
					else if (rgd is RGD_Cropplot)
						((RGD_Cropplot) rgd).RestoreCropplot(block.GetComponent<Cropplot>(), localPlayer.PlantManager);
					else if (rgd is RGD_Door)
						((RGD_Door) rgd).Restore(block.GetComponent<Door>());
					else if (rgd is RGD_Storage)
						((RGD_Storage) rgd).RestoreInventory(block.GetComponent<Storage_Small>().GetInventoryReference());
					else if (rgd is RGD_ItemCollector)
						((RGD_ItemCollector) rgd).RestoreItemCollector(block.GetComponent<ItemCollector>());
					else if (rgd is RGD_ResearchTable)
						((RGD_ResearchTable) rgd).RestoreResearchTable(block.GetComponent<ResearchTable>());
					else if (rgd is RGD_Sail)
						((RGD_Sail) rgd).RestoreSail(block.GetComponent<Sail>());
					else if (rgd is RGD_Reciever)
						// Antennas are found by block index, so receivers wait a frame until every block is placed.
						StartCoroutine(((RGD_Reciever) rgd).RestoreLate(0f, block.GetComponent<Reciever>(), recieverInfo));
				}
				else if (rgd is RGD_NetworkBehaviour)
				{
					RGD_NetworkBehaviour rgdBehaviour = (RGD_NetworkBehaviour) rgd;
					MonoBehaviour_Network behaviour;
					if (networkedBehaviours.TryGetValue(rgdBehaviour.objectIndex, out behaviour))
						rgdBehaviour.RestoreBehaviour(behaviour);
				}
			}
		}

		if (game.researchTableWorld != null && ComponentManager<Inventory_ResearchTable>.Value != null)
			game.researchTableWorld.RestoreResearchTableWorld(ComponentManager<Inventory_ResearchTable>.Value);

		if (game.world != null && game.world.players != null)
		{
			foreach (KeyValuePair<CSteamID, Network_Player> player in ComponentManager<Dravelin_Network>.Value.players)
			{
				RGD_Player rgdPlayer;
				if (game.world.players.TryGetValue(player.Key.m_SteamID, out rgdPlayer))
					rgdPlayer.RestorePlayer(player.Value);
			}
		}

		return game;
	}

	/// <summary>
	/// Finds the block with the saved index, or places it from its item at the saved local pose,
	/// then gives it the saved index and restores its health and colour.
	/// </summary>
	private Block FindOrPlaceBlock(RGD_Block rgdBlock, Network_Player localPlayer)
	{
		// A block of another item under the same index is not this block.
		Block block = BlockCreator.GetBlockByObjectIndex(rgdBlock.blockObjectIndex);
		if (block == null || (block.buildableItem == null ? 0 : block.buildableItem.UniqueIndex) != rgdBlock.blockIndex)
		{
			Item_Base item = ItemManager.GetItemByIndex(rgdBlock.blockIndex);
			if (item == null)
				return null;

			block = localPlayer.BlockCreator.CreateBlock(item, rgdBlock.LocalBlockPosition.Value, rgdBlock.LocalBlockRotation.Value, rgdBlock.dpsType);
			if (block == null)
				return null;
		}

		block.ObjectIndex = rgdBlock.blockObjectIndex;
		rgdBlock.RestoreBlock(block);
		return block;
	}
}
