// Stand-in for the FMOD Studio audio engine and its Unity integration (FMODUnity, FMOD.Studio); nothing is heard, state is kept.
using System;
using System.Collections.Generic;
using UnityEngine;
using FMOD.Studio;

namespace FMOD.Studio
{
	public enum STOP_MODE
	{
		ALLOWFADEOUT,
		IMMEDIATE
	}

	public enum PLAYBACK_STATE
	{
		PLAYING,
		STOPPED
	}

	/// <summary>
	/// A handle to one playing event; copies share the same event. The default value is an invalid handle.
	/// </summary>
	public struct EventInstance
	{
		private class EventState
		{
			public string path;
			public PLAYBACK_STATE state = PLAYBACK_STATE.STOPPED;
			public Dictionary<string, float> parameters = new Dictionary<string, float>();
			public bool released;
			public Transform attachedTransform;
			public Vector3 attachedOffset;
		}

		private EventState handle;

		internal EventInstance(string path)
		{
			handle = new EventState();
			handle.path = path;
		}

		public bool isValid()
		{
			return handle != null && !handle.released;
		}

		public void start()
		{
			if (isValid())
				handle.state = PLAYBACK_STATE.PLAYING;
		}

		public void stop(STOP_MODE mode)
		{
			if (isValid())
				handle.state = PLAYBACK_STATE.STOPPED;
		}

		public void getPlaybackState(out PLAYBACK_STATE state)
		{
			state = isValid() ? handle.state : PLAYBACK_STATE.STOPPED;
		}

		public void setParameterValue(string name, float value)
		{
			if (isValid())
				handle.parameters[name] = value;
		}

		public void getParameterValue(string name, out float value)
		{
			value = 0f;
			if (isValid())
				handle.parameters.TryGetValue(name, out value);
		}

		public void release()
		{
			if (handle != null)
				handle.released = true;
		}

		/// <summary>
		/// Stops and releases the event, then clears this handle.
		/// </summary>
		public void stopReleaseClear(STOP_MODE mode)
		{
			stop(mode);
			release();
			handle = null;
		}

		internal void Attach(Transform transform, Vector3 offset)
		{
			if (isValid())
			{
				handle.attachedTransform = transform;
				handle.attachedOffset = offset;
			}
		}
	}
}

namespace FMODUnity
{
	[AttributeUsage(AttributeTargets.Field)]
	public class EventRefAttribute : Attribute
	{
	}

	public static class RuntimeManager
	{
		/// <summary>
		/// Event paths of every one-shot played, in order.
		/// </summary>
		public static List<string> PlayedOneShots = new List<string>();

		public static void PlayOneShot(string path, Vector3 position = default(Vector3))
		{
			PlayedOneShots.Add(path);
		}

		public static void PlayOneShot(string path, string parameterName, float parameterValue, Vector3 position = default(Vector3))
		{
			PlayedOneShots.Add(path);
		}

		public static void PlayOneShotAttached(string path, GameObject gameObject)
		{
			PlayedOneShots.Add(path);
		}

		public static EventInstance CreateInstance(string path)
		{
			return new EventInstance(path);
		}

		public static void AttachInstanceToGameObject(EventInstance instance, Transform transform, Vector3 offset, bool followRotation)
		{
			instance.Attach(transform, offset);
		}

		public static void ResetState()
		{
			PlayedOneShots.Clear();
		}
	}

	public class StudioEventEmitter : MonoBehaviour
	{
		[EventRef]
		public string Event = string.Empty;

		private bool playing;
		private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}

		public bool IsPlaying()
		{
			return playing;
		}

		public void SetParameter(string name, float value)
		{
			parameters[name] = value;
		}

		/// <summary>
		/// The value last set for the parameter, 0 when never set.
		/// </summary>
		public float GetParameter(string name)
		{
			float value;
			parameters.TryGetValue(name, out value);
			return value;
		}
	}
}
