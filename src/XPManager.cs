/*
 * Singleton holding mission and bonus XP. Setting MissionXP adds a constant 1000, bonus XP rises
 * with horn bonuses and falls with penalties, and docking in Captain mode is worth 500.
 */
using UnityEngine;

public class XPManager : Singleton<XPManager>
{
    private int missionXP;
    public int MissionXP
    {
        get
        {
            return missionXP;
        }
        set
        {
            // Setting 250 stores 1250; Initialize writes the field directly, without this
            // addition.
            missionXP = constantXP + value;
        }
    }

    private int bonusXP;
    public int BonusXP
    {
        get
        {
            // Penalties can push the stored value below zero; reads then report 0, but the deficit
            // still absorbs later bonuses, so -100 plus a horn bonus gives 0.
            if (bonusXP > 0)
            {
                return bonusXP;
            }
            return 0;
        }
        set
        {
            bonusXP = value;
        }
    }
    private int constantXP = 1000;

    public static int parkingWithoutHelpXP = 500;

    private int parkingOnNightXP = 200;
    public int BonusXPNightParking
    {
        get
        {
            return parkingOnNightXP;
        }
    }

    private int xpPenalty = 100;

    private int bonusForHorn = 100;

    public int AddBonusXPForHorn()
    {
        bonusXP += bonusForHorn;
        return bonusForHorn;
    }

    public void Initialize(int _missionXP, int _bonusXP)
    {
        missionXP = _missionXP;
        bonusXP = _bonusXP;
    }

    public int XPPenalty()
    {
        bonusXP -= xpPenalty;
        return xpPenalty;
    }

    public int GetDockingBonus(DockingMode type)
    {
        if(type == DockingMode.Captain)
        {
            return parkingWithoutHelpXP;
        }
        return 0;
    }
}
