// Stand-in for the EZCameraShake plug-in's CameraShaker: shakes fade in and out and move the object's local position.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
	public class CameraShaker : MonoBehaviour
	{
		public static CameraShaker Instance;

		private class Shake
		{
			public float magnitude;
			public float fadeInTime;
			public float fadeOutTime;
			public float time;
		}

		private readonly List<Shake> shakes = new List<Shake>();
		private Vector3 appliedOffset;

		/// <summary>
		/// Strength of the shaking this frame, the sum of the active shakes.
		/// </summary>
		public float CurrentMagnitude { get; private set; }

		/// <summary>
		/// One shake that grows to magnitude over fadeInTime, then fades out over fadeOutTime.
		/// </summary>
		public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
		{
			shakes.Add(new Shake { magnitude = magnitude, fadeInTime = fadeInTime, fadeOutTime = fadeOutTime });
		}

		private void Update()
		{
			float total = 0f;
			for (int i = shakes.Count - 1; i >= 0; i--)
			{
				Shake shake = shakes[i];
				shake.time += Time.deltaTime;

				if (shake.time >= shake.fadeInTime + shake.fadeOutTime)
				{
					shakes.RemoveAt(i);
					continue;
				}

				if (shake.time < shake.fadeInTime)
					total += shake.magnitude * shake.time / shake.fadeInTime;
				else
					total += shake.magnitude * (1f - (shake.time - shake.fadeInTime) / shake.fadeOutTime);
			}
			CurrentMagnitude = total;

			// Replaces last frame's offset so the object returns to rest when the shakes end.
			Vector3 offset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * (total * 0.1f);
			transform.localPosition += offset - appliedOffset;
			appliedOffset = offset;
		}

		public static void ResetState()
		{
			Instance = null;
		}
	}
}
