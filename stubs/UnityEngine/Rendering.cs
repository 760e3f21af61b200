// Stand-in for UnityEngine.Rendering's enums (Unity engine is not available here).
namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off,
		On,
		TwoSided,
		ShadowsOnly
	}
}
