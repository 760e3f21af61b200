using System;

/// <summary>
/// Everything the options menu saves, written to the settings file.
/// </summary>
[Serializable]
public class RGD_Settings
{
	public RGD_Settings_Controls controls = new RGD_Settings_Controls();
	public RGD_Settings_Graphics graphics = new RGD_Settings_Graphics();
}
