using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Moves the player's boat: each Move turns the rudder and the main, bow and stern throttles into
/// rpm, speed and heading, and moves this transform in world space. Distances are world units,
/// speeds world units per second, turn rates degrees per second. The top speed is the boat's
/// BoatCharacteristic.topSpeed / 5, found by the prefab's name.
/// </summary>
public class BoatEngine : MonoBehaviour
{
    public Transform watchPoint;

    [Header("Dimensions")]
    [SerializeField] float boatDimmensionMare = 20f;
    [SerializeField] float boatDimmensionMica = 4f;
    /// <summary>
    /// Local z of the rear focus of the camera ellipse, at most 0; the front focus is its mirror.
    /// </summary>
    [SerializeField] float backFocar = -5f;
    [SerializeField] CameraProperties cameraProperties;

    [Header("Engines")]
    [SerializeField] float idleRpm = 600f;
    [SerializeField] float maxRpm = 1800f;
    /// <summary>
    /// Rpm gained or lost per second on the way to throttle × maxRpm.
    /// </summary>
    [SerializeField] float rpmAcceleration = 360f;
    [SerializeField] float maxSideRpm = 1200f;
    [SerializeField] float sideRpmAcceleration = 600f;

    [Header("Handling")]
    [SerializeField] float timeToTopSpeed = 20f;
    [SerializeField] float asternSpeedFactor = 0.5f;
    /// <summary>
    /// Degrees per second at full rudder and top speed.
    /// </summary>
    [SerializeField] float turnRate = 6f;
    [SerializeField] float maxSideSpeed = 1f;
    /// <summary>
    /// Degrees per second with bow and stern thrusters pushing full in opposite directions.
    /// </summary>
    [SerializeField] float thrusterTurnRate = 5f;
    /// <summary>
    /// Seconds from the anchor drop to the splash.
    /// </summary>
    [SerializeField] float anchorSplashDelay = 2.5f;

    public Vector3 Velocity { get; private set; }

    private BoatVisual visual;
    private UpgradeVisual upgrade;
    private float maxSpeed = 4f;
    private float rpm;
    private float frontRpm;
    private float backRpm;
    private float forwardSpeed;
    private float sideSpeed;
    private bool lightsOn;
    private bool paused;
    private bool anchorDown;
    private bool engineFailure;
    private bool inContact;
    private Coroutine anchorDrop;

    // Results of the last CheckCollisions.
    private float distanceToLand = 10000f;
    private bool shallowWaters;
    private bool clearOfLand = true;

    /// <summary>
    /// Creates the fuel and damage managers and sets up the visual at once, so every getter works
    /// before the first Move. mainAcceleration (the saved main throttle) comes back through the
    /// input of the first Move.
    /// </summary>
    public void InitalizeBoat(BoatVisual boatVisual, UpgradeVisual upgradeVisual, float _rpm, float mainAcceleration, Vector3 velocity, float fuel, float life, QualityLevel qualityLevel, float landRayDistance)
    {
        visual = boatVisual;
        upgrade = upgradeVisual;

        string prefabName = gameObject.name.Replace("(Clone)", "").Trim();
        BoatCharacteristic characteristic = BoatCharacteristicList.boatCharacteristicList.FirstOrDefault(cond => cond.boatName.ToString() == prefabName);
        maxSpeed = (characteristic != null ? characteristic.topSpeed : 20f) / 5f;

        new DamageManager().Initialize(life, landRayDistance);
        new FuelManager().Initialize(idleRpm, fuel);
        visual.InitalizeBoat(upgradeVisual, idleRpm, maxRpm, qualityLevel);

        rpm = Mathf.Clamp(_rpm, -maxRpm, maxRpm);
        forwardSpeed = Vector3.Dot(velocity, Flat(transform.forward));
        sideSpeed = Vector3.Dot(velocity, Flat(transform.right));
        Velocity = Flat(transform.forward) * forwardSpeed + Flat(transform.right) * sideSpeed;
    }

