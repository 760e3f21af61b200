using UnityEngine;

/// <summary>
/// The battery slot of a receiver: empty, or a battery with a number of uses left.
/// </summary>
public class Battery : MonoBehaviour
{
	private bool on;
	private int batteryUses = -1;

	public bool BatterySlotIsEmpty { get { return batteryUses < 0; } }
	public int BatteryUses { get { return batteryUses; } }

	/// <summary>
	/// Only a battery that is inserted can be on.
	/// </summary>
	public bool On
	{
		get { return on; }
		set { on = value && !BatterySlotIsEmpty; }
	}

	public void Insert(Network_Player player, int uses)
	{
		batteryUses = uses;
	}
}
