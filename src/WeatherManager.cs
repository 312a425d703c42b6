/*
 * Builds and runs the sky and weather around the boat. Initialize creates the optional fog, rain
 * ripple and splash particles on the boat, a star dome, the directional light and the hemisphere
 * clouds. SetWeather then recentres the hemisphere, fog and stars on the boat, eases the
 * hemisphere particle count toward random targets, recolours clouds for the hour and fades rain in
 * or out according to IsRaining. Its easing is scaled by Time.deltaTime, so it expects to run once
 * per frame. Below High quality, pooled clouds ring the boat and a coroutine recycles the distant
 * ones.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WeatherManager : MonoBehaviour
{
    [SerializeField] private GameObject hemisphereCloudsPrefab;

    /// <summary>
    /// Inspector entries copied by InstantiatePrecipitationParticles; each copy keeps the entry's
    /// weather type and level and gets its own deactivated prefab instance.
    /// </summary>
    [SerializeField] private WeatherCloudsProperties[] weatherPrecipitationsPrefabs;

    //Rain stuff
    [SerializeField] private GameObject rippleWaterPrefab;

    [SerializeField] private GameObject splashWaterPrefab;

    [SerializeField] private GameObject fogPrefab;

    [SerializeField] private GameObject starsPrefab;

    /// <summary>
    /// Record for one placed cloud in cloudsList. distanceToPlayer is the flat XZ distance from the
    /// boat, which CanGenerateCloud refreshes for the clouds it keeps. Setting cloudAbovePort to
    /// true exempts the cloud from recycling.
    /// </summary>
    [System.Serializable]
    public class CloudsProperties
    {
        public WeatherCloudsProperties cloud;

        public float distanceToPlayer;

        public bool cloudAbovePort = false;

        public string destinationPort;

    }

    /// <summary>
    /// Created in InstantiatePrefabs; SetWeather, ColorClouds and SetHemisphereCloudsParticlesValue
    /// read it, so none of them may run before Initialize.
    /// </summary>
    private HemisphereCloudsProperties hemisphereClouds;

    private DayTimeLightProperties dayTimeLightProperties;

    private GameObject directionalLightObject;

    /// <summary>
    /// Cached main module of the hemisphere particle system; writing maxParticles on it changes the
    /// live system, which is how SetWeather eases the count.
    /// </summary>
    private ParticleSystem.MainModule mainParentParticles;

    /// <summary>
    /// Gap between the hemisphere count and its target at the moment the target was chosen.
    /// Dividing it by timeToUpdateHemisphereClouds gives a constant rate that closes the whole gap
    /// in that time.
    /// </summary>
    private float differenceParentParticle;

    private bool weatherOnPort = false;

    private WeatherType weatherPortType;

    /// <summary>
    /// Seconds for the hemisphere count to cover a full gap, whatever its size: a gap of 540
    /// particles moves at 540 / 10800 = 0.05 particles per second.
    /// </summary>
    private float timeToUpdateHemisphereClouds = 10800f;

    private PoolingManager poolingManager;

    /// <summary>
    /// True only at High quality, where fog is created; every fog access sits behind this flag
    /// because fog stays null otherwise.
    /// </summary>
    private bool useFog;

    /// <summary>
    /// Five of six entries are ClearSky, so a random pick gives a plain cloud about five times in
    /// six and rain otherwise.
    /// </summary>
    WeatherType[] weatherTypeArray = new WeatherType[] { WeatherType.ClearSky, WeatherType.Rain, WeatherType.ClearSky, WeatherType.ClearSky, WeatherType.ClearSky, WeatherType.ClearSky };

    private List<CloudsProperties> cloudsList;

    /// <summary>
    /// Copies of the inspector precipitation entries; index 0 becomes playerPrecipitation.
    /// </summary>
    private List<WeatherCloudsProperties> precipitationsList;

    private GameObject rippleWater;

    private GameObject splashWater;

    private GameObject fog;

    private Transform starsTransform;

    private float distanceToBlendingColors = 200f;

    /// <summary>
    /// Radius at which clouds are placed around the boat. CanGenerateCloud recycles clouds beyond
    /// this plus 200, i.e. 1700. A newly placed cloud at 1500 is therefore kept until the boat has
    /// drawn about 200 further from it.
    /// </summary>
    private float cloudInstantiateDistance = 1500f;


    private Renderer starsRenderer;
    /// <summary>
    /// Tint read once from the star material; UpdateStars reuses its RGB and replaces only the
    /// alpha.
    /// </summary>
    private Color starsDefaultColor;

    private ParticleSystem rippleParticleSystem;
    /// <summary>
    /// Velocity module handles for the ripple and splash systems; MakeItRain writes boat-relative X
    /// and Z velocities into them each frame while it rains.
    /// </summary>
    private ParticleSystem.VelocityOverLifetimeModule velocityOverLifetimeRipple;

    private ParticleSystem splashParticleSystem;
    private ParticleSystem.VelocityOverLifetimeModule velocityOverLifetimeSplash;
    /// <summary>
    /// Particle caps per precipitation level for rain, ripples and splashes. The PrecipitationLevel
    /// setter finds each level with First, so every list needs an entry for any level assigned, or
    /// First throws.
    /// </summary>
    private List<PrecipitationsParticle> rainParticles = new List<PrecipitationsParticle>() { new PrecipitationsParticle(PrecipitationLevel.Light, 1000f), new PrecipitationsParticle(PrecipitationLevel.Medium, 1600f), new PrecipitationsParticle(PrecipitationLevel.Heavy, 2400f) };
    
    private List<PrecipitationsParticle> rippleParticles = new List<PrecipitationsParticle>() { new PrecipitationsParticle(PrecipitationLevel.Light, 1000f), new PrecipitationsParticle(PrecipitationLevel.Medium, 2000f), new PrecipitationsParticle(PrecipitationLevel.Heavy, 3000f) };

    private List<PrecipitationsParticle> splashParticles = new List<PrecipitationsParticle>() { new PrecipitationsParticle(PrecipitationLevel.Light, 1000f), new PrecipitationsParticle(PrecipitationLevel.Medium, 1600f), new PrecipitationsParticle(PrecipitationLevel.Heavy, 2000f) };
    private float maxRippleParticle;
    private float maxSplashParticle;
    /// <summary>
    /// Caps for the current level, filled by the PrecipitationLevel setter. Until a level is
    /// assigned they are 0, so starting rain targets no particles.
    /// </summary>
    private float maxRainParticle;

    private ParticleSystem.MainModule mainRippleParticles;
    private ParticleSystem.MainModule mainSplashParticles;
    private ParticleSystem.MainModule mainPrecipitiationsParticles;

    [System.Serializable]
    public class PrecipitationsParticle
    {
        public PrecipitationLevel precipitationLevel;
        public float maxParticle;
        public PrecipitationsParticle(PrecipitationLevel _level, float particles)
        {
            precipitationLevel = _level;
            maxParticle = particles;
        }
    }

    /// <summary>
    /// Seconds a full fade in or out takes. Each value moves at its cap divided by this, so Heavy
    /// ripples at 3000 change by 1000 per second and volume by 1/3 per second.
    /// </summary>
    private float moveTowardsTime = 3f;

    /// <summary>
    /// 0 while raining and 1 otherwise, set by the IsRaining setter and to 1 in Initialize; passed
    /// to the light, fog and storm-cloud colour lookups.
    /// </summary>
    private float distanceFromStorm;

    private int clearCloudsNumber;

    private WeatherCloudsProperties playerPrecipitation;

    /// <summary>
    /// Rain loudness from 0 to 1, eased toward targetRainVolume in MakeItRain and read through
    /// GetRainVolume.
    /// </summary>
    private float rainVolume;

    private bool isRaining;
    public bool IsRaining
    {
        get
        {
            return isRaining;
        }
        // Each assignment plays or stops the thunder sound, even when the value is unchanged, and
        // snaps distanceFromStorm to 0 or 1 with no blending.
        set
        {
            isRaining = value;

            if (isRaining)
            {
                SoundsEffects.Instance.PlaySound(SoundEffectType.Thunder, 1);
                distanceFromStorm = 0;
            }
            else
            {
                SoundsEffects.Instance.StopSound(SoundEffectType.Thunder);
                distanceFromStorm = 1;
            }
        }
    }

    /// <summary>
    /// Scale from boat velocity to particle velocity; MakeItRain negates it so ripples and splashes
    /// drift against the boat's motion. A velocity of (5, 0, 2) gives X -6 and Z -2.4.
    /// </summary>
    private float particleSpeedPerKmh = 1.2f;

    private PrecipitationLevel precipitaionLevel;
    public PrecipitationLevel PrecipitationLevel
    {
        get
        {
            return precipitaionLevel;
        }
        // Setting the level copies the three caps at once, but targets are copied only when
        // SetPrecipitations sees rain start. A change mid-rain therefore alters the fade speed
        // immediately and the particle targets only on the next start.
        set
        {
            precipitaionLevel = value;
            maxRainParticle = rainParticles.First(cond => cond.precipitationLevel == precipitaionLevel).maxParticle;
            maxRippleParticle = rippleParticles.First(cond => cond.precipitationLevel == precipitaionLevel).maxParticle;
            maxSplashParticle = splashParticles.First(cond => cond.precipitationLevel == precipitaionLevel).maxParticle;
        }
    }

    /// <summary>
    /// Float accumulator for the hemisphere count. Each frame's step, such as 0.05 per second in
    /// the 540 example, is far below one, so stepping the int maxParticles directly would truncate
    /// back and never move.
    /// </summary>
    private float maxParentParticle;
    /// <summary>
    /// Float accumulators for the fades, cast to int when written to maxParticles for the same
    /// reason.
    /// </summary>
    private float currentRainParticle;
    private float currentRippleParticle;
    private float currentSplashParticle;


    /// <summary>
    /// Fade targets: the level caps and volume 1 while raining, all 0 otherwise, set by
    /// SetPrecipitations.
    /// </summary>
    private float targetRainParticle;
    private float targetRippleParticle;
    private float targetSplashParticle;
    private float targetRainVolume;


    /// <summary>
    /// Order matters. The lists and the pool must exist before clouds are placed. Fog, ripple,
    /// splash and stars must be created before InstantiatePrefabs, because it ends by calling
    /// SetWeather, which uses all of them.
    /// </summary>
    public void Initialize(float currentHour, Vector3 boatPos, QualityLevel quality)
    {
        cloudsList = new List<CloudsProperties>();
        precipitationsList = new List<WeatherCloudsProperties>();

        poolingManager = GetComponent<PoolingManager>();
        poolingManager.Initialize(transform);

        // Starts in the no-storm state so the first light and colour lookups use 1 before
        // IsRaining is ever assigned.
        distanceFromStorm = 1;
        //Create Fog
        if (quality == QualityLevel.High)
        {
            useFog = true;
            fog = Instantiate(fogPrefab);
            fog.transform.SetParent(transform);
        }
        
        //Create strop
        InstantiateStropiPloaie();
        InstantiateStars();
        //Instantiate the main prefabs
        InstantiatePrefabs(currentHour,boatPos,quality);
    }

    /// <summary>
    /// Creates ripple and splash systems as children of the boat, 0.8 above its origin, with zero
    /// max particles and inactive. Nothing shows until MakeItRain raises the counts above zero.
    /// </summary>
    public void InstantiateStropiPloaie()
    {
        rippleWater = Instantiate(rippleWaterPrefab);
        rippleWater.transform.SetParent(LevelManager.Instance.GetBoatTransform());
        rippleWater.transform.localPosition = new Vector3(0, 0.8f, 0);
        
        rippleParticleSystem = rippleWater.GetComponent<ParticleSystem>();
        mainRippleParticles = rippleParticleSystem.main;
        velocityOverLifetimeRipple = rippleParticleSystem.velocityOverLifetime;
        // Enabled once here; MakeItRain later writes X and Z through these cached module handles.
        velocityOverLifetimeRipple.enabled = true;
        mainRippleParticles.maxParticles = 0;
        rippleWater.SetActive(false);


        splashWater = Instantiate(splashWaterPrefab);
        splashWater.transform.SetParent(LevelManager.Instance.GetBoatTransform());
        splashWater.transform.localPosition = new Vector3(0, 0.8f, 0);
        splashParticleSystem = splashWater.GetComponent<ParticleSystem>();
        mainSplashParticles = splashParticleSystem.main;
        velocityOverLifetimeSplash = splashParticleSystem.velocityOverLifetime;
        velocityOverLifetimeSplash.enabled = true;
        splashWater.SetActive(false);
        mainSplashParticles.maxParticles = 0;

    }

    /// <summary>
    /// Creates the star dome under the manager and starts it with zero alpha, so it stays hidden
    /// until UpdateStars applies the hour's alpha.
    /// </summary>
    private void InstantiateStars()
    {
        starsTransform = Instantiate(starsPrefab).GetComponent<Transform>();
        starsTransform.SetParent(transform);
        starsRenderer = starsTransform.GetComponent<Renderer>();
        starsDefaultColor = starsRenderer.material.GetColor("_TintColor");

        starsRenderer.material.SetColor("_TintColor", new Color(starsDefaultColor.r, starsDefaultColor.g, starsDefaultColor.b, 0));
    }

    private void UpdateStars(float hour, Vector3 pos)
    {
        starsTransform.position = pos;
        // One full turn per 24 hours: hour 6 gives 90 degrees and hour 18 gives 270.
        starsTransform.localEulerAngles = new Vector3(0, 360 * (hour / 24), 0);
        starsRenderer.material.SetColor("_TintColor", new Color(starsDefaultColor.r, starsDefaultColor.g, starsDefaultColor.b, dayTimeLightProperties.GetStarsAlphaValue(hour)));
    }
    //Create the directional light
    //Create the hemisphere clouds
    private void InstantiatePrefabs(float currentHour, Vector3 boatPos, QualityLevel quality)
    {
        // Loaded from Resources by path. The prefab must carry DayTimeLightProperties, through
        // which every later light, fog, star and colour lookup goes.
        directionalLightObject = Instantiate(Resources.Load("Light/Game_Directional_Light")) as GameObject;
        dayTimeLightProperties = directionalLightObject.GetComponent<DayTimeLightProperties>();
        dayTimeLightProperties.Initialize(currentHour,1,quality);



        hemisphereClouds = new HemisphereCloudsProperties();
        hemisphereClouds.cloudsObject = Instantiate(hemisphereCloudsPrefab);
        hemisphereClouds.cloudsObject.transform.SetParent(transform);
        hemisphereClouds.parentParticle = hemisphereClouds.cloudsObject.GetComponent<ParticleSystem>();
        // Cached before InstantiatePrecipitationParticles and SetWeatherDefaultValues run, because
        // SetHemisphereCloudsParticlesValue reads maxParticles through it.
        mainParentParticles = hemisphereClouds.parentParticle.main;



       
        //Instantiate clouds types
        InstantiatePrecipitationParticles();

        //Set the default values for the weather(how many clouds of each type are in the area).
        SetWeatherDefaultValues();

        SetDayTime(currentHour);
        // Runs one weather update at once so the hemisphere, fog and stars start centred on the
        // boat.
        SetWeather(currentHour,boatPos);
        
    }

    //Instantiate all the particles that represent the clouds and make the storm.
    //When instantiating a new particle inside this list, please set his name/type in the WeatherType enum.
    private void InstantiatePrecipitationParticles()
    {
        // With no entries there is nothing to copy; returning here also avoids indexing
        // precipitationsList[0] on an empty list.
        if (weatherPrecipitationsPrefabs.Length < 1)
        {
            return;
        }
        for (int i = 0; i < weatherPrecipitationsPrefabs.Length; i++)
        {
            WeatherCloudsProperties clouds = new WeatherCloudsProperties();
            clouds.cloudPrefab = Instantiate(weatherPrecipitationsPrefabs[i].cloudPrefab);
            clouds.cloudPrefab.transform.SetParent(transform);
            clouds.cloudPrefab.SetActive(false);
            clouds.weatherType = weatherPrecipitationsPrefabs[i].weatherType;
            clouds.precipitationsLevel = weatherPrecipitationsPrefabs[i].precipitationsLevel;
            precipitationsList.Add(clouds);

        }
        // The first copied entry becomes playerPrecipitation and is kept inactive.
        playerPrecipitation = precipitationsList[0];
        playerPrecipitation.cloudPrefab.SetActive(false);
    }

    /// <summary>
    /// Picks the first hemisphere target. Distant clouds are placed and recycled only when the
    /// settings quality is not High. At High quality cloudsList stays empty and only the hemisphere
    /// is coloured.
    /// </summary>
    private void SetWeatherDefaultValues()
    {
        SetHemisphereCloudsParticlesValue();
        //Get clouds number
        if (GameManager.Instance.SettingsManager.QualityLevel != QualityLevel.High)
        {
            GenerateCloudsAtStart();
            StartCoroutine(CanGenerateCloud());
        }       
    }
    //This method is handled by the LevelManager. This only affects the Directional Light.
    public void SetDayTime(float currentHour)
    {
        dayTimeLightProperties.SetDayTime(currentHour,distanceFromStorm);
    }

    //This method is handled by the LevelManager.
    //Set the values for the main pivot and hemisphere (particle Systems). Fog, color for the clouds and rain.

    public void SetWeather(float currentHour,Vector3 boatPos)
    {
        // Follows the boat on X and Z at a fixed height of -88.
        hemisphereClouds.cloudsObject.transform.position = new Vector3(boatPos.x, -88, boatPos.z);
        if (useFog)
        {
            fog.transform.position = new Vector3(boatPos.x, -1, boatPos.z);
        }

        // While the integer count differs from the target, it steps toward it. Once they are
        // equal, a new random target and gap are chosen, so the hemisphere drifts between random
        // counts for as long as SetWeather runs.
        if (mainParentParticles.maxParticles != hemisphereClouds.parentParticleValue)
        {
            maxParentParticle = Mathf.MoveTowards(maxParentParticle, hemisphereClouds.parentParticleValue, differenceParentParticle / timeToUpdateHemisphereClouds * Time.deltaTime);
            mainParentParticles.maxParticles = (int)maxParentParticle;
        }
        else
        {
            SetHemisphereCloudsParticlesValue();
        }

        if (useFog)
        {
            FogColor(currentHour, distanceFromStorm);
        }
       
        ColorClouds(Time.deltaTime,currentHour);
        MakeItRain();
        UpdateStars(currentHour,boatPos);

    }

    //Select the fog color from the DayTimeLightProperties script

    private void FogColor(float currentHour, float distance)
    {
        // Takes the low fog colour for the hour and storm distance and writes it to the fog root
        // and its direct children; deeper descendants are not recoloured.
        Color color = dayTimeLightProperties.GetFogLowColor(currentHour,distance);
        ParticleSystemRenderer tempParticle = fog.GetComponent<ParticleSystemRenderer>();

        tempParticle.material.SetColor("_EmisColor", color);

        if (fog.transform.childCount > 0)
        {
            for (int i = 0; i < fog.transform.childCount; i++)
            {
                ParticleSystemRenderer tempChild = fog.transform.GetChild(i).GetComponent<ParticleSystemRenderer>();
                tempChild.material.SetColor("_EmisColor", color);
            }
        }
    }

    /// <summary>
    /// Starts false, matching the zero targets, so the first SetPrecipitations(false) returns at
    /// once.
    /// </summary>
    private bool lastSetPrecipitations;

    //If false, all the precipitiation effects stop
    //If true, all the precipitation effects start
    
    private void SetPrecipitations(bool val)
    {
        // Targets are rewritten only when the state changes, not every frame, so a fade in
        // progress keeps its direction.
        if (lastSetPrecipitations == val)
        {
            return;
        }
        lastSetPrecipitations = val;
        if (lastSetPrecipitations)
        {
            targetRainParticle = maxRainParticle;
            targetRippleParticle = maxRippleParticle;
            targetSplashParticle = maxSplashParticle;
            targetRainVolume = 1;
        }
        else
        {
            targetRainParticle = 0;
            targetRippleParticle = 0;
            targetSplashParticle = 0;
            targetRainVolume = 0;
        }
    }
    /// <summary>
    /// Each frame it sets targets from IsRaining and steers ripple and splash velocity while
    /// raining, zeroing it when paused. It then fades counts and volume toward the targets.
    /// </summary>
    private void MakeItRain()
    {
        if (IsRaining)
        {
            SetPrecipitations(true);
            if (!LevelManager.Instance.isPaused)
            {
                Vector3 boatVel = -LevelManager.Instance.GetBoatVelocity() * particleSpeedPerKmh;
                velocityOverLifetimeRipple.enabled = true;
                velocityOverLifetimeSplash.enabled = true;

                velocityOverLifetimeRipple.x = boatVel.x;
                velocityOverLifetimeRipple.z = boatVel.z;
                velocityOverLifetimeSplash.x = boatVel.x;
                velocityOverLifetimeSplash.z = boatVel.z;
            }
            else
            {
                velocityOverLifetimeRipple.x = 0;
                velocityOverLifetimeRipple.z = 0;
                velocityOverLifetimeSplash.x = 0;
                velocityOverLifetimeSplash.z = 0;
            }
           
        }
        else
        {
            SetPrecipitations(false);
        }

        // Only the rain value gates the fade. While the level is unchanged, all four values cover
        // their full range in moveTowardsTime, so they arrive together.
        if (currentRainParticle != targetRainParticle)
        {
            currentRainParticle = Mathf.MoveTowards(currentRainParticle, targetRainParticle, maxRainParticle / moveTowardsTime * Time.deltaTime);
            currentRippleParticle = Mathf.MoveTowards(currentRippleParticle, targetRippleParticle, maxRippleParticle / moveTowardsTime * Time.deltaTime);
            currentSplashParticle = Mathf.MoveTowards(currentSplashParticle, targetSplashParticle, maxSplashParticle / moveTowardsTime * Time.deltaTime);
            rainVolume = Mathf.MoveTowards(rainVolume, targetRainVolume, 1 / moveTowardsTime * Time.deltaTime);
            mainRippleParticles.maxParticles = (int)currentRippleParticle;
            mainSplashParticles.maxParticles = (int)currentSplashParticle;

            // Both objects are switched off once the rain count reaches 0 and back on as soon as
            // it leaves 0; only rippleWater is checked because the two are toggled together.
            if (currentRainParticle == 0)
            {
                if (rippleWater.activeInHierarchy)
                {
                    rippleWater.SetActive(false);
                    splashWater.SetActive(false);
                }
            }
            else
            {
                if (!rippleWater.activeInHierarchy)
                {
                    rippleWater.SetActive(true);
                    splashWater.SetActive(true);
                }
            }
        }
    }

    internal float GetRainVolume()
    {
        return rainVolume;
    }

    /// <summary>
    /// Places eight clouds. The level is Random.Range(0, 3), i.e. 0, 1 or 2 cast to
    /// PrecipitationLevel. The angle is i times a roll of 5 to 59, so cloud 0 is straight ahead and
    /// cloud 3 with a roll of 20 sits at 60 degrees.
    /// </summary>
    private void GenerateCloudsAtStart()
    {
        for (int i = 0; i < 8; i++)
        {
            SetCloudValues(weatherTypeArray[Random.Range(0, weatherTypeArray.Length)],(PrecipitationLevel)Random.Range(0,3), (i * Random.Range(5, 60)));
        }
    }

    /// <summary>
    /// Every five seconds it removes and replaces clouds at least 1700 from the boat on XZ that are
    /// not above a port, and refreshes distanceToPlayer for the rest. It then starts a fresh copy
    /// of itself for the next pass.
    /// </summary>
    private IEnumerator CanGenerateCloud()
    {
        float waitingTime = 5f;
        float elapsedTime = 0;
        float distanceToDestroy = cloudInstantiateDistance + 200f;
        // Counting Time.deltaTime makes the wait stretch while the time scale is reduced.
        while (elapsedTime < waitingTime)
        {
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        Vector3 boatPosition = LevelManager.Instance.GetBoatPosition();
        // Walks backward so RemoveAt doesn't shift unvisited items; replacements appended at the
        // end lie above i and aren't revisited in this pass.
        for (int i = cloudsList.Count - 1; i >= 0; i--)
        {
            Vector3 cloudPos = cloudsList[i].cloud.cloudPrefab.transform.position;
            float distance = Vector3.Distance(boatPosition, new Vector3(cloudPos.x, 0, cloudPos.z));
            if (distance >= distanceToDestroy && cloudsList[i].cloudAbovePort == false)
            {
                cloudsList[i].cloud.cloudPrefab.SetActive(false);
                cloudsList.RemoveAt(i);
                // Spreads replacements over frames; the boat position read before the loop is
                // still used for the remaining checks.
                yield return null;
                SetCloudValues(weatherTypeArray[Random.Range(0, weatherTypeArray.Length)],(PrecipitationLevel)Random.Range(0,3),(i*Random.Range(5,60)));
            }
            else
            {
                cloudsList[i].distanceToPlayer = distance;
            }

        }
        StartCoroutine(CanGenerateCloud());

    }
    /// <summary>
    /// Takes a pooled cloud and places it cloudInstantiateDistance along the boat's forward,
    /// rotated by angle about world up. It then sets local Y to 200 and a random yaw of 0 to 359,
    /// and records the cloud in cloudsList. With the boat at the origin facing +Z, angle 90 puts
    /// the cloud at X 1500, Z 0.
    /// </summary>
    private void SetCloudValues(WeatherType _type,PrecipitationLevel _level,float angle = 0f)
    {
        WeatherCloudsProperties tempClouds = poolingManager.GetCloud(_type,_level);

        Transform boatTransform = LevelManager.Instance.GetBoatTransform();

        Vector3 playerForward = Quaternion.AngleAxis(angle, Vector3.up) * boatTransform.forward;

        playerForward *= cloudInstantiateDistance;

        tempClouds.cloudPrefab.transform.position = (new Vector3(playerForward.x, 0, playerForward.z)) + boatTransform.position;
        tempClouds.cloudPrefab.transform.localPosition = new Vector3(tempClouds.cloudPrefab.transform.localPosition.x,
            200,
            tempClouds.cloudPrefab.transform.localPosition.z);

        tempClouds.cloudPrefab.transform.localEulerAngles = new Vector3(tempClouds.cloudPrefab.transform.localEulerAngles.x,
            UnityEngine.Random.Range(0, 360),
            tempClouds.cloudPrefab.transform.localEulerAngles.z);
        CloudsProperties c = new CloudsProperties();
        c.cloud = tempClouds;
        c.distanceToPlayer = Vector3.Distance(boatTransform.position, new Vector3(tempClouds.cloudPrefab.transform.position.x, 0, tempClouds.cloudPrefab.transform.position.z));
        cloudsList.Add(c);

        // Activated last, after position and rotation are set.
        tempClouds.cloudPrefab.SetActive(true);
    }
    /// <summary>
    /// ClearSky clouds take the clear-sky colour for the hour; every other type takes the storm
    /// colour, which also depends on distanceFromStorm. The hemisphere always takes the clear-sky
    /// colour. Each object's renderer and its direct children's renderers get the colour.
    /// </summary>
    private void ColorClouds(float deltaTime, float currentHour)
    {
        for (int i = 0; i < cloudsList.Count; i++)
        {
            if(cloudsList[i].cloud.weatherType == WeatherType.ClearSky)
            {
                Color col = dayTimeLightProperties.GetClearSkyCloudsColor(currentHour);

                ParticleSystemRenderer tempParticle = cloudsList[i].cloud.cloudPrefab.GetComponent<ParticleSystemRenderer>();

                tempParticle.material.SetColor("_EmisColor", col);

                if (cloudsList[i].cloud.cloudPrefab.transform.childCount > 0)
                {
                    for (int j = 0; j < cloudsList[i].cloud.cloudPrefab.transform.childCount; j++)
                    {
                        ParticleSystemRenderer tempChild = cloudsList[i].cloud.cloudPrefab.transform.GetChild(j).GetComponent<ParticleSystemRenderer>();
                        tempChild.material.SetColor("_EmisColor", col);
                    }
                }
            }
            else
            {
               
                Color col = dayTimeLightProperties.GetStormSkyCloudsColor(currentHour, distanceFromStorm);

                ParticleSystemRenderer tempParticle = cloudsList[i].cloud.cloudPrefab.GetComponent<ParticleSystemRenderer>();

                tempParticle.material.SetColor("_EmisColor", col);

                if (cloudsList[i].cloud.cloudPrefab.transform.childCount > 0)
                {
                    for (int j = 0; j < cloudsList[i].cloud.cloudPrefab.transform.childCount; j++)
                    {
                        ParticleSystemRenderer tempChild = cloudsList[i].cloud.cloudPrefab.transform.GetChild(j).GetComponent<ParticleSystemRenderer>();
                        tempChild.material.SetColor("_EmisColor", col);
                    }
                }
            }
        }

       
            Color color = dayTimeLightProperties.GetClearSkyCloudsColor(currentHour);

            ParticleSystemRenderer tempParticlePivot = hemisphereClouds.cloudsObject.GetComponent<ParticleSystemRenderer>();

            tempParticlePivot.material.SetColor("_EmisColor", color);

            if (hemisphereClouds.cloudsObject.transform.childCount > 0)
            {
                for (int j = 0; j < hemisphereClouds.cloudsObject.transform.childCount; j++)
                {
                    ParticleSystemRenderer tempChild = hemisphereClouds.cloudsObject.transform.GetChild(j).GetComponent<ParticleSystemRenderer>();
                    tempChild.material.SetColor("_EmisColor", color);
                }
            }

    }


    /// <summary>
    /// Random.Range on ints excludes the upper bound, so limits of (100, 500) give targets from 100
    /// to 499. The gap is measured from the live count and the accumulator is reset to it, so
    /// easing restarts from what is shown.
    /// </summary>
    private void SetHemisphereCloudsParticlesValue()
    {
        hemisphereClouds.parentParticleValue = UnityEngine.Random.Range((int)hemisphereClouds.parentParticleLimit.x, (int)hemisphereClouds.parentParticleLimit.y);

        differenceParentParticle = Mathf.Abs(mainParentParticles.maxParticles - hemisphereClouds.parentParticleValue);
        maxParentParticle = mainParentParticles.maxParticles;
    }

    public GameObject GetDirectionalLight()
    {
        return directionalLightObject;
    }

    public float GetDistanceFromStorm()
    {
        return distanceFromStorm;
    }
}
