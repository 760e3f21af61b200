// Stand-in for UnityEngine's Cursor and CursorLockMode (Unity engine is not available here).
namespace UnityEngine
{
	public enum CursorLockMode
	{
		None,
		Locked,
		Confined
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }

		public static void ResetState()
		{
			visible = true;
			lockState = CursorLockMode.None;
		}
	}
}
