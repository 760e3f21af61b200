using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places and removes blocks under the raft's locked pivot and keeps the list of placed blocks.
/// Blocks sit on a grid of BlockSize, floor levels are HalfFloorHeight apart and the foundations
/// are the walkable blocks on level 0.
/// </summary>
public class BlockCreator : MonoBehaviour, SceneEventInterface
{
	public static Action<Block, Network_Player, bool> PlaceBlockCallStack;

	public static Action<Block> RemoveBlockCallStack;

	public const float BlockSize = 1.5f;

	public const float HalfBlockSize = BlockSize / 2f;

	public const float HalfFloorHeight = 1.25f;

	private static List<Block> placedBlocks = new List<Block>();

	[HideInInspector]
	public bool aimingWithPlaceable;

	public static int FoundationCount
	{
		get
		{
			int count = 0;
			for (int i = 0; i < placedBlocks.Count; i++)
			{
				if (IsFoundation(placedBlocks[i]))
				{
					count++;
				}
			}
			return count;
		}
	}

	/// <summary>
	/// Highest level above the foundations that holds a walkable block; 0 with foundations only.
	/// </summary>
	public static int FloorCount
	{
		get
		{
			int floor = 0;
			for (int i = 0; i < placedBlocks.Count; i++)
			{
				Block block = placedBlocks[i];
				if (block != null && block.IsWalkable())
				{
					floor = Mathf.Max(floor, GetFloorIndex(block));
				}
			}
			return floor;
		}
	}

	public static float MaxHeight => (FloorCount + 1) * HalfFloorHeight;

	public static List<Block> GetPlacedBlocks()
	{
		return placedBlocks;
	}

	public static Block GetBlockByObjectIndex(uint objectIndex)
	{
		return placedBlocks.Find(b => b != null && b.ObjectIndex == objectIndex);
	}

	/// <summary>
	/// Returns null when there are no foundations. With ignoreY only the horizontal distance counts.
	/// </summary>
	public static Block ClosestFoundationToPosition(Vector3 position, bool ignoreY)
	{
		Block closest = null;
		float closestDistance = float.MaxValue;
		for (int i = 0; i < placedBlocks.Count; i++)
		{
			Block block = placedBlocks[i];
			if (!IsFoundation(block))
			{
				continue;
			}
			Vector3 blockPosition = block.transform.position;
			if (ignoreY)
			{
				blockPosition.y = position.y;
			}
			float distance = Vector3.Distance(blockPosition, position);
			if (distance < closestDistance)
			{
				closestDistance = distance;
				closest = block;
			}
		}
		return closest;
	}

	/// <summary>
	/// Places the item's block at a position and rotation local to the locked pivot for this
	/// creator's player, gives it a new object index and tells the listeners. Loading overwrites the
	/// index with the saved one.
	/// </summary>
	public Block CreateBlock(Item_Base item, Vector3 localPosition, Vector3 localEulerAngles, DPS dpsType)
	{
		Block block = UnityEngine.Object.Instantiate(item.BlockPrefab, SingletonGeneric<GameManager>.Singleton.lockedPivot);
		block.transform.localPosition = localPosition;
		block.transform.localEulerAngles = localEulerAngles;
		block.buildableItem = item;
		block.dpsType = dpsType;
		block.ObjectIndex = SaveAndLoad.GetUniqueObjectIndex();
		if (block.networkedBehaviour != null)
		{
			block.networkedBehaviour.ObjectIndex = block.ObjectIndex;
			block.networkedBehaviour.BehaviourIndex = NetworkUpdateManager.GetUniqueBehaviourIndex();
			NetworkUpdateManager.AddBehaviour(block.networkedBehaviour);
		}
		block.gameObject.SetActive(true);
		placedBlocks.Add(block);
		PlaceBlockCallStack?.Invoke(block, GetComponentInParent<Network_Player>(), false);
		return block;
	}

	/// <summary>
	/// Listeners run while the block is still in place, so they can read its position; it is
	/// destroyed afterwards.
	/// </summary>
	public static void RemoveBlock(Block block)
	{
		placedBlocks.Remove(block);
		RemoveBlockCallStack?.Invoke(block);
		UnityEngine.Object.Destroy(block.gameObject);
	}

	private static bool IsFoundation(Block block)
	{
		return block != null && block.IsWalkable() && GetFloorIndex(block) == 0;
	}

	private static int GetFloorIndex(Block block)
	{
		return Mathf.RoundToInt(block.transform.localPosition.y / HalfFloorHeight);
	}

	void SceneEventInterface.OnSceneEvent(SceneEvent sceneEvent)
	{
		if (sceneEvent == SceneEvent.BackToMenu)
		{
			// Clearing static members so we don't store data in the menu scene
			placedBlocks.Clear();
			PlaceBlockCallStack = null;
			RemoveBlockCallStack = null;
		}
	}
}
