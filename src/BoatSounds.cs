/*
 * Drives a boat's looping and one-shot audio from game state passed in each update. Initialize
 * builds nine SpecialSounds from three property assets, registers each with the SoundLoader, and
 * leaves every one silent and stopped. UpdateSounds does nothing until Initialize has run. After
 * that it starts the loops on demand and sets several things: engine volume and pitch from rpm,
 * port, country and ambient volumes from the distance to the closest port, and rain volume from a
 * given factor. The Change methods swap clips when the listener moves between exterior and
 * interior, when the weather changes, or when the country changes. PauseSounds and ResumeSounds
 * act on all nine sounds together.
 */
using UnityEngine;
using UnityEngine.Audio;

public class BoatSounds : MonoBehaviour {

    private SoundLoaderManager soundLoader;
    /// <summary>
    /// Fetches the loader from the GameManager singleton on first access and caches it. If that
    /// returns null, the next access fetches it again.
    /// </summary>
    public SoundLoaderManager SoundLoader {
        get {
            if (soundLoader == null) {
                soundLoader = Singleton<GameManager>.Instance.SoundLoader;
            }
            return soundLoader;
        }
    }

	[SerializeField] private BoatSoundsProperties soundProperties;
    [SerializeField] private GenericSoundProperties genericSoundProperties;
    [SerializeField] private CountrySoundProperties countrySoundProperties;

    [SerializeField] private AudioSource engineLoopAudioSource;
    [SerializeField] private AudioSource ambientAudioSource;

	/// <summary>
	/// All nine are created in Initialize. Only the engine loop and the main ambient use the
	/// serialized AudioSources; the rest pass null as their source.
	/// </summary>
	private SpecialSounds engineLoopSpecialSound;
    private SpecialSounds damageShallowWaterSpecialSound;
    private SpecialSounds damageHitSpecialSound;
    private SpecialSounds damageHitAlarmSpecialSound;
    private SpecialSounds ambientSpecialSound;
    private SpecialSounds ambientPortIndustrialSpecialSound;
    private SpecialSounds ambientPortWawesSpecialSound;
    private SpecialSounds rainSpecialSound;
    private SpecialSounds countrySpecialSound;

    /// <summary>
    /// Defaults only, because Initialize overwrites both. maxRPM also becomes maxEngineValue.
    /// </summary>
    private float minRPM = 1000f;
    private float maxRPM = 5000f;
    private float maxEngineValue;

    /// <summary>
    /// Port distance thresholds. At or below muteSoundDistance the port factor is 0, at or above
    /// maxSoundDistance it is 1, and it is linear in between.
    /// </summary>
    private float muteSoundDistance = 20f;
    private float maxSoundDistance = 40f;
    private float maxSoundCountryDistance = 80f;

	private bool initialized = false;
    private SoundType currentSoundType;
    /// <summary>
    /// Initialize sets this to Exterior, so a first ChangeSoundPosition call with Exterior changes
    /// nothing.
    /// </summary>
    private SoundPosition currentSoundPosition;
    /// <summary>
    /// Only ChangeAmbientPortWawesAudioClip assigns this. UpdateRainSound reads it to decide
    /// whether to start rain, and SetDefaultVolumes reads it to pick storm categories.
    /// </summary>
    private bool isStorm;

    /// <summary>
    /// Initialize sets this to France to match the country clip it loads. CountryName.None makes
    /// UpdateAmbientSound keep the country sound at zero volume.
    /// </summary>
    private CountryName currentCountry;

