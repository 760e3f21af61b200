/*
 * Base record for placed blocks, shared by the block-specific records. It keeps the block's local
 * transform, health, buildable item index, object index, networked behaviour indices, colour index
 * and damage type. RestoreBlock reapplies only max health, health and colour; the other fields are
 * not used by it.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// Most RGDs will inherit this because most items are a Block with shared behaviour.
/// e.g Health, Position.
/// </summary>
[Serializable]
public class RGD_Block : RGD
{
	public SerializableVector3 LocalBlockPosition;
	public SerializableVector3 LocalBlockRotation;

	public int blockHealth;
	public int blockMaxHealth;
	public int blockIndex;
	public uint blockObjectIndex;

	public uint networkedObjectIndex;
	public uint networkedBehaviourIndex;

	public uint uniqueColorIndex;
	public DPS dpsType;

	/// <summary>
	/// Takes its sorting order from the block itself rather than from the caller.
	/// </summary>
	public RGD_Block(RGDType type, Block block) : base(type, block.rgdSortingOrder)
	{
		Constructor(block);
	}

	public RGD_Block(SerializationInfo info, StreamingContext sc) : base(info, sc)
	{
		foreach(SerializationEntry entry in info)
		{
			switch(entry.Name)
			{
				case "BlockPosition":
					LocalBlockPosition = (SerializableVector3) entry.Value;
					break;
				case "BlockRotation":
					LocalBlockRotation = (SerializableVector3) entry.Value;
					break;
				case "BlockHealth":
					blockHealth = (int) entry.Value;
					break;
				case "BlockMaxHealth":
					blockMaxHealth = (int) entry.Value;
					break;
				case "BlockIndex":
					blockIndex = (int) entry.Value;
					break;
				case "BlockObjectIndex":
					blockObjectIndex = (uint) entry.Value;
					break;
				case "NetworkedObjectIndex":
					networkedObjectIndex = (uint) entry.Value;
					break;
				case "NetworkedBehaviourIndex":
					networkedBehaviourIndex = (uint) entry.Value;
					break;
				case "ColorIndex":
					uniqueColorIndex = (uint) entry.Value;
					break;
				case "DPSType":
					dpsType = (DPS) entry.Value;
					break;
			}
		}
	}

	private void Constructor(Block block)
	{
		this.LocalBlockPosition = new SerializableVector3(block.transform.localPosition);
		this.LocalBlockRotation = new SerializableVector3(block.transform.localEulerAngles);

		this.blockHealth = block.Health;
		this.blockMaxHealth = block.MaxHealth;
		// Without a buildable item the index stays 0.
		if(block.buildableItem != null)
			this.blockIndex = block.buildableItem.UniqueIndex;

		this.blockObjectIndex = block.ObjectIndex;
		this.dpsType = block.dpsType;

		this.uniqueColorIndex = block.GetUniqueColorIndex();

		// Blocks without a networked behaviour save 0 for both indices.
		if(block.networkedBehaviour != null)
		{
			this.networkedObjectIndex = block.networkedBehaviour.ObjectIndex;
			this.networkedBehaviourIndex = block.networkedBehaviour.BehaviourIndex;
		}
	}

	public void RestoreBlock(Block block)
	{
		// -1, the SetDefaults value, means no entry was read, so the current value is kept.
		// MaxHealth is set before SetHealth, so the health call already sees the restored maximum.
		if(blockMaxHealth != -1)
		{
			block.MaxHealth = blockMaxHealth;
		}

		if(blockHealth != -1)
		{
			block.SetHealth(blockHealth);
		}

		// Colour index 0 means no custom colour; an index that resolves to null is also ignored.
		if(uniqueColorIndex != 0)
		{
			var colorValue = ColorPicker.GetColorFromUniqueIndex(uniqueColorIndex);
			if(colorValue != null)
			{
				block.SetInstanceColor(colorValue);
			}
		}
	}

	public override void GetObjectData(SerializationInfo info, StreamingContext sc)
	{
		base.GetObjectData(info, sc);

		info.AddValue("BlockPosition", LocalBlockPosition);
        info.AddValue("BlockRotation", LocalBlockRotation);

        info.AddValue("BlockHealth", blockHealth);
        info.AddValue("BlockMaxHealth", blockMaxHealth);
        info.AddValue("BlockIndex", blockIndex);

		info.AddValue("BlockObjectIndex", blockObjectIndex);
		info.AddValue("NetworkedObjectIndex", networkedObjectIndex);
		info.AddValue("NetworkedBehaviourIndex", networkedBehaviourIndex);

		info.AddValue("ColorIndex", uniqueColorIndex);
		info.AddValue("DPSType", dpsType);
	}

	[OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);

        LocalBlockPosition = new SerializableVector3();
        LocalBlockRotation = new SerializableVector3();

        blockHealth = -1;
        blockMaxHealth = -1;
        blockIndex = 0;
        blockObjectIndex = 0;

		networkedObjectIndex = 0;
		networkedBehaviourIndex = 0;

		uniqueColorIndex = 0;
		dpsType = DPS.Default;
	}
}
