using System;

/// <summary>
/// The look and name a player joins with; sent along when the player is created.
/// </summary>
[Serializable]
public class RGD_Settings_Character
{
	public string Name;
	public int ModelIndex;
}
