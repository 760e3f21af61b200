/*
 * Tracks the raft's walkable blocks and fits a rectangle around them, with this transform placed
 * at its centre. Blocks are added from BlockCreator's place events or from a scan in Initialize,
 * and dropped on remove events. Each change recomputes the extents from the blocks' local x and z,
 * moves this transform and raises OnBoundsUpdate. Edge and corner points come from this
 * transform's position, right and forward axes and the half sizes.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class RaftBounds : MonoBehaviour
{
	/// <summary>
	/// Raised after each completed recompute; Buoyancy moves its sample points when it fires.
	/// </summary>
	public Action OnBoundsUpdate;

	public Action<Block, bool> OnAddWalkableBlock;

	public Action<Block, bool> OnRemoveWalkableBlock;

	[SerializeField]
	[Title("Any walkable blocks, floor/foundation", null, TitleAlignments.Left, true, true)]
	private List<Block> walkableBlocks = new List<Block>();

	private float width;

	private float length;

	public Vector3 Left => base.transform.position - RightDir * HalfWidth;

	public Vector3 Right => base.transform.position + RightDir * HalfWidth;

	public Vector3 Top => base.transform.position + ForwardDir * HalfLength;

	public Vector3 Bottom => base.transform.position - ForwardDir * HalfLength;

	public Vector3 TopLeft => Left + ForwardDir * HalfLength;

	public Vector3 TopRight => Right + ForwardDir * HalfLength;

	public Vector3 BottomLeft => Left - ForwardDir * HalfLength;

	public Vector3 BottomRight => Right - ForwardDir * HalfLength;

	public Vector3 ForwardDir => base.transform.forward;

	public Vector3 RightDir => base.transform.right;

	public Vector3 UpDir => base.transform.up;

	public Vector3 Center => base.transform.position;

	public float Width => width;

	public float Length => length;

	public float HalfWidth => Width / 2f;

	public float HalfLength => Length / 2f;

	private void Awake()
	{
		BlockCreator.PlaceBlockCallStack += OnCreateBlock;
		BlockCreator.RemoveBlockCallStack += OnRemoveBlock;
	}

	private void Start()
	{
		if (SingletonGeneric<GameManager>.Singleton == null)
		{
			UpdateBounds();
		}
	}

	private void OnDestroy()
	{
		BlockCreator.PlaceBlockCallStack -= OnCreateBlock;
		BlockCreator.RemoveBlockCallStack -= OnRemoveBlock;
	}

	private void OnDrawGizmosSelected()
	{
		float radius = 0.1f;
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(Center, radius);
		Gizmos.color = new Color(1f, 0.4f, 0f, 1f);
		Gizmos.DrawSphere(Left, radius);
		Gizmos.DrawSphere(Right, radius);
		Gizmos.DrawSphere(Top, radius);
		Gizmos.DrawSphere(Bottom, radius);
		Gizmos.DrawSphere(TopLeft, radius);
		Gizmos.DrawSphere(TopRight, radius);
		Gizmos.DrawSphere(BottomLeft, radius);
		Gizmos.DrawSphere(BottomRight, radius);
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(BottomLeft, TopLeft);
		Gizmos.DrawLine(TopLeft, TopRight);
		Gizmos.DrawLine(TopRight, BottomRight);
		Gizmos.DrawLine(BottomRight, BottomLeft);
	}

	public void Initialize()
	{
		List<Block> placedBlocks = BlockCreator.GetPlacedBlocks();
		for (int i = 0; i < placedBlocks.Count; i++)
		{
			Block block = placedBlocks[i];
			if (block != null && block.IsWalkable() && !walkableBlocks.Contains(block))
			{
				walkableBlocks.Add(block);
				// Each new block is announced, and a single recompute runs at the end.
				OnAddWalkableBlock?.Invoke(block, false);
			}
		}
		UpdateBounds();
	}

	private void UpdateBounds()
	{
		// With no blocks, the previous size and position are kept and no event fires.
		if (walkableBlocks.Count == 0)
		{
			return;
		}
		float num = float.MaxValue;
		float num2 = float.MaxValue;
		float num3 = float.MinValue;
		float num4 = float.MinValue;
		Transform parent = null;
		for (int i = 0; i < walkableBlocks.Count; i++)
		{
			Block block = walkableBlocks[i];
			// Destroyed blocks compare equal to null in Unity; they are removed in place, and the
			// index is stepped back so the next block is not skipped.
			if (block == null)
			{
				walkableBlocks.RemoveAt(i);
				i--;
				continue;
			}
			if (parent == null)
			{
				// The first live block's parent is the frame in which all local positions are
				// read.
				parent = block.transform.parent;
			}
			Vector3 localPosition = block.transform.localPosition;
			if (localPosition.x < num)
			{
				num = localPosition.x;
			}
			if (localPosition.x > num3)
			{
				num3 = localPosition.x;
			}
			if (localPosition.z < num2)
			{
				num2 = localPosition.z;
			}
			if (localPosition.z > num4)
			{
				num4 = localPosition.z;
			}
		}
		// If every entry was destroyed, nothing is updated.
		if (parent == null)
		{
			return;
		}
		// 1.5 is added to the span between block centres; local x from -1.5 to 1.5 gives a width
		// of 4.5.
		width = Mathf.Abs(num3 - num) + 1.5f;
		length = Mathf.Abs(num4 - num2) + 1.5f;
		// The centre is the midpoint of the extents at local y 0, converted to world space through
		// the parent; z from 0 to 3 gives a local z of 1.5.
		Vector3 position = new Vector3((num + num3) / 2f, 0f, (num2 + num4) / 2f);
		base.transform.position = parent.TransformPoint(position);
		OnBoundsUpdate?.Invoke();
	}

	private void OnCreateBlock(Block block, Network_Player playerNetwork, bool replicating)
	{
		if (!(block == null) && block.IsWalkable() && !walkableBlocks.Contains(block))
		{
			walkableBlocks.Add(block);
			// Bounds are recomputed before listeners hear about the added block.
			UpdateBounds();
			OnAddWalkableBlock?.Invoke(block, false);
		}
	}

	private void OnRemoveBlock(Block block)
	{
		if (walkableBlocks.Contains(block))
		{
			// Blocks not in the list, including non-walkable ones, are ignored.
			walkableBlocks.Remove(block);
			UpdateBounds();
			OnRemoveWalkableBlock?.Invoke(block, false);
		}
	}
}
