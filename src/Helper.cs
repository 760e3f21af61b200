using System;
using UnityEngine;

/// <summary>Small shared helpers used across the game's scripts.</summary>
public static class Helper
{
	/// <summary>Casts a ray forward from the local player's camera, ignoring the local player.</summary>
	public static bool HitAtCursor(out RaycastHit hit, float distance)
	{
		return HitAtCursor(out hit, distance, ~(1 << LayerMask.NameToLayer("LocalPlayer")));
	}

	/// <summary>Casts a ray forward from the local player's camera against the layers in the mask.</summary>
	public static bool HitAtCursor(out RaycastHit hit, float distance, int layerMask)
	{
		Transform cameraTransform = ComponentManager<Network_Player>.Value.CameraTransform;
		return Physics.Raycast(cameraTransform.position, cameraTransform.forward, out hit, distance, layerMask);
	}

	/// <summary>Maps value from the range fromMin..fromMax onto toMin..toMax (not clamped).</summary>
	public static float MapValue(float fromMin, float fromMax, float value, float toMin, float toMax)
	{
		return toMin + (value - fromMin) / (fromMax - fromMin) * (toMax - toMin);
	}

	/// <summary>Where value lies between min (0) and max (1).</summary>
	public static float NormalizeValue(float value, float min, float max)
	{
		return (value - min) / (max - min);
	}

	public static bool ObjectIsOnLayer(GameObject obj, int layerMask)
	{
		return (layerMask & (1 << obj.layer)) != 0;
	}

	/// <summary>The English text for a term; the term itself when it is not in the table.</summary>
	public static string GetTerm(string term)
	{
		string text;
		if (Terms.English.TryGetValue(term, out text))
			return text;
		return term;
	}

	/// <summary>The child's position in the root's local space.</summary>
	public static Vector3 GetLocalPositionComparedToRoot(Transform root, Transform child)
	{
		return root.InverseTransformPoint(child.position);
	}

	/// <summary>Converts a deserialized value (for example an int) to the numeric type wanted.</summary>
	public static T ObjToValue<T>(object obj)
	{
		return (T)Convert.ChangeType(obj, typeof(T));
	}

	public static void SetCursorVisibleAndLockState(bool visible, CursorLockMode lockMode)
	{
		Cursor.visible = visible;
		Cursor.lockState = lockMode;
	}

	/// <summary>A short name for showing a key, e.g. "LMB", "1", "LCtrl".</summary>
	public static string ToShortString(this KeyCode key)
	{
		switch (key)
		{
			case KeyCode.Mouse0:
				return "LMB";
			case KeyCode.Mouse1:
				return "RMB";
			case KeyCode.Mouse2:
				return "MMB";
			case KeyCode.None:
				return string.Empty;
		}

		string name = key.ToString();
		if (name.StartsWith("Alpha"))
			return name.Substring(5);
		if (name.StartsWith("Keypad"))
			return "Num" + name.Substring(6);
		if (name.StartsWith("Left"))
			name = "L" + name.Substring(4);
		else if (name.StartsWith("Right"))
			name = "R" + name.Substring(5);
		return name.Replace("Control", "Ctrl");
	}
}
