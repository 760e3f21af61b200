// Stand-in for the UltimateWater ocean plug-in (Water, WaterCamera, SubmersionState, WaterQualitySettings); no water is rendered.
using UnityEngine;

namespace UltimateWater
{
	public enum SubmersionState
	{
		None,
		Partial,
		Full
	}

	public class Water : MonoBehaviour
	{
		private float time;

		/// <summary>
		/// The water's simulation time; it runs with the frame time and can be set (network sync).
		/// </summary>
		public float Time
		{
			get { return time; }
			set { time = value; }
		}

		private void Update()
		{
			time += UnityEngine.Time.deltaTime;
		}
	}

	public class WaterCamera : MonoBehaviour
	{
	}

	public class WaterQualitySettings
	{
		private static WaterQualitySettings instance;

		private int qualityLevel;

		public static WaterQualitySettings Instance
		{
			get
			{
				if (instance == null)
					instance = new WaterQualitySettings();
				return instance;
			}
		}

		public int GetQualityLevel()
		{
			return qualityLevel;
		}

		public void SetQualityLevel(int index)
		{
			qualityLevel = index;
		}

		public static void ResetState()
		{
			instance = null;
		}
	}
}