    public void Initialize(float _minRPM, float _maxRPM){
        currentSoundType = SoundType.ExteriorEngine;
    	currentSoundPosition = SoundPosition.Exterior;
        minRPM = _minRPM;
        maxRPM = _maxRPM;
        // The divisor for engine volume and pitch is max RPM, so the maximum rpm reaches the max
        // volume and pitch.
        maxEngineValue = maxRPM;

        // Set up engine loop
        SoundCategory finalProps = soundProperties.GetSoundCategory(currentSoundType);
        engineLoopSpecialSound = new SpecialSounds(finalProps.audioClip, transform, 
        finalProps.minVolume, finalProps.maxVolume, finalProps.minPitch, finalProps.maxPitch, engineLoopAudioSource);
        
        // Each sound is registered and then silenced and stopped. The looping ones are started
        // later by UpdateSounds on its first call after initialization.
        SoundLoader.AddSpecialSound(engineLoopSpecialSound, true);
        engineLoopSpecialSound.SetVolume(0);
        engineLoopSpecialSound.StopSound();

        // Set up damage shallower water sound loop
        damageShallowWaterSpecialSound = new SpecialSounds(soundProperties.crashShallowWatterSound, transform, 1f, 1f, 1f, 1f, null);
        SoundLoader.AddSpecialSound(damageShallowWaterSpecialSound, true);
        damageShallowWaterSpecialSound.StopSound();

        // Set up crash sound
        damageHitSpecialSound = new SpecialSounds(soundProperties.damageHitSound, transform, 1f, 1f, 1f, 1f, null);
        SoundLoader.AddSpecialSound(damageHitSpecialSound, false);
        damageHitSpecialSound.StopSound();

        // Set up crash alarm sound
        damageHitAlarmSpecialSound = new SpecialSounds(soundProperties.damageHitAlarm, transform, 0.3f, 0.5f, 1f, 1f, null);
        SoundLoader.AddSpecialSound(damageHitAlarmSpecialSound, false);
        damageHitAlarmSpecialSound.StopSound();

        // Add ambient sound
        finalProps = soundProperties.GetSoundCategory(SoundType.AmbientExteriorSound);
        ambientSpecialSound = new SpecialSounds(finalProps.audioClip, transform, finalProps.minVolume, finalProps.maxVolume, 
            finalProps.minPitch, finalProps.maxPitch, ambientAudioSource);
        SoundLoader.AddSpecialSound(ambientSpecialSound, true);
        ambientSpecialSound.SetVolume(0);
        ambientSpecialSound.StopSound();

        // Add ambient port industrial sound
        SoundProps finalGenericProps = genericSoundProperties.GetSoundCategory(GenericSound.AmbientPortIndustrial);
        // The generic and country sounds always get a pitch range of 1 to 1; only their volume
        // range comes from the asset.
        ambientPortIndustrialSpecialSound = new SpecialSounds(finalGenericProps.audioClip, transform, 
            finalGenericProps.minVolume, finalGenericProps.maxVolume, 1, 1, null);
        SoundLoader.AddSpecialSound(ambientPortIndustrialSpecialSound, true);
        ambientPortIndustrialSpecialSound.SetVolume(0);
        ambientPortIndustrialSpecialSound.StopSound();

        // Add ambient port waves sound
        finalGenericProps = genericSoundProperties.GetSoundCategory(GenericSound.AmbientCalmWavesPort);
        ambientPortWawesSpecialSound = new SpecialSounds(finalGenericProps.audioClip, transform, 
            finalGenericProps.minVolume, finalGenericProps.maxVolume, 1, 1, null);
        SoundLoader.AddSpecialSound(ambientPortWawesSpecialSound, true);
        ambientPortWawesSpecialSound.SetVolume(0);
        ambientPortWawesSpecialSound.StopSound();

        // Set up rain sound
        finalGenericProps = genericSoundProperties.GetSoundCategory(GenericSound.RainExterior);
        rainSpecialSound = new SpecialSounds(finalGenericProps.audioClip, transform, 
            finalGenericProps.minVolume, finalGenericProps.maxVolume, 1, 1, null);
        SoundLoader.AddSpecialSound(rainSpecialSound, true);
        rainSpecialSound.SetVolume(0);
        rainSpecialSound.StopSound();

        // Set up country sound
        CountrySoundEffectProps countryProps = countrySoundProperties.GetSoundCategory(CountryName.France);
        countrySpecialSound = new SpecialSounds(countryProps.audioClip, transform, 
            countryProps.minVolume, countryProps.maxVolume, 1, 1, null);
        SoundLoader.AddSpecialSound(countrySpecialSound, true);
        countrySpecialSound.SetVolume(0);
        countrySpecialSound.StopSound();

        currentCountry = CountryName.France;
        // This is set last, so UpdateSounds starts driving sounds only once every field above
        // exists.
        initialized = true;
    }

