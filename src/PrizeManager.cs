/*
 * Computes a mission reward from distance, scaled by where the selected boat's capacity falls in
 * its category's range, and rounded down to whole hundreds.
 */
using UnityEngine;

public class PrizeManager
{
    public static int GetPrize(float distance, bool fake = false)
    {
        float minFactor = 1;
        float maxFactor = 2;

        int minCapacity = BoatCharacteristicList.GetMinCapacity(GameManager.Instance.GameStatus.GetBoatCategory());
        int maxCapacity = BoatCharacteristicList.GetMaxCapacity(GameManager.Instance.GameStatus.GetBoatCategory());
        int boatCapacity = BoatCharacteristicList.GetBoatCapacity(GameManager.Instance.GameStatus.SelectedBoat);

        // Linear from 1 to 2: range 10–30 with capacity 20 gives 1.5, so distance 2.345 gives
        // 2814, floored to 2800.
        float prizeCoef = minFactor + (maxFactor - minFactor) / (maxCapacity - minCapacity) * (boatCapacity - minCapacity);

        if (fake)
        {
            prizeCoef *= 1.5f;
        }

        return ((int)(distance * 800f * prizeCoef) / 100) * 100;
    }
}
