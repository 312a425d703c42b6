/*
 * Loads a water plane prefab chosen by quality level and, at Low quality only, moves it with a
 * given position and recolours its horizon by hour of day. At other qualities UpdateWater does
 * nothing. LoadWater must run before any other method, since each one uses the plane it creates.
 */
using UnityEngine;

public class WaterManager : MonoBehaviour
{
    private QualityLevel quality;
    private GameObject waterPlane;
    private bool updateWaterPosition;
    private DayTimeLightProperties dayTimeLightProperties;
    private bool updateWaterReflection;
    private bool updateWaterHorizonColor;
    private Renderer waterRenderer;

    public WaterManager() { }

    public void LoadWater(QualityLevel _quality)
    {
        quality = _quality;
        // The prefab path is "Water/" plus the name of the WaterTiles member with the same numeric
        // value as the quality.
        waterPlane = Instantiate(Resources.Load<GameObject>("Water/" + (WaterTiles)quality));
        // Gets the light properties from the weather manager's directional light; they supply the
        // horizon colour used in UpdateWater.
        dayTimeLightProperties = LevelManager.Instance.weatherManager.GetDirectionalLight().GetComponent<DayTimeLightProperties>();
        waterRenderer = waterPlane.GetComponent<Renderer>();
        if (quality == QualityLevel.Low)
        {
            updateWaterPosition = true;
            updateWaterHorizonColor = true;
        }
    }

    public void UpdateWater(Vector3 position)
    {
        if (updateWaterPosition)
            waterPlane.transform.position = new Vector3(position.x, 0, position.z);
        if (updateWaterHorizonColor)
            waterRenderer.material.SetColor("_HorizonColor", dayTimeLightProperties.GetWaterHorizonColor(LevelManager.Instance.gameTimeManager.GetHourOfDay()));
    }

    internal void SetWaterPosition(Vector3 position)
    {
        // Moves the plane regardless of quality, unlike UpdateWater.
        waterPlane.transform.position = new Vector3(position.x, 0, position.z);
    }

    public void ShowWaterPlane(bool val)
    {
        waterPlane.SetActive(val);
    }
}
