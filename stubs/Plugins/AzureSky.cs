// Stand-in for the Azure sky plug-in: its controller's day timeline and the camera fog effect (nothing is rendered).
using UnityEngine;

/// <summary>
/// Runs the time of day: Azure_Timeline goes from 0 to 24 over dayLength seconds and wraps back to 0.
/// </summary>
public class AzureSkyController : MonoBehaviour
{
	public float Azure_Timeline = 6f;

	/// <summary>
	/// Seconds for one full day.
	/// </summary>
	public float dayLength = 1440f;

	private void Update()
	{
		Azure_Timeline += Time.deltaTime * 24f / dayLength;

		if (Azure_Timeline >= 24f)
			Azure_Timeline -= 24f;
	}
}

public class AzureSkyFogScattering : MonoBehaviour
{
}
