// Stand-in for UnityEngine's Input (Unity engine is not available here); the host sets keys, axes and the mouse.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; set; }
		public static Vector2 mouseScrollDelta { get; set; }

		public static bool anyKey => held.Count > 0;
		public static bool anyKeyDown => down.Count > 0;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

		/// <summary>Host: press or release a key. A press reads as down, a release as up, until the end of the next frame.</summary>
		public static void SetKey(KeyCode key, bool isHeld)
		{
			if (isHeld)
			{
				if (held.Add(key))
					down.Add(key);
			}
			else if (held.Remove(key))
			{
				up.Add(key);
			}
		}

		/// <summary>Host: GetAxis/GetAxisRaw return this value until it is changed.</summary>
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		/// <summary>Called by Engine.Step at the end of a frame: clears the keys that went down or up.</summary>
		public static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}

		public static void ResetState()
		{
			held.Clear();
			down.Clear();
			up.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
			mouseScrollDelta = Vector2.zero;
		}
	}
}
