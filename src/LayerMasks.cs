/*
 * Copies layer masks set in the inspector, and masks built from layer names, into static fields so
 * other code can read them without a reference to this component. The static values exist only
 * after this component's Awake has run, so code that reads them earlier sees empty masks. Each
 * name-based mask holds a single layer bit, while the inspector masks can combine several layers.
 */
using UnityEngine;

public class LayerMasks : MonoBehaviour
{
	public LayerMask ignoreMask;

	public LayerMask waterWithObstruction;

	public LayerMask blockcreatorOverlap;

	public LayerMask groundMask;

	public LayerMask groundMask_NonRaft;

	public LayerMask groundMask_Raft;

	public LayerMask playerMask;

	public LayerMask projectileObstruction;

	/// <summary>
	/// Static copies shared by all readers; the last LayerMasks instance to run Awake decides their
	/// values.
	/// </summary>
	public static LayerMask MASK_TransparentFX;

	public static LayerMask MASK_BlockCreatorOverlap;

	public static LayerMask MASK_Water_with_obstruction;

	public static LayerMask MASK_Water;

	public static LayerMask MASK_Item;

	public static LayerMask MASK_IgnorePlayer;

	public static LayerMask MASK_Block;

	public static LayerMask MASK_BuildQuad;

	public static LayerMask MASK_Obstruction;

	public static LayerMask MASK_RemotePlayer;

	public static LayerMask MASK_GroundMask;

	public static LayerMask MASK_GroundMask_NonRaft;

	public static LayerMask MASK_GroundMask_Raft;

	public static LayerMask Mask_Players;

	public static LayerMask MASK_ProjectileObstruction;

	/// <summary>
	/// Inspector masks are copied as they are; the named layers are turned into one-bit masks
	/// below.
	/// </summary>
	private void Awake()
	{
		MASK_ProjectileObstruction = projectileObstruction;
		MASK_IgnorePlayer = ignoreMask;
		MASK_Water_with_obstruction = waterWithObstruction;
		MASK_BlockCreatorOverlap = blockcreatorOverlap;
		MASK_GroundMask = groundMask;
		MASK_GroundMask_NonRaft = groundMask_NonRaft;
		MASK_GroundMask_Raft = groundMask_Raft;
		Mask_Players = playerMask;
		// NameToLayer gives a layer index and shifting 1 by it sets that bit, for example the
		// built-in Water layer 4 gives 1 << 4 = 16.
		MASK_TransparentFX = 1 << LayerMask.NameToLayer("TransparentFX");
		MASK_Water = 1 << LayerMask.NameToLayer("Water");
		MASK_Item = 1 << LayerMask.NameToLayer("Item");
		MASK_Block = 1 << LayerMask.NameToLayer("Block");
		MASK_BuildQuad = 1 << LayerMask.NameToLayer("BuildQuad");
		MASK_Obstruction = 1 << LayerMask.NameToLayer("Obstruction");
		MASK_RemotePlayer = 1 << LayerMask.NameToLayer("RemotePlayer");
	}
}
