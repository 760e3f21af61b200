using System;
using UnityEngine;

/// <summary>
/// A named action bound to a main and an alternate key; saved with the controls settings.
/// </summary>
[Serializable]
public class Keybind
{
	string identifier;
	KeyCode mainKey;
	KeyCode altKey;

	public string Identifier { get { return identifier; } }
	public KeyCode MainKey { get { return mainKey; } set { mainKey = value; } }
	public KeyCode AltKey { get { return altKey; } set { altKey = value; } }

	public Keybind(string identifier, KeyCode mainKey, KeyCode altKey)
	{
		this.identifier = identifier;
		this.mainKey = mainKey;
		this.altKey = altKey;
	}
}
