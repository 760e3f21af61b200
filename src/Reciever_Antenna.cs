using UnityEngine;

/// <summary>
/// An antenna block; connects to a receiver by taking a free antenna spot on it.
/// </summary>
public class Reciever_Antenna : MonoBehaviour
{
	public Reciever reciever;

	public void ConnectToReciever(Reciever reciever)
	{
		for (int i = 0; i < reciever.antennas.Length; i++)
		{
			if (reciever.antennas[i] == this)
				return;
		}

		for (int i = 0; i < reciever.antennas.Length; i++)
		{
			if (reciever.antennas[i] == null)
			{
				reciever.antennas[i] = this;
				this.reciever = reciever;
				return;
			}
		}
	}
}