    /// <summary>
    /// Acts only when the position actually changes. It swaps the engine, ambient and rain clips to
    /// their exterior or interior variants, and storm selects the storm-waves ambient. The storm
    /// argument does not update isStorm.
    /// </summary>
    public void ChangeSoundPosition(SoundPosition soundPos, bool storm){
        if (currentSoundPosition != soundPos) {
            currentSoundPosition = soundPos;

            if(soundPos == SoundPosition.Exterior) {
                ChangeLoopAudioClip(SoundType.ExteriorEngine);
                if (!storm){
                    ChangeAmbientAudioClip(SoundType.AmbientExteriorSound);
                } else {
                    ChangeAmbientAudioClip(SoundType.AmbientStormWavesExterior);
                }
                ChangeRainAudioClip(GenericSound.RainExterior);
            } else {
                ChangeLoopAudioClip(SoundType.InteriorEngine);
                if (!storm){
                    ChangeAmbientAudioClip(SoundType.AmbientInteriorSound);
                } else {
                    ChangeAmbientAudioClip(SoundType.AmbientStormWavesInterior);
                }
                ChangeRainAudioClip(GenericSound.RainInterior);
            }
        }
    }

    void ChangeLoopAudioClip(SoundType soundType){
        // Each of these helpers looks up the category and passes its clip and its volume and pitch
        // ranges to SetClip, without first comparing against the current clip.
        SoundCategory finalProps = soundProperties.GetSoundCategory(soundType);
        engineLoopSpecialSound.SetClip(finalProps.audioClip, true, finalProps.minVolume, 
            finalProps.maxVolume, finalProps.minPitch, finalProps.maxPitch);
    }

    void ChangeAmbientAudioClip(SoundType soundType){
        SoundCategory finalProps = soundProperties.GetSoundCategory(soundType);
        ambientSpecialSound.SetClip(finalProps.audioClip, true, 
        finalProps.minVolume, finalProps.maxVolume, finalProps.minPitch, finalProps.maxPitch);
    }

    void ChangeRainAudioClip(GenericSound soundType){
        // Rain keeps pitch fixed at 1; only the volume range comes from the generic asset.
        SoundProps finalProps = genericSoundProperties.GetSoundCategory(soundType);
        rainSpecialSound.SetClip(finalProps.audioClip, true, 
        finalProps.minVolume, finalProps.maxVolume, 1, 1);
    }

    public void ChangeCountryAudioClip(CountryName country){
        // The lookup runs before the comparison, so it happens even when the country is unchanged.
        // SetClip is called only for a new country.
        CountrySoundEffectProps countryProps = countrySoundProperties.GetSoundCategory(country);
        if (currentCountry != country) {
            currentCountry = country;
            countrySpecialSound.SetClip(countryProps.audioClip, true, 
            countryProps.minVolume, countryProps.maxVolume, 1, 1);
        }
    }

