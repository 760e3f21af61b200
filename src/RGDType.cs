/// <summary>
/// Kind of a saved record, passed to each record's constructor when saving.
/// </summary>
public enum RGDType
{
	None,
	World,
	Block_Brick,
	Block_CookingStand,
	Block_BirdsNest,
	Block_Cropplot,
	Block_Door,
	Block_ItemCollector,
	Block_Reciever,
	Block_ResearchTable,
	Block_Storage,
	Block,
	Block_Sail,
	Block_Anchor_Stationary,
	Block_Anchor_Throwable
}
