using UnityEngine;

/// <summary>Charges from 0 to 1 over <see cref="chargeTime"/> seconds while held.</summary>
[System.Serializable]
public class ChargeMeter
{
	public float chargeTime = 1f;

	public float ChargeNormal { get; private set; }

	public void Charge()
	{
		ChargeNormal = Mathf.Clamp01(ChargeNormal + Time.deltaTime / chargeTime);
	}

	public void Reset()
	{
		ChargeNormal = 0;
	}
}
