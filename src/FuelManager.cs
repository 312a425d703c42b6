/*
 * Keeps a boat's fuel between zero and a cap taken from GameStatusTracker.maxFuel, draining it
 * each frame by engine rpm and raising it by refuels or up to an SOS minimum. Initialize must run
 * first, since it sets idleRpm, which ConsumeFuel divides by, and the static Instance that
 * DestroyInstance later clears.
 */
using UnityEngine;

public class FuelManager
{
    #region Fields
    private float consumtionPerMinuteInIdle = 1f;

    private float maxFuel = GameStatusTracker.maxFuel;

    private float fuelForSOS = 100f;

    private float idleRpm;
    #endregion Fields

    public static FuelManager Instance;

    #region PublicRegion
    public float Fuel { get; set; }

    public float MaxFuel { get { return maxFuel; } }

    public void Initialize(float _idleRpm, float _fuel)
    {
        Instance = this;
        maxFuel = GameStatusTracker.maxFuel;
        // A fuel value of -1 means the tank starts full.
        if (_fuel == -1)
        {
            Fuel = maxFuel;
        }
        else
        {
            Fuel = _fuel;
        }
        idleRpm = _idleRpm;
    }

    public void RefuelBoat(float val)
    {
        Fuel += val;
        if (Fuel > maxFuel)
        {
            Fuel = maxFuel;
        }
    }

    internal void RefuelSOSBoat()
    {
        // This only ever raises fuel, so a tank already above fuelForSOS (100) keeps its level.
        if (Fuel < fuelForSOS)
        {
            Fuel = fuelForSOS;
        }
    }

    public void ConsumeFuel(float rpm, float speedBoost)
    {
        // At idle rpm this gives consumtionPerMinuteInIdle (1) per minute. For example, rpm 2000
        // with idleRpm 1000 gives 2 per minute, which at 60 frames per second is 2 / 60 / 60 ≈
        // 0.00056 per frame before speedBoost multiplies it.
        float fuelConsume = (Mathf.Abs(rpm) * consumtionPerMinuteInIdle) / idleRpm;
        Fuel -= (fuelConsume * Time.deltaTime / 60) * speedBoost;
        if (Fuel <= 0)
        {
            Fuel = 0;
        }
    }

    public void DestroyInstance()
    {
        Instance = null;
    }

    #endregion PublicRegion
}
