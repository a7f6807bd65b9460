/*
 * Reads the device's graphics quality and applies it to the current scene's fog and directional
 * light. ApplyGraphicsQuality must call SwitchQuality first, because the fog and light steps only
 * read the two static flags it sets.
 */
using UnityEngine;

public class GraphicsQualityController
{
    public enum GraphicsQuality
    {
        Invalid = -1,
        HighSpeed = 0,
        Standard = 1,
        /// <summary>
        /// Has the same value as HighSpeed, so the HighSpeed case also covers Fast.
        /// </summary>
        Fast = HighSpeed,
    }

    static bool enableFog;
    static bool enableShadow;

    static void SwitchQuality()
    {
        GraphicsQuality quality = DeviceInfo.Instance.GraphicsQualityMode;

        switch (quality)
        {
            case GraphicsQuality.HighSpeed:
                enableFog = false;
                enableShadow = false;
                break;
            case GraphicsQuality.Standard:
                // Standard keeps shadows but turns fog off, only in the Battle scene.
                if (Application.loadedLevelName == SceneName.Battle.ToString())
                {
                    enableFog = false;
                }
                else
                {
                    enableFog = true;
                }
                enableShadow = true;
                break;

            default:
                // Any unlisted value falls back to no fog and no shadows, and only Invalid is also
                // written back as HighSpeed.
                if (quality == GraphicsQuality.Invalid)
                {
                    Debug.LogError("GraphicsQualityMode is invalid, auto set it to HighSpeed");
                    // 保険で、上書きしておく
                    DeviceInfo.Instance.GraphicsQualityMode = GraphicsQuality.HighSpeed;
                }
                enableFog = false;
                enableShadow = false;
                break;
        }
    }
    
    static void SetFogSettings()
    {
        RenderSettings.fog = enableFog;
    }

    static void SetLightSettings()
    {
        // GameObject.Find returns null when no active object has this name, and the next line
        // would then throw, so the scene must contain one.
        GameObject go = GameObject.Find("Directional light");
        go.transform.localRotation = Quaternion.Euler(35, 330, 0);
        Light light = go.GetComponent<Light>();

        light.intensity = 0.4f;
        light.color = Color.white;
        if (enableShadow)
        {
            light.shadows = LightShadows.Soft;
            light.shadowStrength = 0.6f;
            light.shadowBias = 0.6f;
            light.shadowSoftness = 4;
            light.shadowSoftnessFade = 1;
        }
        else
        {
            light.shadows = LightShadows.None;
        }

        RenderSettings.ambientLight = new Color(0.5490196f, 0.5882353f, 0.5882353f, 0.2509804f);
    }
    
    public static void ApplyGraphicsQuality()
    {
        SwitchQuality();

        SetFogSettings();
        SetLightSettings();
    }
}
