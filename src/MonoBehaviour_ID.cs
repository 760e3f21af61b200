using UnityEngine;

public class MonoBehaviour_ID : MonoBehaviour
{
	// Object Identifier.
	private uint objectIndex;

	public uint ObjectIndex
	{
		get
		{
			return objectIndex;
		}
		set
		{
			objectIndex = value;
		}
	}

	/// <summary>
	/// The base returns null, so callers must expect no save data from objects that do not override
	/// this.
	/// </summary>
	public virtual RGD Serialize_Save()
	{
		// This is left unimplemented on purpose.
		// The objects that need saving override this method.
		return null;
	}
}
