// Stand-in for UnityEngine's QualitySettings and its enums (Unity engine is not available here); plain values.
namespace UnityEngine
{
	public enum ShadowQuality
	{
		Disable,
		HardOnly,
		All
	}

	public enum ShadowResolution
	{
		Low,
		Medium,
		High,
		VeryHigh
	}

	public static class QualitySettings
	{
		private static int level;

		public static int vSyncCount { get; set; }
		public static int masterTextureLimit { get; set; }
		public static ShadowQuality shadows { get; set; }
		public static int shadowCascades { get; set; }
		public static float shadowDistance { get; set; }
		public static ShadowResolution shadowResolution { get; set; }

		static QualitySettings() { ResetState(); }

		public static int GetQualityLevel() { return level; }

		/// <summary>
		/// Only stores the index. Unity's SetQualityLevel also applies that level's settings, but
		/// here vSyncCount, shadows and the other values stay as they are.
		/// </summary>
		public static void SetQualityLevel(int index) { level = index; }

		public static void ResetState()
		{
			level = 0;
			vSyncCount = 1;
			masterTextureLimit = 0;
			shadows = ShadowQuality.All;
			shadowCascades = 4;
			shadowDistance = 150f;
			shadowResolution = ShadowResolution.High;
		}
	}
}
