using UnityEngine;

/// <summary>
/// One item definition. UniqueIndex and UniqueName identify it in saves, messages and lookups.
/// </summary>
[CreateAssetMenu(fileName = "Item", menuName = "Dravelin/Item", order = 0)]
public class Item_Base : ScriptableObject
{
	[SerializeField]
	private int uniqueIndex;

	[SerializeField]
	private string uniqueName = string.Empty;

	[SerializeField]
	[Sirenix.OdinInspector.Title("Block placed by this item, if any", null, Sirenix.OdinInspector.TitleAlignments.Left, true, true)]
	private Block blockPrefab;

	public int UniqueIndex => uniqueIndex;

	public string UniqueName => uniqueName;

	public Block BlockPrefab => blockPrefab;
}
