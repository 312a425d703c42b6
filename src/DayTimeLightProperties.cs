/*
 * Drives the directional light, ambient light, fog and skybox from the game hour and a storm blend
 * value. Initialize must run first: it caches the Light, turns fog on unless quality is Low, and
 * installs a copy of the Skybox material before calling SetDayTime. In every blend, distance
 * weights the clear-sky value and 1 - distance weights the storm value, so 1 is fully clear and 0
 * is fully stormy. Gradients are sampled at hour/24, in the range 0..1. The curves lightCurve,
 * sunSizeCurve, skyGradientCurve and starsAlphaCurve take the raw hour instead. The getters let
 * other components sample the same colours.
 */
using UnityEngine;

public class DayTimeLightProperties : MonoBehaviour {
  [System.Serializable]
  public struct DayNightAtmosphereProperties {
    public Gradient nightDayColor;
    public Gradient ambientColor;
    public Gradient nightDayFogColor;
    public Gradient fogLowColor;
    public float fogDistance;

    public Gradient cloudsColor;
  }

  [System.Serializable]
  public struct SkyProperties {
    public AnimationCurve skyGradientCurve;
    public AnimationCurve sunSizeCurve;
    public Gradient sunTintColor;
    public Gradient skyTopColor;
    public Gradient skyMiddleColor;
    public Gradient skyEquatorColor;
    public Gradient skyGroundColor;
  }

  public AnimationCurve lightCurve;
  public AnimationCurve watherReflectionCurve;
  public AnimationCurve starsAlphaCurve;
  public Gradient horizonColor;
  [SerializeField]
  private DayNightAtmosphereProperties clearSky;
  [SerializeField]
  private DayNightAtmosphereProperties stormSky;

  [SerializeField]
  private SkyProperties skyProperties;
  private Light mainLight;
  private Material skyMat;
  /// <summary>
  /// Set only by Initialize. It stays false on Low quality, so SetAtmosphere then leaves fog colour
  /// and end distance untouched.
  /// </summary>
  private bool useFog;

  public void Initialize(float hour, float stormDistance, QualityLevel quality) {
    mainLight = GetComponent<Light>();

    if (quality != QualityLevel.Low) {
      useFog = true;
      RenderSettings.fog = useFog;
      RenderSettings.fogMode = UnityEngine.FogMode.Linear;
    }

    // new Material copies the loaded asset, so per-hour SetFloat and SetColor calls change only
    // this instance and not the project asset.
    skyMat = new Material(Resources.Load("Skybox") as Material);
    RenderSettings.skybox = skyMat;
    SetDayTime(hour, stormDistance);
  }
  /**
   * Sets 0 to 180 degrees amplitude of sun light
   */
  private float GetRotationVal(float hour) {
    float rotY = 0;
    // An hour in [13.5, 24] or [0, 1.5) returns 90, and an hour in [1.5, 13.5) returns 0. An hour
    // outside 0..24 falls through every branch and returns 0.
    if (hour >= 13.5f && hour <= 24) {
      rotY = 90;
    } else if (hour >= 0 && hour < 1.5f) {
      rotY = 90;
    } else if (hour >= 1.5f && hour < 13.5f) {
      rotY = 0;
    }

    return rotY;
  }

  public void SetDayTime(float hour, float distance) {
    SetAtmosphere(hour, distance);
    SetSky(hour);
    float startRotY = GetRotationVal(hour);

    float rXfinal = 0;
    // With a base of 90 the result is 180 - 90*|curve|, and with a base of 0 it is 90*|curve|. For
    // example, a curve value of 0.5 gives 45 degrees at hour 6 and 135 degrees at hour 18.
    if (startRotY != 0 && startRotY != 180) {
      rXfinal = startRotY +
                (90 - 90 * Mathf.Abs(lightCurve.Evaluate(hour)));
    } else {
      rXfinal = startRotY + 90 * Mathf.Abs(lightCurve.Evaluate(hour));
    }
    transform.eulerAngles = new Vector3(rXfinal, 0, 0);
  }

  private void SetSky(float hour) {
    skyMat.SetFloat("_SunSize", skyProperties.sunSizeCurve.Evaluate(hour));
    skyMat.SetFloat("_SkyExponent",
                    skyProperties.skyGradientCurve.Evaluate(hour));
    skyMat.SetColor("_SunTint",
                    skyProperties.sunTintColor.Evaluate(hour / 24));
    skyMat.SetColor("_SkyTopColor",
                    skyProperties.skyTopColor.Evaluate(hour / 24));
    skyMat.SetColor("_SkyMidColor",
                    skyProperties.skyMiddleColor.Evaluate(hour / 24));
    skyMat.SetColor("_SkyEquatorColor",
                    skyProperties.skyEquatorColor.Evaluate(hour / 24));
    skyMat.SetColor("_GroundColor",
                    skyProperties.skyGroundColor.Evaluate(hour / 24));
  }

  private void SetAtmosphere(float hour, float distance) {
    // With distance 0.25, the result is 25% of the clear-sky colour plus 75% of the storm colour.
    mainLight.color = clearSky.nightDayColor.Evaluate(hour / 24) * distance +
                      stormSky.nightDayColor.Evaluate(hour / 24) *
                          (1.0f - distance);

    RenderSettings.ambientLight =
        clearSky.ambientColor.Evaluate(hour / 24) * distance +
        stormSky.ambientColor.Evaluate(hour / 24) * (1.0f - distance);

    if (useFog) {
      RenderSettings.fogColor =
          clearSky.nightDayFogColor.Evaluate(hour / 24) * distance +
          stormSky.nightDayFogColor.Evaluate(hour / 24) * (1.0f - distance);

      // Fog end distance is blended linearly as well. For example, clear 500, storm 100 and
      // distance 0.5 give 300.
      RenderSettings.fogEndDistance =
          clearSky.fogDistance * distance +
          stormSky.fogDistance * (1.0f - distance);
    }
  }

  public Color GetClearSkyCloudsColor(float hour) {
    return clearSky.cloudsColor.Evaluate(hour / 24.0f);
  }

  /// <summary>
  /// Same weighting as SetAtmosphere, written with the storm term first.
  /// </summary>
  public Color GetStormSkyCloudsColor(float hour, float distance) {
    return stormSky.cloudsColor.Evaluate(hour / 24.0f) * (1 - distance) +
           clearSky.cloudsColor.Evaluate(hour / 24.0f) * distance;
  }

  internal Color GetFogColor(float currentHour, float distance) {
    return clearSky.nightDayFogColor.Evaluate(currentHour / 24.0f) * distance +
           stormSky.nightDayFogColor.Evaluate(currentHour / 24.0f) *
               (1.0f - distance);
  }

  internal Color GetFogLowColor(float currentHour, float distance) {
    return clearSky.fogLowColor.Evaluate(currentHour / 24) * distance +
           stormSky.fogLowColor.Evaluate(currentHour / 24) * (1.0f - distance);
  }

  internal float GetStarsAlphaValue(float hour) {
    return starsAlphaCurve.Evaluate(hour);
  }

  public float GetWaterCurve(float hour) {
    // Unlike the other curves, this one is sampled at hour/24.
    return watherReflectionCurve.Evaluate(hour / 24f);
  }

  public Color GetWaterHorizonColor(float currentHour) {
    return horizonColor.Evaluate(currentHour / 24f);
  }
}
