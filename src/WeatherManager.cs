using UnityEngine;

/// <summary>
/// Holds the current weather; others read its roughness from anywhere.
/// </summary>
public class WeatherManager : MonoBehaviour
{
	[SerializeField]
	[Range(0f, 1f)]
	private float roughness;

	public static float WeatherRoughness { get; private set; }

	private void Update()
	{
		WeatherRoughness = roughness;
	}
}
