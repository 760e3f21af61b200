/*
 * Serializable snapshot of the graphics options, filled from the engine by
 * GraphicsSettingsBox.Save and applied by its Load. GetObjectData writes each field under a name,
 * and the deserializing constructor reads the fields back by matching those names. SetDefaults
 * gives the starting values: quality and water quality at 2, vsync off, both post effects on, and
 * all shadows with four cascades at distance 150 and high resolution.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
public class RGD_Settings_Graphics : SerializableBehaviour
{
    public int overallQuality;

    // Water
    public int waterQuality;

    // Resolution
    public int resolutionWidth;
    /// <summary>
    /// Width, height and refresh rate default to -1, which matches no listed resolution, so Load
    /// then picks the last one in Screen.resolutions.
    /// </summary>
    public int resolutionHeight;
    public int resolutionRefreshRate;

    // Other
    public int vsync;
    public bool ambientOcclusion;
    public bool antialiasing;

    // Texture quality
    public int textureQuality;
    public ShadowQuality shadowType;
    public ShadowResolution shadowResolution;
    /// <summary>
    /// Holds a cascade count of 0, 2 or 4, which the menu shows as dropdown index count / 2.
    /// </summary>
    public int shadowCascades;
    public float shadowDistance;

    public RGD_Settings_Graphics() : base()
    {
        SetDefaults(new StreamingContext());
    }

    public RGD_Settings_Graphics(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
        // Two names differ from their fields: overallQuality travels as "Quality" and
        // shadowCascades as "ShadowCascade".
        foreach (SerializationEntry entry in info)
        {
            switch (entry.Name)
            {
                case "Quality":
                    overallQuality = (int)entry.Value;
                    break;
                case "ResolutionWidth":
                    resolutionWidth = (int)entry.Value;
                    break;
                case "ResolutionHeight":
                    resolutionHeight = (int)entry.Value;
                    break;
                case "ResolutionRefreshRate":
                    resolutionRefreshRate = (int)entry.Value;
                    break;
                case "VSync":
                    vsync = (int)entry.Value;
                    break;
                case "AmbientOcclusion":
                    ambientOcclusion = (bool)entry.Value;
                    break;
                case "Antialiasing":
                    antialiasing = (bool)entry.Value;
                    break;
                case "WaterQuality":
                    waterQuality = (int)entry.Value;
                    break;
                case "TextureQuality":
                    textureQuality = (int)entry.Value;
                    break;
                case "ShadowType":
                    // GetObjectData stores the enum boxed, so it unboxes straight back to
                    // ShadowQuality.
                    shadowType = (ShadowQuality)entry.Value;
                    break;
                case "ShadowCascade":
                    shadowCascades = (int)entry.Value;
                    break;
                case "ShadowDistance":
                    shadowDistance = (float)entry.Value;
                    break;
                case "ShadowResolution":
                    shadowResolution = (ShadowResolution)entry.Value;
                    break;
            }
        }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);

        info.AddValue("Quality", overallQuality);
        info.AddValue("WaterQuality", waterQuality);
        info.AddValue("ResolutionWidth", resolutionWidth);
        info.AddValue("ResolutionHeight", resolutionHeight);
        info.AddValue("ResolutionRefreshRate", resolutionRefreshRate);
        info.AddValue("VSync", vsync);
        info.AddValue("AmbientOcclusion", ambientOcclusion);
        info.AddValue("Antialiasing", antialiasing);
        info.AddValue("TextureQuality", textureQuality);
        info.AddValue("ShadowType", shadowType);
        info.AddValue("ShadowCascade", shadowCascades);
        info.AddValue("ShadowDistance", shadowDistance);
        info.AddValue("ShadowResolution", shadowResolution);
    }

    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);

        // Level 2 is also the lowest quality level at which GraphicsSettingsBox enables volumetric
        // lighting.
        overallQuality = 2;
        waterQuality = 2;
        vsync = 0;

        resolutionWidth = -1;
        resolutionHeight = -1;
        resolutionRefreshRate = -1;

        ambientOcclusion = true;
        antialiasing = true;

        textureQuality = 1;
        shadowType = ShadowQuality.All;
        shadowCascades = 4;
        shadowDistance = 150;
        shadowResolution = ShadowResolution.High;
    }
}
