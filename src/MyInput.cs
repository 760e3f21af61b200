using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Input read through the player's key bindings. The table is filled by ControlsSettingsBox.Load;
/// an identifier without a binding reads as not pressed.
/// </summary>
public static class MyInput
{
	public static Dictionary<string, Keybind> Keybinds = new Dictionary<string, Keybind>();

	public static bool GetButton(string identifier)
	{
		Keybind keybind;
		if (!Keybinds.TryGetValue(identifier, out keybind))
			return false;
		return Input.GetKey(keybind.MainKey) || Input.GetKey(keybind.AltKey);
	}

	public static bool GetButtonDown(string identifier)
	{
		Keybind keybind;
		if (!Keybinds.TryGetValue(identifier, out keybind))
			return false;
		return Input.GetKeyDown(keybind.MainKey) || Input.GetKeyDown(keybind.AltKey);
	}

	public static bool GetButtonUp(string identifier)
	{
		Keybind keybind;
		if (!Keybinds.TryGetValue(identifier, out keybind))
			return false;
		return Input.GetKeyUp(keybind.MainKey) || Input.GetKeyUp(keybind.AltKey);
	}

	/// <summary>
	/// Axes are the engine's named input axes.
	/// </summary>
	public static float GetAxis(string identifier)
	{
		return Input.GetAxis(identifier);
	}
}
