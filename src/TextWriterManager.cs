using UnityEngine;

/// <summary>Finds the placed text writers (signs) by their block's object index.</summary>
public class TextWriterManager : MonoBehaviour
{
	void Awake()
	{
		ComponentManager<TextWriterManager>.Value = this;
	}

	public TextWriterObject GetTextWriterObjectFromObjectIndex(uint blockObjectIndex)
	{
		Block block = BlockCreator.GetBlockByObjectIndex(blockObjectIndex);
		return block != null ? block.GetComponent<TextWriterObject>() : null;
	}
}
