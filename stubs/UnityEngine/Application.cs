// Stand-in for UnityEngine's Application (Unity engine is not available here).
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>Never the editor here: the game runs as a player build.</summary>
		public static bool isEditor => false;
		public static bool isPlaying => true;

		/// <summary>Where saves and settings go; the host may point it elsewhere.</summary>
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "GameStandIn", "persistent");
		public static string dataPath { get; set; } = Directory.GetCurrentDirectory();

		/// <summary>True once Quit was called; nothing else stops.</summary>
		public static bool QuitRequested { get; private set; }

		public static void Quit() { QuitRequested = true; }

		public static void ResetState() { QuitRequested = false; }
	}
}