    /// <summary>
    /// One fixed step. While paused (the anchor drop) the boat stands still and only the visual is
    /// updated.
    /// </summary>
    public void Move(InputProperties input, float speedLevel, bool isInteriorCamera, float distanceToClosestPort, float rainVolume, float hourOfDay)
    {
        lightsOn = input.lightsOn;
        float turn = Mathf.Clamp(input.turn, -1f, 1f);

        if (!paused)
        {
            float dt = Time.deltaTime;
            float lifeBefore = DamageManager.Instance.Life;
            InputLimitation limitation = DamageManager.Instance.CheckCollisions(transform, GetBoatSpeed());
            distanceToLand = limitation.distanceToLand;
            shallowWaters = limitation.shallowWaters;
            clearOfLand = limitation.frontPower >= 1 && limitation.backPower >= 1 && limitation.leftPower >= 1 && limitation.rightPower >= 1;

            // A new contact with land sparkles and shakes the camera once.
            bool contact = DamageManager.Instance.Life < lifeBefore;
            if (contact && !inContact)
            {
                visual.ShowSparkleParticle(true, transform.position);
                if (LevelManager.Instance != null)
                {
                    LevelManager.Instance.ShakeCamera();
                }
            }
            inContact = contact;

            CheckEngineFailure();
            float main = engineFailure ? 0 : Mathf.Clamp(input.accelerationEngineMainPercent, -1f, 1f);
            float front = engineFailure ? 0 : Mathf.Clamp(input.accelerationEngineFrontPercent, -1f, 1f);
            float back = engineFailure ? 0 : Mathf.Clamp(input.accelerationEngineBackPercent, -1f, 1f);

            rpm = Mathf.MoveTowards(rpm, main * maxRpm, rpmAcceleration * dt);
            frontRpm = Mathf.MoveTowards(frontRpm, front * maxSideRpm, sideRpmAcceleration * dt);
            backRpm = Mathf.MoveTowards(backRpm, back * maxSideRpm, sideRpmAcceleration * dt);

            // Land closer than the damage band cuts the speed towards it (power 0 within 15 units).
            float power = rpm / maxRpm;
            float target = power * maxSpeed * (power >= 0 ? 1f : asternSpeedFactor);
            forwardSpeed = Mathf.MoveTowards(forwardSpeed, target, maxSpeed / timeToTopSpeed * dt);
            forwardSpeed = Mathf.Clamp(forwardSpeed, -maxSpeed * limitation.backPower, maxSpeed * limitation.frontPower);

            // Both thrusters pushing the same way move the boat sideways (positive to starboard);
            // pushing opposite ways turn it. Sideways speed settles four times faster than ahead.
            float push = (frontRpm + backRpm) / (2f * maxSideRpm);
            sideSpeed = Mathf.MoveTowards(sideSpeed, push * maxSideSpeed, maxSideSpeed / timeToTopSpeed * 4f * dt);
            sideSpeed = Mathf.Clamp(sideSpeed, -maxSideSpeed * limitation.leftPower, maxSideSpeed * limitation.rightPower);

            float yaw = turn * turnRate * forwardSpeed / maxSpeed + (frontRpm - backRpm) / (2f * maxSideRpm) * thrusterTurnRate;
            transform.Rotate(0f, yaw * dt, 0f, Space.World);

            Velocity = Flat(transform.forward) * forwardSpeed + Flat(transform.right) * sideSpeed;
            transform.Translate(Velocity * dt, Space.World);

            FuelManager.Instance.ConsumeFuel(rpm, speedLevel);
        }

        visual.UpdateVisual(rpm, GetBoatLife(), anchorDown, turn, isInteriorCamera, lightsOn, clearOfLand, GetBoatSpeed(), distanceToClosestPort, rainVolume, hourOfDay);
    }

