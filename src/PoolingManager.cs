using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class used to store values for each type of clouds
/// </summary>
[System.Serializable]
public class WeatherCloudsProperties
{
    public WeatherType weatherType;
    public PrecipitationLevel precipitationsLevel;
    public GameObject cloudPrefab;
}
public class PoolingManager : MonoBehaviour
{
    #region Fields

    [SerializeField]
    private WeatherCloudsProperties[] weatherCloudsProperties;

    private List<WeatherCloudsProperties> cloudsObjects;

    private Transform cloudParent;

    #endregion Fields

    #region PublicRegion   
    /// <summary>
    /// Function to initialize all the clouds when the game start
    /// </summary>
    public void Initialize(Transform parent)
    {
        cloudParent = parent;
        InstantiateObjects();
    }
    #endregion PublicRegion

    /// <summary>
    /// Function that instantiates for the firs time all the clouds
    /// </summary>
    private void InstantiateObjects()
    {
        cloudsObjects = new List<WeatherCloudsProperties>();

        // One inactive instance of each configured cloud is made up front under the cloud parent.
        for (int i = 0; i < weatherCloudsProperties.Length; i++)
        {
            WeatherCloudsProperties weatherCloudtoInstantiate = new WeatherCloudsProperties();
            weatherCloudtoInstantiate.cloudPrefab = Instantiate(weatherCloudsProperties[i].cloudPrefab);
            weatherCloudtoInstantiate.cloudPrefab.SetActive(false);
            weatherCloudtoInstantiate.weatherType = weatherCloudsProperties[i].weatherType;
            weatherCloudtoInstantiate.precipitationsLevel = weatherCloudsProperties[i].precipitationsLevel;
            weatherCloudtoInstantiate.cloudPrefab.transform.SetParent(cloudParent);
            cloudsObjects.Add(weatherCloudtoInstantiate);
        }
    }

    /// <summary>
    /// Function to check to return the type of cloud and their level
    /// </summary>
    public WeatherCloudsProperties GetCloud(WeatherType _weatherType, PrecipitationLevel _level)
    {
        //we will check if in the list we have the cloud we are searching for otherwise we will instantiate one
        for (int i = 0; i < cloudsObjects.Count; i++)
        {
            // Reuses only inactive clouds of the matching type and level. The caller activates the
            // cloud, and it must deactivate it to return it to the pool.
            if (cloudsObjects[i].cloudPrefab.activeInHierarchy == false && cloudsObjects[i].weatherType == _weatherType && cloudsObjects[i].precipitationsLevel == _level)
            {
                return cloudsObjects[i];
            }
        }
        // When the pool has no free match, the pool grows by instantiating the first configured
        // prefab that matches.
        for (int i = 0; i < weatherCloudsProperties.Length; i++)
        {
            if (weatherCloudsProperties[i].weatherType == _weatherType && weatherCloudsProperties[i].precipitationsLevel == _level)
            {
                WeatherCloudsProperties weatherCloudtoInstantiate = new WeatherCloudsProperties();
                weatherCloudtoInstantiate.cloudPrefab = Instantiate(weatherCloudsProperties[i].cloudPrefab);
                weatherCloudtoInstantiate.cloudPrefab.SetActive(false);
                weatherCloudtoInstantiate.weatherType = weatherCloudsProperties[i].weatherType;
                weatherCloudtoInstantiate.precipitationsLevel = weatherCloudsProperties[i].precipitationsLevel;
                weatherCloudtoInstantiate.cloudPrefab.transform.SetParent(cloudParent);
                cloudsObjects.Add(weatherCloudtoInstantiate);
                return weatherCloudtoInstantiate;
            }
        }

        // When nothing matches, an empty entry with a null cloudPrefab is returned, so callers
        // must check it before use.
        return new WeatherCloudsProperties();
    }
}
