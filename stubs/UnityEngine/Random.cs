// Stand-in for UnityEngine's Random (Unity engine is not available here).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		/// Int range: max is excluded (min when max <= min).
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }

	}
}
