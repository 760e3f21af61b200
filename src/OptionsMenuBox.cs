using UnityEngine;

/// <summary>
/// Base for one box of the options menu. Settings calls SettingStart and Load at start,
/// SettingsUpdate each frame and Save when the options are saved.
/// </summary>
public class OptionsMenuBox : MonoBehaviour
{
	public virtual void SettingStart()
	{
	}

	public virtual void SettingsUpdate()
	{
	}

	public virtual void Save(RGD_Settings settings)
	{
	}

	public virtual void Load(RGD_Settings settings)
	{
	}

	/// <summary>
	/// Settings drives SettingsUpdate, so this does not call it.
	/// </summary>
	protected virtual void Update()
	{
	}
}
