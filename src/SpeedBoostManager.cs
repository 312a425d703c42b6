using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
///  SpeedBoost manager that handles the speedboost distance between the boat and a new Destination
/// </summary>
public class SpeedBoostManager : Singleton<SpeedBoostManager>
{
    #region Fields

    public const float minPortDistanceArrival = 200f;

    public const float maxSpeedboostDistance = 300f;

    private const float minSpeedFactor = 1f;
    private const float autoMaxSpeedFactor = 10f;
    private const float manualMaxSpeedfactor = 35f;

    private const float minPortDistanceDeparture = 70f;

    private const float minLandDistance = 80f;

    private GameStatusTracker gameStatus;

    /// <summary>
    /// GameManager is resolved lazily on first use, because it may not exist yet when this
    /// singleton is created.
    /// </summary>
    private GameStatusTracker GameStatus
    {
        get
        {
            if (gameStatus == null)
            {
                gameStatus = GameManager.Instance.GameStatus;
            }
            return gameStatus;
        }
    }

    public bool CanUseSpeedBoost
    {
        get { return canUseSpeedBoost; }
        // Turning off permission also switches an active manual boost off.
        set
        {
            canUseSpeedBoost = value;
            if (!canUseSpeedBoost)
            {
                DeactivateSpeedBoost();
            }
        }
    }

    private bool canUseSpeedBoost;

    private GameTimeManager gameTimeManager;

    private float xSpeedBoost;

    private float distanceDifference;

    private float speedDifference;

    private float maxSpeedFactor;

    private float minDistance;

    private float maxDistance;

    private float speedLevel;

    public float GetSpeedLevel { get { return speedLevel; } }

    private bool cameraSlowDown;

    public bool CameraSlowDown
    {
        set { cameraSlowDown = value; }
    }

    private bool speedBoostActive;

    private float oldSpeedLevel;
    private float currentSpeedLevel;

    public bool PortIsClose { get; private set; }

    public bool HasSpeedBoost { get; private set; }

    #endregion Fields

    #region SpeedBoost

    [System.Serializable]
    public class SpeedBoostType
    {
        public SpeedBoostCategory category;
        public float xSpeed;

        public SpeedBoostType(SpeedBoostCategory _category, float _xSpeed)
        {
            category = _category;
            xSpeed = _xSpeed;
        }
    }

    /// <summary>
    /// Multiplier per purchase category. Lookups use First, so a category missing from this list
    /// throws.
    /// </summary>
    private List<SpeedBoostType> speedBoostType = new List<SpeedBoostType>()
    {
        new SpeedBoostType(SpeedBoostCategory.Coins, 8f),
        new SpeedBoostType(SpeedBoostCategory.VideoReward, 15f),
        new SpeedBoostType(SpeedBoostCategory.Credits, 35f)
    };

    /// <summary>
    /// It Initialize SpeedBoost
    /// </summary>
    /// <param name="_hasSpeedBoost">
    /// It checks if the player has speedboost
    /// </param>
    /// <param name="_category">
    /// It checks what type we should apply to the speedboost
    /// </param>
    public void Initialize(bool _hasSpeedBoost, SpeedBoostCategory _category)
    {
        gameTimeManager = LevelManager.Instance.gameTimeManager;
        HasSpeedBoost = _hasSpeedBoost;
        maxDistance = maxSpeedboostDistance;
        // Prevents the loading of the player when he dosent's have speedboost before something happens
        if (HasSpeedBoost)
        {
            // xSpeedBoost is only looked up when the player owns a boost. Otherwise it keeps its
            // previous value.
            xSpeedBoost = speedBoostType.First(cond => cond.category == _category).xSpeed;
        }
    }

    /// <summary>
    /// It updates the speedboost, provided the player can use it always.
    /// </summary>
    /// <param name="portDistance">
    /// It checks the distance between the finalPort and the current boat position
    /// </param>
    /// <param name="landDistance">
    /// It checks the distance between the land and the current boat position
    /// </param>
    public void UpdateSpeedBoost(float portDistance, float landDistance, bool isArriving)
    {
        currentSpeedLevel = SetSpeedLevel(portDistance, landDistance, isArriving);

        // Rising speed eases toward the target over frames, while falling speed snaps at once, so
        // the boat slows instantly near land or ports.
        if (oldSpeedLevel < currentSpeedLevel)
        {
            speedLevel = Mathf.Lerp(speedLevel, currentSpeedLevel, Time.deltaTime);
        }
        else
        {
            speedLevel = currentSpeedLevel;
        }

        // The level never drops below 1, which is normal speed.
        if (speedLevel < minSpeedFactor)
        {
            speedLevel = minSpeedFactor;
        }

        // oldSpeedLevel stores the eased value, not the target, so the comparison keeps lerping
        // until the target is reached.
        oldSpeedLevel = speedLevel;
    }

