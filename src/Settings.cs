using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Holds the options menu boxes, loads the saved settings into them at start and writes them
/// back when the options are saved.
/// </summary>
public class Settings : MonoBehaviour
{
	public ControlsSettingsBox controls;
	public GraphicsSettingsBox graphics;

	public const string FileName = "Settings.rgd";

	public static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, FileName); }
	}

	void Awake()
	{
		ComponentManager<Settings>.Value = this;
	}

	void Start()
	{
		RGD_Settings settings = LoadSettingsFile();

		controls.SettingStart();
		graphics.SettingStart();

		controls.Load(settings);
		graphics.Load(settings);
	}

	void Update()
	{
		controls.SettingsUpdate();
		graphics.SettingsUpdate();
	}

	/// <summary>
	/// Called by the options menu's save button.
	/// </summary>
	public void SaveSettings()
	{
		RGD_Settings settings = new RGD_Settings();

		controls.Save(settings);
		graphics.Save(settings);

		Directory.CreateDirectory(Application.persistentDataPath);
		using (FileStream stream = File.Create(FilePath))
		{
			new BinaryFormatter().Serialize(stream, settings);
		}
	}

	/// <summary>
	/// Returns the saved settings, or the defaults when there is no file.
	/// </summary>
	RGD_Settings LoadSettingsFile()
	{
		if (!File.Exists(FilePath))
			return new RGD_Settings();

		using (FileStream stream = File.OpenRead(FilePath))
		{
			return (RGD_Settings)new BinaryFormatter().Deserialize(stream);
		}
	}
}
