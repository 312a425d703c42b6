/*
 * Tracks boat life and measures the land around the boat each frame. Initialize publishes the
 * object through the static Instance field and sets life, with -1 meaning full life;
 * DestroyInstance clears the field. CheckCollisions casts four rays against the Map layer, turns
 * each hit distance into a 0..1 power factor for that direction, flags shallow water and applies
 * damage while land is inside the cut band. Damage is skipped once life is 0 or below, or while
 * GameStatusTracker reports no save. The returned InputLimitation is a single object that every
 * call reuses.
 */
using UnityEngine;

public class DamageManager
{
    public static DamageManager Instance;

    private GameStatusTracker gameStatus;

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

    /// <summary>
    /// Ray length; replaced by the value passed to Initialize.
    /// </summary>
    private float distance = 50;
    private float damageForLandPerFrame = 0.1f;
    private float distanceForShallowWater = 50;

    InputLimitation inputLimitation = new InputLimitation();
    /// <summary>
    /// Power band edges: a hit at 25 or farther gives power 1, at 15 or nearer gives 0, and the
    /// power is linear in between.
    /// </summary>
    float highLimitToCutInput = 25;
    float lowLimitToCutInput = 15;

    string layerForRaycast = "Map";
    float maxLife = GameStatusTracker.maxLife;

    public void Initialize(float _life, float _distance)
    {
        Instance = this;
        maxLife = GameStatusTracker.maxLife;

        // -1 means full life; any other value, including one above maxLife, is used as given.
        if (_life == -1)
        {
            Life = maxLife;
        }
        else
        {
            Life = _life;
        }
        distance = _distance;
    }

    /// <summary>
    /// Adds val and caps the result at maxLife; a negative val is not bounded from below.
    /// </summary>
    public void RepairBoat(float val)
    {
        Life += val;
        if (Life > maxLife)
        {
            Life = maxLife;
        }
    }
    float lifeForSOS = 15;
    /// <summary>
    /// Raises life to at least lifeForSOS (15) and leaves any higher life unchanged.
    /// </summary>
    public void RepairSOSBoat()
    {
        if (Life < lifeForSOS)
        {
            Life = lifeForSOS;
        }
    }

    public float MaxLife
    {
        get
        {
            return maxLife;
        }
    }

    public float Life { get; set; }

    /// <summary>
    /// One hit can push life below 0 (life 0.5 minus 2 gives -1.5); after that, further damage is
    /// ignored.
    /// </summary>
    public void ApplyDamage(float damage)
    {
        if (Life <= 0 || !GameStatus.HasSave())
        {
            return;
        }

        Life -= damage;
    }

