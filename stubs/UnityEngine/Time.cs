// Stand-in for UnityEngine's Time (Unity engine is not available here); Engine.Step advances it.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		/// <summary>
		/// Internal in this stub, while Unity exposes Time.fixedTime publicly to scripts.
		/// </summary>
		internal static float fixedTime { get; set; }
		public static float timeScale { get; set; } = 1f;
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }

		public static void ResetState()
		{
			deltaTime = 0f;
			time = 0f;
			fixedDeltaTime = 0.02f;
			fixedTime = 0f;
			timeScale = 1f;
			unscaledDeltaTime = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}
}
