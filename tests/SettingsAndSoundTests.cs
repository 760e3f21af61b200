/*
 * Drives the settings menu, camera effects and sound manager through a built scene. It checks the
 * results against RGD_Settings records, the engine's quality values and the recorded FMOD
 * one-shots. Each test redirects Application.persistentDataPath to its own temp folder and Dispose
 * restores it, so a settings file written by one test is never read by another. Row finds a
 * keybind row by its identifier, and Field reads private fields through GameScene.Get. Together
 * they let the tests press buttons, move sliders and flip toggles as a player would.
 */
using System;
using System.IO;
using FMOD.Studio;
using FMODUnity;
using UltimateWater;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SettingsAndSoundTests : IDisposable
{
	readonly string defaultPath = Application.persistentDataPath;

	public SettingsAndSoundTests()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "raft-tests", Guid.NewGuid().ToString("N"));
	}

	public void Dispose()
	{
		Application.persistentDataPath = defaultPath;
	}

	static KeybindInterface Row(GameScene scene, string identifier)
	{
		// Gives null when no row has the identifier, since Array.Find returns the default on no
		// match.
		return Array.Find(scene.settings.controls.GetComponentsInChildren<KeybindInterface>(), row => row.Identifier == identifier);
	}

	/// <summary>
	/// Reads the named private field of target as T, reaching sliders, toggles, dropdowns and FMOD
	/// event instances.
	/// </summary>
	static T Field<T>(object target, string name) => GameScene.Get<T>(target, name);

	[Fact]
	public void Controls_load_saved_keybinds_rebind_a_key_and_save_every_row()
	{
		GameScene scene = GameScene.Build();
		ControlsSettingsBox controls = scene.settings.controls;
		RGD_Settings saved = new RGD_Settings();
		saved.controls.mouseSensitivity = 2.26f;
		saved.controls.invertMouseY = true;
		// Only Jump is saved; the LMB check below shows that rows missing from the saved list keep
		// their default keys.
		saved.controls.keybinds = new[] { new Keybind("Jump", KeyCode.J, KeyCode.K) };
		controls.Load(saved);

		Assert.Equal(KeyCode.J, MyInput.Keybinds["Jump"].MainKey);
		Assert.Equal(KeyCode.Mouse0, MyInput.Keybinds["LMB"].MainKey);
		// The label shows one decimal, so 2.26 appears as 2.3.
		Assert.Equal("2.3", Field<Text>(controls, "sensitivityText").text);
		Assert.True(controls.InvertMouseY);
		// K is Jump's second key, so pressing it alone must still fire Jump.
		Input.SetKey(KeyCode.K, true);
		Assert.True(MyInput.GetButtonDown("Jump"));
		Input.SetKey(KeyCode.K, false);
		Engine.Step();

		KeybindInterface sprint = Row(scene, "Sprint");
		// Clicking the main key starts listening; the old key stays bound until a later frame sees
		// a key press, which then becomes the new binding.
		Field<KeyConnection>(sprint, "mainKey").button.onClick.Invoke();
		Engine.Step();
		Assert.Equal(KeyCode.LeftShift, MyInput.Keybinds["Sprint"].MainKey);
		Input.SetKey(KeyCode.R, true);
		Engine.Step();
		Assert.Equal(KeyCode.R, MyInput.Keybinds["Sprint"].MainKey);
		Input.SetKey(KeyCode.R, false);

		Field<Slider>(controls, "sensitivitySlider").value = 4f;
		Assert.Equal("4.0", Field<Text>(controls, "sensitivityText").text);
		RGD_Settings written = new RGD_Settings();
		controls.Save(written);
		Assert.Equal(4f, written.controls.mouseSensitivity);
		Assert.True(written.controls.invertMouseY);
		// Save writes one keybind for every row in the panel, not only for the rows that were
		// loaded.
		Assert.Equal(controls.GetComponentsInChildren<KeybindInterface>().Length, written.controls.keybinds.Length);
		Assert.Contains(written.controls.keybinds, k => k.Identifier == "Sprint" && k.MainKey == KeyCode.R);
	}

	[Fact]
	public void Graphics_load_apply_change_and_save()
	{
		GameScene scene = GameScene.Build();
		GraphicsSettingsBox graphics = scene.settings.graphics;
		PostProcessingProfile effects = graphics.postEffects;
		RGD_Settings saved = new RGD_Settings();
		saved.graphics.overallQuality = 3;
		saved.graphics.waterQuality = 1;
		saved.graphics.vsync = 1;
		saved.graphics.ambientOcclusion = true;
		saved.graphics.antialiasing = true;
		saved.graphics.textureQuality = 1;
		saved.graphics.shadowCascades = 4;
		saved.graphics.shadowDistance = 120f;
		saved.graphics.resolutionWidth = 1280;
		saved.graphics.resolutionHeight = 720;
		saved.graphics.resolutionRefreshRate = 60;
		graphics.Load(saved);

		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Assert.Equal(1, WaterQualitySettings.Instance.GetQualityLevel());
		Assert.Equal(1, QualitySettings.vSyncCount);
		Assert.True(effects.ambientOcclusion.enabled && effects.antialiasing.enabled);
		Assert.True(Field<Toggle>(graphics, "aoToggle").isOn);
		// Saved values and dropdown entries differ: texture quality 1 shows as entry 2, four
		// cascades as entry 2, and 1280x720 at 60 Hz as entry 0.
		Assert.Equal(2, Field<Dropdown>(graphics, "textureQualityDropdown").value);
		Assert.Equal(2, Field<Dropdown>(graphics, "shadowCascadeDropdown").value);
		Assert.Equal(0, Field<Dropdown>(graphics, "resolutionDropdown").value);
		Assert.Equal(120f, Field<Slider>(graphics, "shadowDistanceSlider").value);

		// Changing a control applies at once with no save step, so the asserts below read the
		// engine and the post effects directly.
		Field<Toggle>(graphics, "aoToggle").isOn = false;
		Field<Toggle>(graphics, "vsyncToggle").isOn = false;
		Field<Dropdown>(graphics, "shadowCascadeDropdown").value = 1;
		Field<Dropdown>(graphics, "resolutionDropdown").value = 1;
		Field<Dropdown>(graphics, "qualitySettingsDropdown").value = 1;
		Assert.False(effects.ambientOcclusion.enabled);
		Assert.Equal(0, QualitySettings.vSyncCount);
		// Cascade entry 1 gives two cascades.
		Assert.Equal(2, QualitySettings.shadowCascades);
		Assert.Equal(1920, Screen.currentResolution.width);
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		// Dropping overall quality to level 1 is expected to switch off the camera's volumetric
		// light.
		Assert.False(scene.LocalPlayer.Camera.GetComponent<VolumetricLightRenderer>().enabled);

		RGD_Settings written = new RGD_Settings();
		graphics.Save(written);
		Assert.Equal(1, written.graphics.overallQuality);
		Assert.False(written.graphics.ambientOcclusion);
		Assert.Equal(2, written.graphics.shadowCascades);
		Assert.Equal(1920, written.graphics.resolutionWidth);
	}

	[Fact]
	public void Underwater_turns_camera_effects_off_and_the_lobby_restores_post_effects()
	{
		GameScene scene = GameScene.Build();
		GraphicsSettingsBox graphics = scene.settings.graphics;
		// Sets quality 3 first so the camera effects start enabled and their switch-off under
		// water can be seen.
		Field<Dropdown>(graphics, "qualitySettingsDropdown").value = 3;
		Network_Player player = scene.LocalPlayer;
		VolumetricLightRenderer volumetric = player.Camera.GetComponent<VolumetricLightRenderer>();
		AzureSkyFogScattering fog = player.Camera.GetComponent<AzureSkyFogScattering>();
		player.transform.position = new Vector3(0f, -3f, 0f);
		Engine.Run(0.5f);
		Assert.Equal(SubmersionState.Full, player.Controller.SubmersionState);
		Assert.False(volumetric.enabled);
		Assert.False(fog.enabled);

		Input.SetKey(KeyCode.Space, true);
		// Holding jump for four seconds is expected to bring the player back to the surface and
		// turn both effects on again.
		Engine.Run(4f);
		Input.SetKey(KeyCode.Space, false);
		Assert.Equal(SubmersionState.None, player.Controller.SubmersionState);
		Assert.True(volumetric.enabled);
		Assert.True(fog.enabled);

		// Flips the vignette away from the menu's setting so loading the lobby has something to
		// restore.
		graphics.postEffects.vignette.enabled = !graphics.vignetteEnabled;
		SceneManager.LoadScene(scene.network.lobbySceneName);
		Assert.Equal(graphics.vignetteEnabled, graphics.postEffects.vignette.enabled);
	}

	[Fact]
	public void Saved_settings_are_loaded_at_the_next_start()
	{
		GameScene scene = GameScene.Build();
		Field<Slider>(scene.settings.controls, "sensitivitySlider").value = 6f;
		Row(scene, "Jump").Set(new Keybind("Jump", KeyCode.G, KeyCode.None));
		Field<Toggle>(scene.settings.graphics, "aaToggle").isOn = false;
		// Pressing the menu's save button writes the settings file, and building the next scene
		// must read it back.
		scene.settings.transform.Find("SaveButton").GetComponent<Button>().onClick.Invoke();
		Assert.True(File.Exists(Settings.FilePath));

		GameScene next = GameScene.Build();
		Assert.Equal(6f, next.settings.controls.MouseSensitivity);
		Assert.Equal(KeyCode.G, MyInput.Keybinds["Jump"].MainKey);
		Assert.False(next.settings.graphics.postEffects.antialiasing.enabled);
	}

	[Fact]
	public void Sound_manager_snapshots_clamps_and_one_shots()
	{
		GameScene scene = GameScene.Build();
		SoundManager sound = scene.sound;
		PLAYBACK_STATE state;
		scene.canvas.OpenMenu(MenuType.PauseMenu);
		// The pause snapshot is expected to play while the pause menu is open and stop when it
		// closes.
		Field<EventInstance>(sound, "eventInstance_snapshot_Pause").getPlaybackState(out state);
		Assert.Equal(PLAYBACK_STATE.PLAYING, state);
		scene.canvas.CloseMenu(MenuType.PauseMenu);
		Field<EventInstance>(sound, "eventInstance_snapshot_Pause").getPlaybackState(out state);
		Assert.Equal(PLAYBACK_STATE.STOPPED, state);

		scene.LocalPlayer.transform.position = new Vector3(0f, -6f, 0f);
		Engine.Run(0.3f);
		Field<EventInstance>(sound, "eventInstance_snapshot_UnderWater").getPlaybackState(out state);
		Assert.Equal(PLAYBACK_STATE.PLAYING, state);

		// Roughness above 1 is clamped to 1, and a negative player height reaches the ocean
		// emitter as 0.
		sound.SetOceanRoughness(1.4f);
		Assert.Equal(1f, sound.GetOceanRoughness());
		sound.SetOceanPlayerHeight(-2f);
		Assert.Equal(0f, Field<StudioEventEmitter>(sound, "eventEmitter_Ocean").GetParameter("height"));

		sound.PlayBlockBreak(Vector3.zero, true);
		sound.PlayToolBreak(sound.transform);
		sound.PlayUI_Click();
		Assert.Contains("event:/BlockBreak", RuntimeManager.PlayedOneShots);
		Assert.Contains("event:/ToolBreak", RuntimeManager.PlayedOneShots);
		Assert.Contains("event:/UI_Click", RuntimeManager.PlayedOneShots);

		SoundManager second = new GameObject("SoundManager2").AddComponent<SoundManager>();
		Engine.Step();
		// Unity's == reports a destroyed object as null, so this checks that the second manager
		// removed itself while the first stays registered.
		Assert.True(second == null);
		Assert.Same(sound, ComponentManager<SoundManager>.Value);
	}

	[Fact]
	public void Collision_sound_plays_once_per_cooldown()
	{
		GameScene.Build();
		GameObject crate = new GameObject("Crate");
		OnCollisionPlaySound collisionSound = crate.AddComponent<OnCollisionPlaySound>();
		// With the cooldown on, two hits in the same frame give one play; a third hit after 1.1 s
		// plays again.
		collisionSound.cooldown = true;
		GameScene.Set(collisionSound, "eventRef_sound", "event:/Crate/Hit");
		Collision hit = new Collision(new GameObject("Floor").AddComponent<BoxCollider>(), Vector3.down);
		crate.SendMessage("OnCollisionEnter", hit);
		crate.SendMessage("OnCollisionEnter", hit);
		Assert.Single(RuntimeManager.PlayedOneShots.FindAll(p => p == "event:/Crate/Hit"));
		Engine.Run(1.1f);
		crate.SendMessage("OnCollisionEnter", hit);
		Assert.Equal(2, RuntimeManager.PlayedOneShots.FindAll(p => p == "event:/Crate/Hit").Count);
	}

	[Fact]
	public void Hud_canvas_hides_while_a_menu_is_open()
	{
		GameScene scene = GameScene.Build();
		// The HUD is the canvas that carries CanvasDisabler; opening a menu disables it and
		// closing the menu enables it again.
		Canvas hud = scene.root.GetComponentInChildren<CanvasDisabler>().GetComponent<Canvas>();
		scene.canvas.OpenMenu(MenuType.PauseMenu);
		Assert.False(hud.enabled);
		scene.canvas.CloseMenu(MenuType.PauseMenu);
		Assert.True(hud.enabled);
	}
}
