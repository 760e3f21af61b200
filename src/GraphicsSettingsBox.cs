/*
 * Drives the graphics options menu. UI callbacks write straight into Unity's QualitySettings,
 * Screen, the post-processing profile and the water quality singleton. Save reads those engine
 * values back into RGD_Settings_Graphics, and Load pushes saved values into both the controls and
 * the engine. Texture and shadow values are reapplied after a quality level change. Each frame,
 * SettingsUpdate switches the volumetric light renderer and sky fog on the local player's camera
 * to follow submersion. Chromatic aberration, vignette and colour grading captured at SettingStart
 * are restored whenever the lobby scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UltimateWater;

public class GraphicsSettingsBox : OptionsMenuBox
{
    [SerializeField] [Header("Components")] private Dropdown resolutionDropdown = null;
    [SerializeField] private Dropdown waterQualityDropdown = null;
    [SerializeField] private Dropdown qualitySettingsDropdown = null;
    [SerializeField] private Dropdown textureQualityDropdown = null;
    [SerializeField] private Dropdown shadowTypeDropdown = null;
    [SerializeField] private Dropdown shadowCascadeDropdown = null;
    [SerializeField] private Dropdown shadowResolutionDropdown = null;
    [SerializeField] private Toggle vsyncToggle = null;
    [SerializeField] private Toggle aoToggle = null;
    [SerializeField] private Toggle aaToggle = null;
    [SerializeField] private Slider shadowDistanceSlider = null;

    /// <summary>
    /// When false, SettingsUpdate stops after finding the player and never switches the volumetric
    /// renderer or fog.
    /// </summary>
    public bool disableEffectsUnderwater = true;
    public PostProcessingProfile postEffects;

    /// <summary>
    /// Together with the three settings fields below, this is the snapshot SavePostEffectSettings
    /// takes and LoadPostEffectSettings writes back.
    /// </summary>
    public bool aberationEnabled;
    public bool vignetteEnabled;
    private ChromaticAberrationModel.Settings aberationSettings;
    private VignetteModel.Settings vignetteSettings;
    private ColorGradingModel.Settings colorGradingSettings;
    /// <summary>
    /// Found lazily in SettingsUpdate. The frame in which one is found does no switching for it.
    /// </summary>
    private AzureSkyFogScattering skyFog;
    private VolumetricLightRenderer volumetricLightRenderer;
    private Water water;
    private Network_Player localPlayer;

    /// <summary>
    /// Searches the scene on each access until a Water is found, then caches it. While it is null,
    /// the water quality calls are skipped.
    /// </summary>
    public Water PlaywayWater
    {
        get
        {
            if (water == null)
                water = FindObjectOfType<Water>();

            return water;
        }
    }

    /// <summary>
    /// Dropdowns are filled before the snapshot is taken. The sceneLoaded subscription is removed
    /// again in OnDestroy.
    /// </summary>
    public override void SettingStart()
    {
        Initialize();
        SavePostEffectSettings();

        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
    }

    public override void SettingsUpdate()
    {
        base.Update();

        // Nothing is switched while in the lobby scene.
        if (Dravelin_Network.InLobbyScene)
            return;

        // Find local player
        if (localPlayer == null)
        {
            localPlayer = ComponentManager<Network_Player>.Value;
            // Waits until the next frame before using the player that was just found.
            return;
        }

        if (!disableEffectsUnderwater)
            return;

        // Only Full and None cause a change. Any other state leaves the renderer and fog as they
        // last were.
        SubmersionState submersionState = localPlayer.Controller.SubmersionState;

        // Get VolRend component that is on the players camera
        if (volumetricLightRenderer == null)
        {
            // Below quality level 2 the renderer is forced off whatever the water state. Otherwise
            // it goes off when fully submerged and back on when fully out.
            volumetricLightRenderer = GetComponentOnCamera<VolumetricLightRenderer>();
        }
        else if (!VolumetricLightingEnabled(qualitySettingsDropdown.value))
        {
            // Disable VolRend when it doesn't need to be rendered
            if (volumetricLightRenderer.enabled)
                volumetricLightRenderer.enabled = false;
        }
        // Disable VolRend when the player is underwater
        else if (submersionState == SubmersionState.Full && volumetricLightRenderer.enabled)
        {
            volumetricLightRenderer.enabled = false;
        }
        // Enable VolRend when the player is above water
        else if (submersionState == SubmersionState.None && !volumetricLightRenderer.enabled)
        {
            volumetricLightRenderer.enabled = true;
        }

        // Get AtmosphereFogEffect component that is on the players camera
        if (skyFog == null)
        {
            // Follows the same rule as the volumetric renderer, but without a quality condition.
            skyFog = localPlayer.Camera.GetComponent<AzureSkyFogScattering>();
        }
        // Disable atmosphere when the player is underwater
        else if (submersionState == SubmersionState.Full && skyFog.enabled)
        {
            skyFog.enabled = false;
        }
        // Enable atmosphere when the player is above water
        else if (submersionState == SubmersionState.None && !skyFog.enabled)
        {
            skyFog.enabled = true;
        }
    }

    private void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Only the lobby scene, identified by name, restores the captured post effects. Other
        // scenes keep the profile as it is.
        if (scene.name == ComponentManager<Dravelin_Network>.Value.lobbySceneName)
            LoadPostEffectSettings();
    }

    private void OnDestroy()
    {
        // Removes the static event subscription so later scene loads no longer call into this
        // destroyed box.
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
    }

    public override void Save(RGD_Settings settings)
    {
        base.Save(settings);

        RGD_Settings_Graphics graphics = settings.graphics;

        // Values are read from the engine and the water singleton, not from the controls.
        graphics.overallQuality = QualitySettings.GetQualityLevel();
        graphics.waterQuality = WaterQualitySettings.Instance.GetQualityLevel();

        // All three values are stored. Load reselects a listed resolution only when width, height
        // and refresh rate all match.
        graphics.resolutionWidth = Screen.currentResolution.width;
        graphics.resolutionHeight = Screen.currentResolution.height;
        graphics.resolutionRefreshRate = Screen.currentResolution.refreshRate;

        graphics.vsync = QualitySettings.vSyncCount;
        graphics.ambientOcclusion = postEffects.ambientOcclusion.enabled;
        graphics.antialiasing = postEffects.antialiasing.enabled;

        // Stored as the raw masterTextureLimit. Load converts it back to a dropdown index.
        graphics.textureQuality = QualitySettings.masterTextureLimit;
        graphics.shadowType = QualitySettings.shadows;
        graphics.shadowCascades = QualitySettings.shadowCascades;
        graphics.shadowDistance = QualitySettings.shadowDistance;
        graphics.shadowResolution = QualitySettings.shadowResolution;
    }

    public override void Load(RGD_Settings settings)
    {
        base.Load(settings);

        RGD_Settings_Graphics graphics = settings.graphics;

        // Makes sure the dropdowns have options before indices are assigned to them.
        Initialize();

        // Quality setting
        qualitySettingsDropdown.value = graphics.overallQuality;
        qualitySettingsDropdown.RefreshShownValue();
        if (QualitySettings.GetQualityLevel() != graphics.overallQuality)
            QualitySettings.SetQualityLevel(graphics.overallQuality);

        // Water quality
        waterQualityDropdown.value = graphics.waterQuality;
        waterQualityDropdown.RefreshShownValue();
        // Skipped when the scene has no Water, but the dropdown still shows the saved level.
        if (PlaywayWater != null && WaterQualitySettings.Instance.GetQualityLevel() != waterQualityDropdown.value)
            WaterQualitySettings.Instance.SetQualityLevel(waterQualityDropdown.value);

        // Resolution
        int resolutionIndex = -1;
        // A saved 1920x1080 at 60 Hz selects its own index when it is listed. Otherwise, including
        // the default -1 values, the last entry of Screen.resolutions is chosen. An empty list
        // leaves the index at -1 and the dropdown untouched.
        if (ResolutionExists(graphics.resolutionWidth, graphics.resolutionHeight, graphics.resolutionRefreshRate, out resolutionIndex) == false)
            resolutionIndex = Screen.resolutions.Length - 1;

        if (resolutionIndex != -1)
        {
            Resolution res = Screen.resolutions[resolutionIndex];
            resolutionDropdown.value = resolutionIndex;
            resolutionDropdown.RefreshShownValue();
        }

        // VSync
        if (QualitySettings.vSyncCount != graphics.vsync)
            QualitySettings.vSyncCount = graphics.vsync;
        // Any nonzero vSyncCount shows as checked, while the toggle itself only ever writes 0 or
        // 1.
        vsyncToggle.isOn = graphics.vsync != 0;

        // Ambient Occlusion
        if (postEffects.ambientOcclusion.enabled != graphics.ambientOcclusion)
            postEffects.ambientOcclusion.enabled = graphics.ambientOcclusion;
        aoToggle.isOn = graphics.ambientOcclusion;

        // Antialiasing
        if (postEffects.antialiasing.enabled != graphics.antialiasing)
            postEffects.antialiasing.enabled = graphics.antialiasing;
        aaToggle.isOn = graphics.antialiasing;

        // Texture quality
        textureQualityDropdown.value = Mathf.Abs(graphics.textureQuality - 3);
        textureQualityDropdown.RefreshShownValue();
        // Shadow type and resolution indices are cast straight to the enums, so dropdown options
        // must follow the enum order.
        shadowTypeDropdown.value = (int)graphics.shadowType;
        shadowTypeDropdown.RefreshShownValue();
        shadowResolutionDropdown.value = (int)graphics.shadowResolution;
        shadowResolutionDropdown.RefreshShownValue();
        // Stored cascade counts 0, 2 and 4 become indices 0, 1 and 2. DropDownToCascade maps them
        // back.
        shadowCascadeDropdown.value = graphics.shadowCascades > 0 ? graphics.shadowCascades / 2 : 0;
        shadowCascadeDropdown.RefreshShownValue();
        // Values are assigned directly; any dropdown change handlers wired to these may then fire
        // and apply them. A value a control already showed fires nothing, while setting the quality
        // level above puts the engine's texture and shadow values back to the level's own, so all
        // of them are applied again.
        shadowDistanceSlider.value = graphics.shadowDistance;
        // Writes the control values into QualitySettings after the quality level, so the custom
        // values are the ones in effect.
        ApplyCustomProperties();
    }

    /// <summary>
    /// The custom texture and shadow values are applied after the new level, and volumetric
    /// lighting then follows that level.
    /// </summary>
    public void OnQualityChange()
    {
        QualitySettings.SetQualityLevel(qualitySettingsDropdown.value);
        ApplyCustomProperties();
        ApplyVolumetricLightingProperties(qualitySettingsDropdown.value);
    }

    public void OnResolutionChange()
    {
        // Indices line up with Screen.resolutions because InitializeResolutions fills the dropdown
        // in that order. The current fullscreen state is kept.
        Resolution currentResolution = Screen.currentResolution;
        Resolution newResolution = Screen.resolutions[resolutionDropdown.value];

        if (currentResolution.width != newResolution.width || currentResolution.height != newResolution.height || currentResolution.refreshRate != newResolution.refreshRate)
            Screen.SetResolution(newResolution.width, newResolution.height, Screen.fullScreen, newResolution.refreshRate);
    }

    public void OnVsyncChange()
    {
        // Checked means waiting for one vertical blank per frame.
        QualitySettings.vSyncCount = vsyncToggle.isOn ? 1 : 0;
    }

    public void OnAOChange()
    {
        postEffects.ambientOcclusion.enabled = aoToggle.isOn;
    }

    public void OnAAChange()
    {
        postEffects.antialiasing.enabled = aaToggle.isOn;
    }

    public void OnWaterQualityChange()
    {
        if (PlaywayWater != null)
            WaterQualitySettings.Instance.SetQualityLevel(waterQualityDropdown.value);
    }

    public void OnTextureQualityChange()
    {
        // Index 0 gives limit 3 and index 3 gives limit 0, so higher entries mean fewer mip levels
        // dropped.
        QualitySettings.masterTextureLimit = 3 - textureQualityDropdown.value;
    }

    public void OnShadowTypeChange()
    {
        QualitySettings.shadows = (ShadowQuality)shadowTypeDropdown.value;
    }

    public void OnShadowCascadeChange()
    {
        // Same mapping as DropDownToCascade, except that an index outside 0 to 2 leaves the
        // cascade count unchanged.
        switch (shadowCascadeDropdown.value)
        {
            case 0:
                QualitySettings.shadowCascades = 0;
                break;
            case 1:
                QualitySettings.shadowCascades = 2;
                break;
            case 2:
                QualitySettings.shadowCascades = 4;
                break;
        }
    }

    public void OnShadowDistanceChange()
    {
        QualitySettings.shadowDistance = shadowDistanceSlider.value;
    }

    public void OnShadowResolutionChange()
    {
        QualitySettings.shadowResolution = (ShadowResolution)shadowResolutionDropdown.value;
    }

    private void Initialize()
    {
        InitializeResolutions();
        InitializeDropdowns();
    }

    private void InitializeDropdowns()
    {
        // UpdateLocalization is only requested for a dropdown that has no options yet, so the
        // Initialize call from Load leaves filled dropdowns alone.
        if (qualitySettingsDropdown.options.Count == 0)
            qualitySettingsDropdown.GetComponent<LocalizeDropdownDravelin>().UpdateLocalization();

        if (waterQualityDropdown.options.Count == 0)
            waterQualityDropdown.GetComponent<LocalizeDropdownDravelin>().UpdateLocalization();

        if (shadowCascadeDropdown.options.Count == 0)
            shadowCascadeDropdown.GetComponent<LocalizeDropdownDravelin>().UpdateLocalization();

        if (shadowResolutionDropdown.options.Count == 0)
            shadowResolutionDropdown.GetComponent<LocalizeDropdownDravelin>().UpdateLocalization();

        if (shadowTypeDropdown.options.Count == 0)
            shadowTypeDropdown.GetComponent<LocalizeDropdownDravelin>().UpdateLocalization();

        if (textureQualityDropdown.options.Count == 0)
            textureQualityDropdown.GetComponent<LocalizeDropdownDravelin>().UpdateLocalization();
    }

    private void InitializeResolutions()
    {
        // Filled once, in Screen.resolutions order, which keeps each dropdown index valid as an
        // index into that array.
        if (resolutionDropdown.options.Count == 0)
        {
            List<string> resolutions = new List<string>();

            for (int i = 0; i < Screen.resolutions.Length; i++)
            {
                Resolution res = Screen.resolutions[i];
                string resolution = res.ToString();
                resolutions.Add(resolution);
            }

            resolutionDropdown.AddOptions(resolutions);
        }
    }

    private bool ResolutionExists(int width, int height, int refreshRate, out int resolutionIndex)
    {
        // The first entry matching all three values wins. When none matches, the out value is -1.
        for (int i = 0; i < Screen.resolutions.Length; i++)
        {
            Resolution res = Screen.resolutions[i];

            if (res.width == width && res.height == height && res.refreshRate == refreshRate)
            {
                resolutionIndex = i;
                return true;
            }
        }

        resolutionIndex = -1;
        return false;
    }

    private void SavePostEffectSettings()
    {
        aberationEnabled = postEffects.chromaticAberration.enabled;
        vignetteEnabled = postEffects.vignette.enabled;

        aberationSettings = postEffects.chromaticAberration.settings;
        vignetteSettings = postEffects.vignette.settings;
        colorGradingSettings = postEffects.colorGrading.settings;
    }

    private void LoadPostEffectSettings()
    {
        postEffects.chromaticAberration.enabled = aberationEnabled;
        postEffects.vignette.enabled = vignetteEnabled;

        postEffects.chromaticAberration.settings = aberationSettings;
        postEffects.vignette.settings = vignetteSettings;
        postEffects.colorGrading.settings = colorGradingSettings;
    }

    private void ApplyCustomProperties()
    {
        // Uses the same conversions as the single-setting handlers, applied together.
        QualitySettings.masterTextureLimit = 3 - textureQualityDropdown.value;
        QualitySettings.shadows = (ShadowQuality)shadowTypeDropdown.value;
        QualitySettings.shadowCascades = DropDownToCascade(shadowCascadeDropdown.value);
        QualitySettings.shadowDistance = shadowDistanceSlider.value;
        QualitySettings.shadowResolution = (ShadowResolution)shadowResolutionDropdown.value;
    }

    private void ApplyVolumetricLightingProperties(int qualitySettingsValue)
    {
        // Can still be null before a local player camera exists, in which case nothing changes.
        if (volumetricLightRenderer == null)
            volumetricLightRenderer = GetComponentOnCamera<VolumetricLightRenderer>();

        if (volumetricLightRenderer != null)
        {
            bool enabledState = VolumetricLightingEnabled(qualitySettingsValue);
            // Resolution is Half unless the level is 3 or 4. Levels below 2 switch the renderer
            // off altogether.
            VolumetricLightRenderer.VolumtericResolution volResolution = VolumetricLightRenderer.VolumtericResolution.Half;

            switch (qualitySettingsValue)
            {
                case 3:
                    volResolution = VolumetricLightRenderer.VolumtericResolution.Full;
                    break;
                case 4:
                    volResolution = VolumetricLightRenderer.VolumtericResolution.Full;
                    break;
                default:
                    break;
            }

            if (volumetricLightRenderer.enabled != enabledState)
                volumetricLightRenderer.enabled = enabledState;

            if (volumetricLightRenderer.Resolution != volResolution)
                volumetricLightRenderer.Resolution = volResolution;
        }
    }

    private bool VolumetricLightingEnabled(int qualitySettingsValue)
    {
        return qualitySettingsValue >= 2;
    }

    private int DropDownToCascade(int dropDownValue)
    {
        if (dropDownValue == 0)
            return 0;
        if (dropDownValue == 1)
            return 2;
        // Any value other than 0 or 1, including a negative one, yields 4 cascades.
        return 4;
    }

    // Get a specific component from the camera of the local player
    private T GetComponentOnCamera<T>()
    {
        Network_Player player = ComponentManager<Network_Player>.Value;

        // Returns default(T) until the player and its camera exist. Callers look again on a later
        // call.
        if (player == null || player.Camera == null)
            return default(T);

        return player.Camera.GetComponent<T>();
    }
}