    public void ChangeAmbientPortWawesAudioClip(bool storm){
        // isStorm is stored on every call. The port-waves clip is replaced only when it differs
        // from the target, so repeated calls with the same weather leave the playing clip alone.
        isStorm = storm;
        if (isStorm){
            SoundProps finalGenericProps = genericSoundProperties.GetSoundCategory(GenericSound.AmbientStormWavesPort);
            if (ambientPortWawesSpecialSound.audioClip != finalGenericProps.audioClip){
                ambientPortWawesSpecialSound.SetClip(finalGenericProps.audioClip, true, 
                    finalGenericProps.minVolume, finalGenericProps.maxVolume, 1, 1);
            }
        } else {
           SoundProps finalGenericProps = genericSoundProperties.GetSoundCategory(GenericSound.AmbientCalmWavesPort);
            if (ambientPortWawesSpecialSound.audioClip != finalGenericProps.audioClip){
                ambientPortWawesSpecialSound.SetClip(finalGenericProps.audioClip, true, 
                    finalGenericProps.minVolume, finalGenericProps.maxVolume, 1, 1); 
            }
        }
    }

    /// <summary>
    /// Chooses the ambient clip from the two flags alone. It changes neither currentSoundPosition
    /// nor isStorm.
    /// </summary>
    public void ChangeAmbientWawesAudioClip(bool storm, bool interior){
        if (storm) {
            if (!interior) {
                ChangeAmbientAudioClip(SoundType.AmbientStormWavesExterior);
            } else {
                ChangeAmbientAudioClip(SoundType.AmbientStormWavesInterior);
            }
        } else {
            if (!interior) {
                ChangeAmbientAudioClip(SoundType.AmbientExteriorSound);
            } else {
                ChangeAmbientAudioClip(SoundType.AmbientInteriorSound);
            }
        }
    }

    /// <summary>
    /// Re-reads the volume and pitch ranges for the current position, weather and country from the
    /// assets and hands them to each sound without changing clips. The three damage sounds are not
    /// touched.
    /// </summary>
    void SetDefaultVolumes(){
        SoundCategory finalProps;
        SoundCategory ambientProps;
        SoundProps finalRainProps;
        SoundProps finalGenericProps;

        if (currentSoundPosition == SoundPosition.Exterior){
            finalProps = soundProperties.GetSoundCategory(SoundType.ExteriorEngine);
            ambientProps = soundProperties.GetSoundCategory(isStorm ? SoundType.AmbientStormWavesExterior : SoundType.AmbientExteriorSound);
            finalRainProps = genericSoundProperties.GetSoundCategory(GenericSound.RainExterior);
        } else {
            finalProps = soundProperties.GetSoundCategory(SoundType.InteriorEngine);
            ambientProps = soundProperties.GetSoundCategory(isStorm ? SoundType.AmbientStormWavesInterior : SoundType.AmbientInteriorSound);
            finalRainProps = genericSoundProperties.GetSoundCategory(GenericSound.RainInterior);
        }

        engineLoopSpecialSound.SetDefaultVolumeAndPitch(finalProps.minVolume, finalProps.maxVolume, 
            finalProps.minPitch, finalProps.maxPitch);
        ambientSpecialSound.SetDefaultVolumeAndPitch(ambientProps.minVolume, ambientProps.maxVolume, 
            ambientProps.minPitch, ambientProps.maxPitch);

        finalGenericProps = genericSoundProperties.GetSoundCategory(GenericSound.AmbientPortIndustrial);
        ambientPortIndustrialSpecialSound.SetDefaultVolumeAndPitch(finalGenericProps.minVolume, finalGenericProps.maxVolume, 
            1, 1);

        if (isStorm) {
            finalGenericProps = genericSoundProperties.GetSoundCategory(GenericSound.AmbientStormWavesPort);
        } else {
            finalGenericProps = genericSoundProperties.GetSoundCategory(GenericSound.AmbientCalmWavesPort);
        }
        ambientPortWawesSpecialSound.SetDefaultVolumeAndPitch(finalGenericProps.minVolume, finalGenericProps.maxVolume, 
            1, 1);

        rainSpecialSound.SetDefaultVolumeAndPitch(finalRainProps.minVolume, finalRainProps.maxVolume, 
            1, 1);

        CountrySoundEffectProps finalCountryProps = countrySoundProperties.GetSoundCategory(currentCountry);
        countrySpecialSound.SetDefaultVolumeAndPitch(finalCountryProps.minVolume, finalCountryProps.maxVolume, 
            1, 1);
    }

