using UnityEngine;

/// <summary>
/// A radio receiver block: runs on a battery and uses the antennas connected to it.
/// </summary>
public class Reciever : MonoBehaviour_ID
{
	public Battery battery;
	public Reciever_Antenna[] antennas = new Reciever_Antenna[3];

	public override RGD Serialize_Save()
	{
		return new RGD_Reciever(RGDType.Block_Reciever, this, ComponentManager<Network_Host>.Value.worldManager.recieverInfo);
	}
}
