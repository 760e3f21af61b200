// Stand-in for the volumetric lighting camera effect (VolumetricLightRenderer); nothing is rendered.
using UnityEngine;

public class VolumetricLightRenderer : MonoBehaviour
{
	public enum VolumtericResolution
	{
		Full,
		Half
	}

	public VolumtericResolution Resolution = VolumtericResolution.Half;
}