	/// <summary>
	/// UpdateEngineLoopSound, UpdateAmbientSound and UpdateRainSound run in that order. In testing
	/// mode, defaults are reapplied after the volumes are computed, so any range they change takes
	/// effect from the next call.
	/// </summary>
	public void UpdateSounds(float rpm, bool isInterior, float distanceToClosestPort, float rainVolume){
        if (!initialized){
			return;
		}

        UpdateEngineLoopSound(rpm);
        UpdateAmbientSound(isInterior, distanceToClosestPort);
        UpdateRainSound(rainVolume);

        if (LevelManager.testingMode){
            SetDefaultVolumes();
        }
    }

    void UpdateRainSound(float rainVolume){
        // Rain is started only during a storm. Otherwise its volume is still set, but it is never
        // started here. For example, maxVolume 0.8 and rainVolume 0.5 give 0.4; rainVolume is not
        // clamped.
        if (isStorm && !rainSpecialSound.IsPlaying()){
            rainSpecialSound.PlaySound();
        }
        rainSpecialSound.SetVolume(rainSpecialSound.maxVolume * rainVolume);
    }

    void UpdateAmbientSound(bool isInterior, float distanceToClosestPort) {
        // These loops are restarted on any call that finds them not playing.
        if (!ambientSpecialSound.IsPlaying()){
            ambientSpecialSound.PlaySound();
        }
        if (!ambientPortIndustrialSpecialSound.IsPlaying()){
            ambientPortIndustrialSpecialSound.PlaySound();
        }
        if (!ambientPortWawesSpecialSound.IsPlaying()){
            ambientPortWawesSpecialSound.PlaySound();
        }
        if (!countrySpecialSound.IsPlaying()){
            countrySpecialSound.PlaySound();
        }
        // For example, distance 30 gives (1/20) × 10 = 0.5. Distance 10 gives -0.5, which is
        // clamped to 0, and distance 50 gives 1.5, which is clamped to 1.
        float portDistanceFactor = (1/(maxSoundDistance - muteSoundDistance)) * (distanceToClosestPort - muteSoundDistance);

        if (portDistanceFactor > 1){
            portDistanceFactor = 1;
        } else if (portDistanceFactor < 0){
            portDistanceFactor = 0;
        }

        // Unlike the port factor, this ramps from zero distance. At 80 the country ambience is
        // silent, and at 40 it plays at half its max volume.
        float countryDistanceFactor = distanceToClosestPort / maxSoundCountryDistance;

        if (countryDistanceFactor > 1){
            countryDistanceFactor = 1;
        } else if (countryDistanceFactor < 0){
            countryDistanceFactor = 0;
        }

        // The industrial hum is at full volume at 20 or closer and silent at 40 or farther.
        ambientPortIndustrialSpecialSound.SetVolume(ambientPortIndustrialSpecialSound.maxVolume * (1 - portDistanceFactor));
        if (currentCountry != CountryName.None){
            countrySpecialSound.SetVolume(countrySpecialSound.maxVolume * (1 - countryDistanceFactor));
            // The factor stays below 0.2 only when distance is under 16 (0.2 × 80). With
            // CountryName.None the seagull flag is left unchanged.
            if (countryDistanceFactor < 0.2f){
                LevelManager.Instance.seagullSound.AllowSound = true;
            } else {
                LevelManager.Instance.seagullSound.AllowSound = false;
            }
        } else {
            countrySpecialSound.SetVolume(0);
        }

        // Outside, the open-sea ambient rises with port distance while the port waves fall by the
        // same factor, crossfading between 20 and 40. Inside, the port waves are muted and the
        // ambient plays at full volume regardless of distance.
        if (!isInterior) {
    	    ambientSpecialSound.SetVolume(ambientSpecialSound.maxVolume * (portDistanceFactor));
            ambientPortWawesSpecialSound.SetVolume(ambientPortWawesSpecialSound.maxVolume * (1 - portDistanceFactor));
        } else {
            ambientPortWawesSpecialSound.SetVolume(0);
            ambientSpecialSound.SetVolume(ambientSpecialSound.maxVolume);
        }
    }

