using UnityEngine;
using Sirenix.OdinInspector;

/// <summary>
/// A placed piece of the raft. BlockCreator places it under the locked pivot and keeps it in the
/// placed-block list.
/// </summary>
public class Block : MonoBehaviour_ID
{
	[Title("Item that places this block", null, TitleAlignments.Left, true, true)]
	public Item_Base buildableItem;

	[Title("Behaviour that networks this block, if any", null, TitleAlignments.Left, true, true)]
	public MonoBehaviour_Network networkedBehaviour;

	public RGDSortingOrder rgdSortingOrder = RGDSortingOrder.Base;

	public DPS dpsType = DPS.Default;

	public bool paintable = true;

	/// <summary>
	/// Floors and foundations are walkable; RaftBounds and RaftCollisionManager only follow
	/// walkable blocks.
	/// </summary>
	[SerializeField]
	private bool walkable;

	[SerializeField]
	private int maxHealth = 100;

	private int health;

	private ColorValue instanceColor;

	public int MaxHealth
	{
		get
		{
			return maxHealth;
		}
		set
		{
			maxHealth = value;
		}
	}

	public int Health => health;

	protected virtual void Awake()
	{
		health = maxHealth;
	}

	public bool IsWalkable()
	{
		return walkable;
	}

	public void SetHealth(int health)
	{
		this.health = health;
	}

	public bool HasColor(ColorValue color)
	{
		return instanceColor != null && color != null && instanceColor.uniqueColorIndex == color.uniqueColorIndex;
	}

	public void SetInstanceColor(ColorValue color)
	{
		instanceColor = color;
	}

	/// <summary>
	/// 0 means the block has no colour of its own.
	/// </summary>
	public uint GetUniqueColorIndex()
	{
		return (instanceColor == null) ? 0u : instanceColor.uniqueColorIndex;
	}

	public override RGD Serialize_Save()
	{
		return new RGD_Block(RGDType.Block, this);
	}
}