    /// <summary>
    /// Thrust stops with an empty tank or no life left; the message (with its SOS button) is shown
    /// once each time the engines fail.
    /// </summary>
    private void CheckEngineFailure()
    {
        bool noFuel = FuelManager.Instance.Fuel <= 0;
        bool noLife = DamageManager.Instance.Life <= 0;
        if ((noFuel || noLife) && !engineFailure)
        {
            TextIds text = noFuel ? TextIds.OutOfFuel : TextIds.EngineFailure;
            InGameInterface.TriggerShowTextEvent(TextLoaderManager.GetText(text.ToString(), true), 200, true, SoundNames.RadarWarning);
        }
        engineFailure = noFuel || noLife;
    }

    private static Vector3 Flat(Vector3 direction)
    {
        direction.y = 0;
        return direction.normalized;
    }

    #region Getters
    public CameraProperties GetCameraProperties()
    {
        if (cameraProperties == null)
        {
            cameraProperties = ScriptableObject.CreateInstance<CameraProperties>();
        }
        return cameraProperties;
    }

    public float GetBoatDimmensionMare()
    {
        return boatDimmensionMare;
    }

    public float GetBoatDimmensionMica()
    {
        return boatDimmensionMica;
    }

    public float GetBackFocar()
    {
        return backFocar;
    }

    public float GetFrontFocar()
    {
        return -backFocar;
    }

    public float GetBoatRPM()
    {
        return rpm;
    }

    public float GetBoatFrontEngineRPM()
    {
        return frontRpm;
    }

    public float GetBoatBackEngineRPM()
    {
        return backRpm;
    }

    public float GetBoatFuel()
    {
        return FuelManager.Instance.Fuel;
    }

    public float GetBoatLife()
    {
        return DamageManager.Instance.Life;
    }

    /// <summary>
    /// World units per second; the interface shows it × 5.
    /// </summary>
    public float GetBoatSpeed()
    {
        return Velocity.magnitude;
    }

    public bool GetAnchorStatus()
    {
        return anchorDown;
    }

    public bool GetLightStatus()
    {
        return lightsOn;
    }

    public float GetDistanceFromBoatToLand()
    {
        return distanceToLand;
    }

    /// <summary>
    /// True when the boat is clear of land: no side is within the damage band.
    /// </summary>
    public bool BoatIsClearOfLand()
    {
        return clearOfLand;
    }

    public bool BoatIsInShallowWaters()
    {
        return shallowWaters;
    }

    public Camera GetDropAnchorCamera()
    {
        return visual.anchorCamera;
    }
    #endregion

    #region Commands
    public void FreezeBoat()
    {
        rpm = frontRpm = backRpm = 0;
        forwardSpeed = sideSpeed = 0;
        Velocity = Vector3.zero;
    }

    public void PauseBoat()
    {
        paused = true;
    }

    public void ResumeBoat()
    {
        paused = false;
    }

    public void StopBoatEngie()
    {
        FreezeBoat();
    }

    public void BoatSOS()
    {
        FuelManager.Instance.RefuelSOSBoat();
        DamageManager.Instance.RepairSOSBoat();
        engineFailure = false;
    }

    public void DropAnchor()
    {
        anchorDown = true;
        visual.anchorCamera.enabled = true;
        visual.SetAnchorTrigger(AnchorPhase.Drop);
        if (anchorDrop != null)
        {
            StopCoroutine(anchorDrop);
        }
        anchorDrop = StartCoroutine(AnchorReachesWater());
    }

    private IEnumerator AnchorReachesWater()
    {
        yield return new WaitForSeconds(anchorSplashDelay);
        anchorDrop = null;
        AnchorAnimationTrigger.TriggerAnchorSplash();
    }

    public void LiftAnchor()
    {
        if (anchorDrop != null)
        {
            StopCoroutine(anchorDrop);
            anchorDrop = null;
        }
        anchorDown = false;
        visual.SetAnchorTrigger(AnchorPhase.Lift);
    }

    /// <summary>
    /// With no upgrade given, the last one applied is applied again.
    /// </summary>
    public void ApplyVisual(UpgradeVisual upgradeVisual = null)
    {
        if (upgradeVisual != null)
        {
            upgrade = upgradeVisual;
        }
        if (upgrade != null)
        {
            visual.UpdateVisualUpgrades(upgrade);
        }
    }
    #endregion
}