    void UpdateEngineLoopSound(float rpm) {
        if (!engineLoopSpecialSound.IsPlaying()){
            engineLoopSpecialSound.PlaySound();
        }
        // Volume and pitch scale linearly from 0 rpm, not from minRPM. For example, with volume
        // 0.6 to 1, maxRPM 5000 and rpm 2500, volume is 0.6 + 0.4 × 0.5 = 0.8. rpm is not clamped,
        // so values above maxRPM exceed the max.
        engineLoopSpecialSound.SetVolume(engineLoopSpecialSound.minVolume + 
            ((engineLoopSpecialSound.maxVolume - engineLoopSpecialSound.minVolume) * rpm / maxEngineValue));
        engineLoopSpecialSound.SetPitch(engineLoopSpecialSound.minPitch + 
            ((engineLoopSpecialSound.maxPitch - engineLoopSpecialSound.minPitch) * rpm / maxEngineValue));
    }

    public void PauseSounds() {
		// One-shot damage sounds are paused here too, alongside the loops.
		engineLoopSpecialSound.PauseSound();
        damageShallowWaterSpecialSound.PauseSound();
        damageHitSpecialSound.PauseSound();
        damageHitAlarmSpecialSound.PauseSound();
        ambientSpecialSound.PauseSound();
        ambientPortIndustrialSpecialSound.PauseSound();
        ambientPortWawesSpecialSound.PauseSound();
        rainSpecialSound.PauseSound();
        countrySpecialSound.PauseSound();
    }

    public void ResumeSounds() {
        engineLoopSpecialSound.ResumeSound();
        damageShallowWaterSpecialSound.ResumeSound();
        damageHitSpecialSound.ResumeSound();
        damageHitAlarmSpecialSound.ResumeSound();
        ambientSpecialSound.ResumeSound();
        ambientPortIndustrialSpecialSound.ResumeSound();
        ambientPortWawesSpecialSound.ResumeSound();
        rainSpecialSound.ResumeSound();
        countrySpecialSound.ResumeSound();
	}

    public void HornSound(){
        // Horn and anchor effects go through AddFxSound and are not held as SpecialSounds, so
        // PauseSounds and ResumeSounds here do not reach them.
        SoundLoader.AddFxSound(soundProperties.hornSound, false);
    }

    public void DamageShallowWaterSound(bool play){
        // Repeated calls with the same flag do nothing: a sound is started only if stopped and
        // stopped only if playing.
        if (play){
            if (!damageShallowWaterSpecialSound.IsPlaying()){
                damageShallowWaterSpecialSound.PlaySound();
            }
        } else {
            if (damageShallowWaterSpecialSound.IsPlaying()){
                damageShallowWaterSpecialSound.StopSound();
            }
        }
    }

    public void AnchorChainSound(){
        SoundLoader.AddFxSound(soundProperties.anchorChainSound, false);
    }

    public void AnchorSplashSound(){
        SoundLoader.AddFxSound(soundProperties.anchorSplashSound, false);
    }

    public void DamageHitSound(bool play){
        // Only starts the sound. Passing false does nothing, and the same holds for the alarm
        // below.
        if (play){
            if (!damageHitSpecialSound.IsPlaying()){
                damageHitSpecialSound.PlaySound();
            }
        } 
    }

    public void DamageHitAlarmSound(bool play){
        if (play){
            if (!damageHitAlarmSpecialSound.IsPlaying()){
                damageHitAlarmSpecialSound.PlaySound();
            }
        } 
    }
}