    public InputLimitation CheckCollisions(Transform boatTransform, float boatVelocity)
    {

        RaycastHit hit;
        // Rays start 1.5 above the boat's pivot.
        Vector3 pos = boatTransform.position + new Vector3(0, 1.5f, 0);

        // coef = 1 / (25 - 15) = 0.1, the slope of the power ramp.
        float coef = 1 / (highLimitToCutInput - lowLimitToCutInput);

        // Reset on each call because the result object is reused. distanceToLand ends up holding
        // the hit distance of the last direction whose ray hit, or 10000 when no ray hits.
        inputLimitation.shallowWaters = false;
        inputLimitation.distanceToLand = 10000;

        //for 4 directions back front left right
        for (int i = 0; i < 4; i++)
        {
            // Rotating forward about the up axis by i * 90 degrees gives forward, right, back and
            // left for i = 0..3, matching the cases below.
            Vector3 direction = Quaternion.AngleAxis(i * 90, Vector3.up) * boatTransform.forward;

            switch (i)
            {
                case 0:
                    // A hit at 20 gives (20 - 15) * 0.1 = 0.5 front power and damage of 0.1 *
                    // boatVelocity. A hit at 30 clamps to 1 and one at 10 clamps to 0, and neither
                    // applies damage, so damage comes only from hits from 15 to 25 inclusive. Any
                    // hit within 50 also marks shallow water.
                    if (Physics.Raycast(pos, direction, out hit, distance, 1 << LayerMask.NameToLayer(layerForRaycast)))
                    {
                        if (distanceForShallowWater >= hit.distance)
                        {
                            inputLimitation.shallowWaters = true;
                        }
                        Debug.DrawLine(pos, hit.point);
                        inputLimitation.distanceToLand = hit.distance;
                        inputLimitation.frontPower = (hit.distance - lowLimitToCutInput) * coef;
                        if (inputLimitation.frontPower > 1)
                        {
                            inputLimitation.frontPower = 1;
                        }
                        else if (inputLimitation.frontPower < 0)
                        {
                            inputLimitation.frontPower = 0;
                        }
                        else
                        {
                            ApplyDamage(damageForLandPerFrame * boatVelocity);
                        }
                    }
                    else
                    {
                        // No hit within ray length means full power in that direction.
                        inputLimitation.frontPower = 1;
                    }
                    break;
                case 1:

                    // Same rules as case 0, for the right-hand ray and rightPower.
                    if (Physics.Raycast(pos, direction, out hit, distance, 1 << LayerMask.NameToLayer(layerForRaycast)))
                    {
                        if (distanceForShallowWater >= hit.distance)
                        {
                            inputLimitation.shallowWaters = true;
                        }
                        inputLimitation.distanceToLand = hit.distance;
                        Debug.DrawLine(pos, hit.point);
                        inputLimitation.rightPower = (hit.distance - lowLimitToCutInput) * coef;
                        if (inputLimitation.rightPower > 1)
                        {
                            inputLimitation.rightPower = 1;
                        }
                        else if (inputLimitation.rightPower < 0)
                        {
                            inputLimitation.rightPower = 0;
                        }
                        else
                        {
                            ApplyDamage(damageForLandPerFrame * boatVelocity);
                        }

                    }
                    else
                    {
                        inputLimitation.rightPower = 1;
                    }
                    break;
                case 2:
                    // Same rules as case 0, for the rear ray and backPower.
                    if (Physics.Raycast(pos, direction, out hit, distance, 1 << LayerMask.NameToLayer(layerForRaycast)))
                    {
                        if (distanceForShallowWater >= hit.distance)
                        {
                            inputLimitation.shallowWaters = true;
                        }
                        inputLimitation.distanceToLand = hit.distance;
                        Debug.DrawLine(pos, hit.point);
                        inputLimitation.backPower = (hit.distance - lowLimitToCutInput) * coef;
                        if (inputLimitation.backPower > 1)
                        {
                            inputLimitation.backPower = 1;
                        }
                        else if (inputLimitation.backPower < 0)
                        {
                            inputLimitation.backPower = 0;
                        }
                        else
                        {
                            ApplyDamage(damageForLandPerFrame * boatVelocity);
                        }

                    }
                    else
                    {
                        inputLimitation.backPower = 1;
                    }
                    break;

                case 3:
                    // Same rules as case 0, for the left-hand ray and leftPower.
                    if (Physics.Raycast(pos, direction, out hit, distance, 1 << LayerMask.NameToLayer(layerForRaycast)))
                    {
                        if (distanceForShallowWater >= hit.distance)
                        {
                            inputLimitation.shallowWaters = true;
                        }
                        inputLimitation.distanceToLand = hit.distance;
                        Debug.DrawLine(pos, hit.point);
                        inputLimitation.leftPower = (hit.distance - lowLimitToCutInput) * coef;
                        if (inputLimitation.leftPower > 1)
                        {
                            inputLimitation.leftPower = 1;
                        }
                        else if (inputLimitation.leftPower < 0)
                        {
                            inputLimitation.leftPower = 0;
                        }
                        else
                        {
                            ApplyDamage(damageForLandPerFrame * boatVelocity);
                        }

                    }
                    else
                    {
                        inputLimitation.leftPower = 1;
                    }
                    break;
            }
        }
        return inputLimitation;
    }

    public void DestroyInstance()
    {
        Instance = null;
    }
}

/// <summary>
/// Result of CheckCollisions: per-direction power factors from 0 to 1, the shallow-water flag and
/// the land distance.
/// </summary>
public class InputLimitation
{
    public bool shallowWaters = false;
    public float frontPower = 1;
    public float backPower = 1;
    public float leftPower = 1;
    public float rightPower = 1;
    public float distanceToLand = 1;
}