    /// <summary>
    /// It returns the multiplier of the speedboost provided by the category
    /// </summary>
    /// <param name="_category">
    /// It checks what to give for speedboost multiplier
    /// </param>
    public float GetXSpeedBoost(SpeedBoostCategory _category)
    {
        // This also overwrites the cached xSpeedBoost with the queried category.
        return xSpeedBoost = speedBoostType.First(cond => cond.category == _category).xSpeed;
    }

    /// <summary>
    /// It activates or deactivates the speedboost
    /// </summary>
    public void ModifySpeedBoost()
    {
        // Toggling is ignored while the boost is not allowed.
        if (!CanUseSpeedBoost)
            return;
        speedBoostActive = !speedBoostActive;
    }

    /// <summary>
    /// It returns if the speedBoost is active or not
    /// </summary>
    public bool IsActive()
    {
        return speedBoostActive;
    }

    /// <summary>
    /// Buys the speed boost
    /// </summary>
    public void BuySpeedBoost(SpeedBoostCategory category)
    {
        HasSpeedBoost = true;
        GameStatus.BoatSpeedBoost = HasSpeedBoost;
        GameStatus.SpeedBoostCategory = category;
        xSpeedBoost = speedBoostType.First(cond => cond.category == category).xSpeed;
    }

    /// <summary>
    /// Removes the speed boost from the buyed boat
    /// </summary>
    public void RemoveSpeedBoost()
    {
        HasSpeedBoost = false;
        GameStatus.BoatSpeedBoost = HasSpeedBoost;
    }
    #endregion SpeedBoost

    /// <summary>
    /// Deactivates the speedboost
    /// </summary>
    private void DeactivateSpeedBoost()
    {
        if (speedBoostActive)
        {
            speedBoostActive = false;
        }
    }

    /// <summary>
    /// It sets the speed level multiplier in relation of the distance between the boat and the port
    /// </summary>
    /// <param name="distance"> the distance between the boat and the port
    /// </param>
    private float SetSpeedLevel(float portDistance, float landDistance, bool isArriving)
    {
        // While the camera slow-down is on, the normal speed factor is returned, and PortIsClose
        // is not updated.
        if (cameraSlowDown == true)
            return minSpeedFactor;

        PortIsClose = false;
        float distance = 0;
        if (isArriving)
        {
            // Inside 200 of the destination port the boat runs at normal speed and the port counts
            // as close.
            if (portDistance < minPortDistanceArrival)
            {
                PortIsClose = true;
                return minSpeedFactor;
            }
            // Between 200 and 300 the ramp runs from the port distance. Farther out, whichever of
            // port or land is nearer drives it, with the land minimum of 80.
            if (portDistance < maxSpeedboostDistance)
            {
                minDistance = minPortDistanceArrival;
                distance = portDistance;
            }
            else
            {
                distance = Mathf.Min(portDistance, landDistance);
                minDistance = minLandDistance;
            }
        }
        else if (portDistance > minPortDistanceDeparture)
        {
            // When leaving, the boost only ramps up once the boat is more than 70 from the port
            // and more than 80 from land.
            if (landDistance > minLandDistance)
            {
                distance = landDistance;
                minDistance = minLandDistance;
            }
            else
            {
                return minSpeedFactor;
            }
        }
        else
        {
            PortIsClose = true;
            return minSpeedFactor;
        }

        // CHECK IF THE SPEEDBOOST CAN BE USED OR NOT
        if (distance < minDistance)
        {
            return minSpeedFactor;
        }

        // CHECK OR GIVE THE SPEEDBOOST IF IS ACTIVE OR NOT
        if (speedBoostActive)
        {
            maxSpeedFactor = manualMaxSpeedfactor;
        }
        else
        {
            maxSpeedFactor = autoMaxSpeedFactor;
        }
        // GIVES SPEED TO THE BOAT IF IS OVER 

        if (distance > maxDistance)
        {
            return maxSpeedFactor;
        }

        speedDifference = maxSpeedFactor - minSpeedFactor;
        distanceDifference = maxDistance - minDistance;

        // Linear ramp between minDistance and 300. For example, arriving at 250 with manual boost
        // gives 1 + (250-200)*(34/100) = 18.
        return minSpeedFactor + (distance - minDistance) * (speedDifference / distanceDifference);
    }
}
