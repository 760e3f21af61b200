using UnityEngine;

/// <summary>One player stat (hunger, thirst, health, oxygen) kept between 0 and its max.</summary>
[System.Serializable]
public class Stat
{
	public float Max = 100;

	[SerializeField]
	private float value = 100;

	public float Value
	{
		get { return value; }
		set { this.value = Mathf.Clamp(value, 0, Max); }
	}
}
