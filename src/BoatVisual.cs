/*
 * Drives a boat's look and sound from game state passed in each frame. InitalizeBoat must run
 * first: it applies the upgrade texts, colours and flag, stores each particle system's authored
 * maxParticles and then zeroes it, and fetches the BoatSounds component on the same object.
 * UpdateVisual is then called every frame with rpm, life, anchor, steering, camera, light, land,
 * rain and hour values. It scales particle caps by rpm fraction and lost life, bobs the hull,
 * draws anchor chains, turns the wheel and forwards audio state to BoatSounds.
 * PrepareBoatForHarbor switches effects off, and anchor phases and splash events toggle trails,
 * splash objects and sounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class BoatVisual : MonoBehaviour
{
    private SoundLoaderManager soundLoader;
    public SoundLoaderManager SoundLoader
    {
        get
        {
            // Fetched from GameManager.Instance on first access and cached; a null cache makes the
            // next access fetch it again.
            if (soundLoader == null)
            {
                soundLoader = GameManager.Instance.SoundLoader;
            }
            return soundLoader;
        }
    }

    [SerializeField] internal BoatCamera[] boatCameras = default;
    [SerializeField] Transform boatGraphic = default;
    [SerializeField] Transform steeringWheel = default;
    [SerializeField] internal Transform instinatiatePosition = default;

    [Header("Particles")]
    [SerializeField] ParticleSystem[] smokeParticleSystem = default;
    [SerializeField] ParticleSystem trailMainParticleSystem = default;
    [SerializeField] ParticleSystem trailParticleSystem = default;
    [SerializeField] ParticleSystem smokeDamageParticleSystem = default;
    [SerializeField] ParticleSystem[] sideParticles = default;
    [SerializeField] GameObject cargoObject = default;

    [Header("Anchor")]
    [SerializeField] Animator anchorAnimator = default;
    [SerializeField] LineRenderer anchorChainLeft = default;
    [SerializeField] LineRenderer anchorChainRight = default;
    [SerializeField] Transform[] anchorPointsLeft = default;
    [SerializeField] Transform[] anchorPointsRight = default;
    [SerializeField] internal Camera anchorCamera = default;
    [SerializeField] GameObject[] anchorSplashParticle = default;

    [Header("Visual")]
    [SerializeField] internal Renderer bodyColor = default;
    [SerializeField] internal List<BodyColorComponents> bodyColorComponents = default;
    [SerializeField] internal List<BodyTextComponents> bodyTextComponents = default;
    [SerializeField] internal Renderer[] flagRenderer = default;
    [SerializeField] GameObject lightsCommon = default;
    [SerializeField] GameObject lightsLow = default;
    [SerializeField] GameObject lightsHigh = default;
    [SerializeField] Renderer[] interiorMaterials = default;
    [SerializeField] float glowMinIntensity = 0;
    [SerializeField] float glowMaxIntensity = 1;
    [SerializeField] GameObject sparkleParticle;
    /// <summary>
    /// Seconds the sparkle stays visible before UpdateVisual hides it.
    /// </summary>
    private float timeToDisableSparkle = 2;

    BoatSounds boatSounds;
    ParticleSystem.MainModule[] mainSmokeParticle;
    ParticleSystem.MainModule mainTrailMainParticle;
    ParticleSystem.MainModule mainTrailParticle;
    ParticleSystem.MainModule mainSmokeDamageParticle;
    /// <summary>
    /// Authored maxParticles per smoke system, saved before the caps are zeroed;
    /// SmokeEngineParticlesUpdate scales these by the rpm fraction.
    /// </summary>
    int[] maxSmokeParticle;
    int maxTrailMainParticle;
    int maxTrailParticle;
    int maxSmokeDamageParticle;
    float maxRpm;
    private Vector3[] chainLeftPositions;
    private Vector3[] chainRightPositions;
    QualityLevel qualityLevel;
    /// <summary>
    /// Rain level from the latest UpdateVisual call; Buoyancy divides by terms built from it.
    /// </summary>
    private float rainVolume;
    private bool sparkleParticleIsActive;
    private float timeElapsedToDisableSparkle;

    /// <summary>
    /// Must run before UpdateVisual or any sound method, because it assigns boatSounds and the
    /// particle main modules those use. It subscribes to the static onAnchorSplash event, and
    /// OnDestroy removes the handler.
    /// </summary>
    public void InitalizeBoat(UpgradeVisual upgradeVisual, float _minRpm, float _maxRpm, QualityLevel _qualityLevel)
    {
        UpdateVisualUpgrades(upgradeVisual);

        AnchorAnimationTrigger.onAnchorSplash += AnchorAnimationTrigger_onAnchorSplash;
        ShowSplashParticle(false);

        // Trails sit 0.5 above instinatiatePosition's local height and keep their own x and z;
        // PrepareBoatForHarbor repeats this placement.
        trailMainParticleSystem.transform.localPosition = new Vector3(trailMainParticleSystem.transform.localPosition.x, instinatiatePosition.localPosition.y + 0.5f, trailMainParticleSystem.transform.localPosition.z);
        trailParticleSystem.transform.localPosition = new Vector3(trailParticleSystem.transform.localPosition.x, instinatiatePosition.localPosition.y + 0.5f, trailParticleSystem.transform.localPosition.z);

        maxRpm = _maxRpm;

        
        anchorCamera.enabled = false;

        qualityLevel = _qualityLevel;

        SmokeEngineParticleInitialize();

        transform.localPosition = Vector3.zero;
        mainTrailMainParticle = trailMainParticleSystem.main;
        mainTrailParticle = trailParticleSystem.main;
        mainSmokeDamageParticle = smokeDamageParticleSystem.main;
        // The authored caps are stored first and then set to 0, so no trail or damage smoke shows
        // until UpdateParticles raises them. MainModule is a struct handle, but writes through it
        // reach the particle system.
        maxTrailMainParticle = mainTrailMainParticle.maxParticles;
        maxTrailParticle = mainTrailParticle.maxParticles;
        maxSmokeDamageParticle = mainSmokeDamageParticle.maxParticles;
        mainTrailMainParticle.maxParticles = mainSmokeDamageParticle.maxParticles = mainTrailParticle.maxParticles = 0;
        ShowCargo(false);

        // BoatSounds must be on the same GameObject as this component.
        boatSounds = transform.GetComponent<BoatSounds>();
        boatSounds.Initialize(_minRpm, maxRpm);

        if (lightsHigh != null)
        {
            lightsHigh.SetActive(false);
        }
        if (lightsLow != null)
        {
            lightsLow.SetActive(false);
        }

        ShowSparkleParticle(false, Vector3.zero);
    }

    /// <summary>
    /// Hours below 7 or above 20 count as night and get glowMaxIntensity; other hours get
    /// glowMinIntensity. Only the first material is read, and the loop runs only when it holds
    /// exactly the opposite extreme, so an emission set to any other value is never switched.
    /// Example: at hour 21 with the first emission at glowMinIntensity, every material is set to
    /// glowMaxIntensity; a later call at hour 22 skips the loop. Reading .material gives each
    /// renderer its own material instance.
    /// </summary>
    private void SetInteriorLights(float hour)
    {
        if (interiorMaterials.Length <= 0)
        {
            return;
        }
        if (hour < 7 || hour > 20)
        {
            if (interiorMaterials[0].material.GetFloat("_Emission") == glowMinIntensity)
            {
                for (int i = 0; i < interiorMaterials.Length; i++)
                {
                    interiorMaterials[i].material.SetFloat("_Emission", glowMaxIntensity);
                }
            }
        }
        else
        {
            if (interiorMaterials[0].material.GetFloat("_Emission") == glowMaxIntensity)
            {
                for (int i = 0; i < interiorMaterials.Length; i++)
                {
                    interiorMaterials[i].material.SetFloat("_Emission", glowMinIntensity);
                }
            }
        }
    }

    /// <summary>
    /// Must run before UpdateParticles, which indexes mainSmokeParticle and maxSmokeParticle by
    /// smoke system.
    /// </summary>
    void SmokeEngineParticleInitialize()
    {
        mainSmokeParticle = new ParticleSystem.MainModule[smokeParticleSystem.Length];
        maxSmokeParticle = new int[smokeParticleSystem.Length];
        for (int i = 0; i < smokeParticleSystem.Length; i++)
        {
            mainSmokeParticle[i] = smokeParticleSystem[i].main;
            maxSmokeParticle[i] = mainSmokeParticle[i].maxParticles;
            mainSmokeParticle[i].maxParticles = 0;
        }
    }
    /// <summary>
    /// Writes one fixed word into every text of every body text group.
    /// </summary>
    internal void SetDefaultText()
    {
        for (int i = 0; i < bodyTextComponents.Count; i++)
        {
            for (int j = 0; j < bodyTextComponents[i].texts.Count; j++)
            { 
                bodyTextComponents[i].texts[j].text = "SELVONEX";
            }
        }
    }
    /// <summary>
    /// Loads the texture named after a fixed FlagsEnum value from the Resources FlagsTextures
    /// folder and puts it on every flag renderer.
    /// </summary>
    internal void SetDefaultFlag()
    {
        Texture tex = Resources.Load<Texture>("FlagsTextures/" + FlagsEnum.Selvonex.ToString());
        for (int i = 0; i < flagRenderer.Length; i++)
        {
            flagRenderer[i].material.mainTexture = tex;
        }
    }

    /// <summary>
    /// Applies three parts in order: texts, hull material colours with their matching small parts,
    /// then the current flag texture. A text entry whose textPosition has no BodyTextComponents is
    /// skipped; if several components share a position, only the first gets the word and colour.
    /// </summary>
    internal void UpdateVisualUpgrades(UpgradeVisual upgradeVisual)
    {
        //si body text
        List<TextBodyProperties> textBody = upgradeVisual.textBody;
        for (int i = 0; i < textBody.Count; i++)
        {
            //for each right texts position colorize it
            BodyTextComponents body = bodyTextComponents.FirstOrDefault(cond => cond.textPosition == textBody[i].textPosition);

            if (body != null)
            {
                for (int j = 0; j < body.texts.Count; j++)
                {
                    body.texts[j].text = textBody[i].word;
                    body.texts[j].color = new Color(textBody[i].colorWord.r, textBody[i].colorWord.g, textBody[i].colorWord.b, textBody[i].colorWord.a);
                }
            }
        }
        //mainBody culoare si plane mici
        for (int i = 0; i < upgradeVisual.bodyColor.Count; i++)
        {
            bodyColor.materials[i].color = new Color(upgradeVisual.bodyColor[i].r, upgradeVisual.bodyColor[i].g, upgradeVisual.bodyColor[i].b, upgradeVisual.bodyColor[i].a);
            ColorPlaneSmallComponents(bodyColor.materials[i]);
        }
        //in final flag not last flag picked
        Texture tex = Resources.Load<Texture>("FlagsTextures/" + upgradeVisual.currentFlag.ToString());
        for (int i = 0; i < flagRenderer.Length; i++)
        {
            flagRenderer[i].material.mainTexture = tex;
        }
    }
    /// <summary>
    /// Picks the first BodyColorComponents whose type name occurs, case-sensitively, inside the
    /// material's name; for example, a type named Deck matches a material named Deck (Instance).
    /// With no match, nothing changes; with a match, the material's colour is copied to each listed
    /// component's material.
    /// </summary>
    private void ColorPlaneSmallComponents(Material material)
    {
        BodyColorComponents colorComponents = bodyColorComponents.FirstOrDefault(cond => material.name.Contains(cond.type.ToString()));
        if (colorComponents == null)
        {
            return;
        }
        if (colorComponents.components.Count > 0)
        {
            for (int j = 0; j < colorComponents.components.Count; j++)
            {
                colorComponents.components[j].material.color = material.color;
            }
        }
    }
    void ShowSplashParticle(bool val)
    {
        for (int i = 0; i < anchorSplashParticle.Length; i++)
        {
            anchorSplashParticle[i].SetActive(val);
        }
    }

    /// <summary>
    /// Turns off the sparkle, the anchor camera, the splash objects, the engine and damage smoke
    /// objects, the cargo and the lights, then places the trails again as InitalizeBoat does. The
    /// quality is stored first so that ActivateLights(false) handles the matching light set.
    /// sparkleParticleIsActive is not cleared here, so a running sparkle timer in UpdateVisual can
    /// still expire and call ShowSparkleParticle(false).
    /// </summary>
    internal void PrepareBoatForHarbor(QualityLevel _quality)
    {
        qualityLevel = _quality;
        sparkleParticle.SetActive(false);

        if (anchorCamera != null)
        {
            anchorCamera.enabled = false;
        }
        if (anchorSplashParticle.Length > 0)
        {
            ShowSplashParticle(false);
        }
        if (smokeParticleSystem.Length > 0)
        {
            for (int i = 0; i < smokeParticleSystem.Length; i++)
            {
                smokeParticleSystem[i].gameObject.SetActive(false);
            }
        }
        if (smokeDamageParticleSystem != null)
        {
            smokeDamageParticleSystem.gameObject.SetActive(false);
        }
        if (cargoObject != null)
        {
            cargoObject.SetActive(false);
        }

        ActivateLights(false);

        trailMainParticleSystem.transform.localPosition = new Vector3(trailMainParticleSystem.transform.localPosition.x, instinatiatePosition.localPosition.y + 0.5f, trailMainParticleSystem.transform.localPosition.z);
        trailParticleSystem.transform.localPosition = new Vector3(trailParticleSystem.transform.localPosition.x, instinatiatePosition.localPosition.y + 0.5f, trailParticleSystem.transform.localPosition.z);

    }

    /// <summary>
    /// Handler for the static onAnchorSplash event subscribed in InitalizeBoat; it plays the splash
    /// sound and shows the splash objects until the anchor is lifted.
    /// </summary>
    private void AnchorAnimationTrigger_onAnchorSplash()
    {
        BoatAnchorSplashSound();
        ShowSplashParticle(true);
    }

    public void ShowCargo(bool val)
    {
        if (cargoObject != null)
        {
            cargoObject.SetActive(val);
        }
    }

    private void UpdateSideParticles(bool val)
    {
        for (int i = 0; i < sideParticles.Length; i++)
        {
            sideParticles[i].gameObject.SetActive(val);
        }
    }

    /// <summary>
    /// The animator trigger is the enum value's name, so the animator's parameters must use the
    /// same names. Drop hides the trails and side particles, Lift restores them and hides the
    /// splash, and any other phase only fires the trigger.
    /// </summary>
    public void SetAnchorTrigger(AnchorPhase phase)
    {
        anchorAnimator.SetTrigger(phase.ToString());
        if (phase == AnchorPhase.Drop)
        {
            BoatAnchorChainSound();
            trailMainParticleSystem.gameObject.SetActive(false);
            trailParticleSystem.gameObject.SetActive(false);
            UpdateSideParticles(false);
        }
        if (phase == AnchorPhase.Lift)
        {
            ShowSplashParticle(false);
            trailMainParticleSystem.gameObject.SetActive(true);
            trailParticleSystem.gameObject.SetActive(true);
            UpdateSideParticles(true);
        }
    }
    /// <summary>
    /// Copies the world positions of the anchor points into each chain's line renderer on every
    /// call, allocating a new array each time; a side with no points is left as it is.
    /// </summary>
    private void UpdateAnchorChain()
    {
        if (anchorPointsLeft.Length > 0)
        {
            chainLeftPositions = new Vector3[anchorPointsLeft.Length];
            anchorChainLeft.positionCount = anchorPointsLeft.Length;
            for (int i = 0; i < anchorPointsLeft.Length; i++)
            {
                chainLeftPositions[i] = anchorPointsLeft[i].position;
            }
            anchorChainLeft.SetPositions(chainLeftPositions);
        }
        if (anchorPointsRight.Length > 0)
        {
            chainRightPositions = new Vector3[anchorPointsRight.Length];
            anchorChainRight.positionCount = anchorPointsRight.Length;
            for (int i = 0; i < anchorPointsRight.Length; i++)
            {
                chainRightPositions[i] = anchorPointsRight[i].position;
            }
            anchorChainRight.SetPositions(chainRightPositions);
        }
    }
    /// <summary>
    /// Per-frame entry point, where the order of steps matters. Buoyancy runs before rainVolume is
    /// stored, so it uses the rain value from the previous call. While updateAnchor is true, the
    /// hull stops bobbing and the chains follow the anchor points; otherwise the chains are emptied
    /// by setting positionCount to 0. Sounds get the absolute rpm, so reverse sounds the same as
    /// forward.
    /// </summary>
    public void UpdateVisual(float rpm, float life, bool updateAnchor, float boatSteering, bool isInteriorCamera, bool lightsOn, bool clearOfLand, float speed, float distance,float rainVolume, float hour)
    {
        if (!updateAnchor)
        {
            Buoyancy();
        }
        this.rainVolume = rainVolume;
        boatSounds.UpdateSounds(Mathf.Abs(rpm), isInteriorCamera,distance, rainVolume);
        UpdateParticles(rpm, life);
        if (updateAnchor)
        {
            UpdateAnchorChain();
        }
        else
        {
            if (anchorChainLeft != null && anchorChainLeft.positionCount > 0)
            {
                anchorChainLeft.positionCount = 0;
            }
            if (anchorChainRight != null && anchorChainRight.positionCount > 0)
            {
                anchorChainRight.positionCount = 0;
            }
        }
        UpdateInterior(boatSteering);
        ActivateLights(lightsOn);

        // The shallow-water damage sound plays only when speed is above 1 and the boat is not
        // clear of land.
        if (speed > 1)
        {
            DamageShallowWaterSound(!clearOfLand);
        }
        else
        {
            DamageShallowWaterSound(false);
        }
        // Interior emission is refreshed only while the interior camera is in use.
        if (isInteriorCamera)
        {
            SetInteriorLights(hour);
        }

        // Sparkle timer: with timeToDisableSparkle at 2, the sparkle is hidden on the first frame
        // where the summed deltaTime reaches 2 seconds, and the counter resets to 0.
        if (sparkleParticleIsActive)
        {
            timeElapsedToDisableSparkle += Time.deltaTime;
            if (timeElapsedToDisableSparkle >= timeToDisableSparkle)
            {
                sparkleParticleIsActive = false;
                timeElapsedToDisableSparkle = 0;
                ShowSparkleParticle(false, Vector3.zero);
            }
        }

    }

    /// <summary>
    /// Low quality uses the low light set; every other level uses the high set. The unused set
    /// is always forced off. activeSelf is checked first so SetActive is not called every frame.
    /// </summary>
    internal void ActivateLights(bool val)
    {
        if (qualityLevel==QualityLevel.Low)
        {
            if (lightsLow != null && lightsLow.activeSelf != val)
            {
                lightsLow.SetActive(val);
            }
            if (lightsHigh != null)
            {
                lightsHigh.SetActive(false);
            }
        }
        else
        {
            if (lightsHigh != null && lightsHigh.activeSelf != val)
            {
                lightsHigh.SetActive(val);
            }
            if (lightsLow != null)
            {
                lightsLow.SetActive(false);
            }
        }

        // lightsCommon follows val at every quality level.
        if (lightsCommon != null && lightsCommon.activeSelf != val)
        {
            lightsCommon.SetActive(val);
        }
    }

    /// <summary>
    /// The steering value becomes a z rotation of 540 degrees per unit; for example, 0.5 gives 270
    /// degrees.
    /// </summary>
    private void UpdateInterior(float val)
    {
        if (steeringWheel != null)
        {
            steeringWheel.localEulerAngles = new Vector3(0, 0, val * 360 * 1.5f);
        }
    }
    /// <summary>
    /// Bobs the hull with sin(Time.time), a period of about 6.28 seconds. Height amplitude is 1/(7
    /// - 6.1 * rainVolume) and tilt amplitude in degrees is 1/(3 - 2.1 * rainVolume): at rainVolume
    /// 0 these are about 0.14 and 0.33, and at 1 both become 1/0.9, about 1.11. The x and z tilts
    /// have opposite signs, so the hull pitches and rolls together.
    /// </summary>
    internal void Buoyancy()
    {
        float oscillation = Mathf.Sin(Time.time);
        boatGraphic.localPosition = new Vector3(boatGraphic.localPosition.x, oscillation / (7 - 6.1f * rainVolume), boatGraphic.localPosition.z);
        boatGraphic.localEulerAngles = new Vector3(-oscillation / (3 - 2.1f * rainVolume), boatGraphic.localEulerAngles.y, oscillation / (3 - 2.1f * rainVolume));
    }
    /// <summary>
    /// Damage smoke grows with lost life as cap * (1 - life / MaxLife); for example, a cap of 100
    /// with life 60 of 100 gives 40, and full life gives 0. DamageManager.Instance must be set.
    /// Engine smoke and trails scale with |rpm| / maxRpm, truncated to int; for example, rpm -1500
    /// with maxRpm 3000 gives half of each authored cap.
    /// </summary>
    void UpdateParticles(float rpm, float life)
    {
        if (life == DamageManager.Instance.MaxLife)
        {
            mainSmokeDamageParticle.maxParticles = 0;
        }
        else
        {
            mainSmokeDamageParticle.maxParticles = (int)(maxSmokeDamageParticle * (1 - life / DamageManager.Instance.MaxLife));
        }

        if (rpm == 0)
        {
            SmokeEngineParticlesUpdate(0);
            mainTrailMainParticle.maxParticles = mainTrailParticle.maxParticles = 0;
        }
        else
        {
            float rpmFraction = Mathf.Abs(rpm) / maxRpm;
            SmokeEngineParticlesUpdate(rpmFraction);
            mainTrailMainParticle.maxParticles = (int)(maxTrailMainParticle * rpmFraction);
            mainTrailParticle.maxParticles = (int)(maxTrailParticle * rpmFraction);
        }
    }
    void SmokeEngineParticlesUpdate(float rpmFraction)
    {
        for (int i = 0; i < smokeParticleSystem.Length; i++)
        {
            mainSmokeParticle[i].maxParticles = (int)(maxSmokeParticle[i] * rpmFraction);
        }
    }

    /// <summary>
    /// Removes the static event handler so that a destroyed boat is no longer called on a splash.
    /// </summary>
    private void OnDestroy()
    {
        AnchorAnimationTrigger.onAnchorSplash -= AnchorAnimationTrigger_onAnchorSplash;
    }

    public void BoatHornSound()
    {
        boatSounds.HornSound();
    }
    public void BoatAnchorChainSound()
    {
        boatSounds.AnchorChainSound();
    }
    public void BoatAnchorSplashSound()
    {
        boatSounds.AnchorSplashSound();
    }
    public void DamageShallowWaterSound(bool play)
    {
        boatSounds.DamageShallowWaterSound(play);
    }

    /// <summary>
    /// Showing while already shown leaves the particle alone, so it stays at the first position
    /// until the timer hides it. Hiding always applies and resets the active flag. Both damage hit
    /// sounds receive val on every call, whichever branch runs.
    /// </summary>
    public void ShowSparkleParticle(bool val, Vector3 pos)
    {
        if (val && !sparkleParticleIsActive)
        {
            sparkleParticleIsActive = true;
            sparkleParticle.SetActive(val);
            sparkleParticle.transform.position = pos;
        }
       else if (!val)
        {
            sparkleParticle.SetActive(val);
            sparkleParticleIsActive = false;
        }
        boatSounds.DamageHitSound(val);
        boatSounds.DamageHitAlarmSound(val);
    }

}
