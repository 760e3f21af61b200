// Stand-in for UnityEngine's Screen and Resolution (Unity engine is not available here); the host sets the resolution list.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;

		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public static class Screen
	{
		private static Resolution[] list;

		public static Resolution[] resolutions => list;
		public static Resolution currentResolution { get; private set; }
		public static int width => currentResolution.width;
		public static int height => currentResolution.height;
		public static bool fullScreen { get; set; }

		static Screen() { ResetState(); }

		public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 0); }

		/// <summary>Refresh rate 0 keeps the current one, as Unity does.</summary>
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			currentResolution = new Resolution { width = width, height = height, refreshRate = preferredRefreshRate == 0 ? currentResolution.refreshRate : preferredRefreshRate };
			fullScreen = fullscreen;
		}

		/// <summary>Host: the resolutions the display offers (Screen.resolutions).</summary>
		public static void SetResolutions(Resolution[] resolutions) { list = resolutions; }

		public static void ResetState()
		{
			Resolution full = new Resolution { width = 1920, height = 1080, refreshRate = 60 };
			list = new Resolution[] { new Resolution { width = 1280, height = 720, refreshRate = 60 }, full };
			currentResolution = full;
			fullScreen = true;
		}
	}
}
