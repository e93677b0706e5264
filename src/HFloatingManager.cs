/*
 * Pays the floating reward in one of two ways. Direct adds coins at once, while Duration stamps
 * the current time, so GetDurationMultiply returns 5 until DURATION_TIME units of DateTimeUtil
 * time have passed and returns 1 after that.
 */
using System;
using UnityEngine;

public class HFloatingManager : Singleton<HFloatingManager>
{
    public event Action onFloatingDurationUpdated;

    public enum Type
    {
        Direct,
        Duration
    }

    public const int DIRECT_MULTIPLY = 120;
    public const int DURATION_MULTIPLY = 5;
    public const int DURATION_TIME = 60;

    public float CalcDirectMultiplyCoins()
    {
        // Direct pays 120 times the saved earning rate; for example, a MoneyEarn of 3 gives 360.
        return PlayerPrefsManager.MoneyEarn * DIRECT_MULTIPLY;
    }

    public void ApplyReward(Type type)
    {
        if(type == Type.Direct)
        {
            SingletonMono<GameInfo>.Instance.Money += CalcDirectMultiplyCoins();    
        }
        else
        {
            PlayerPrefsManager.LastFloatingDurationTime = DateTimeUtil.FromDateTime(DateTime.Now);
            if(onFloatingDurationUpdated != null)
            {
                onFloatingDurationUpdated();
            }
        }
    }

    public int GetDurationTimeLeft()
    {
        // For example, a stamp of 1000 with now at 1030 gives 1000 + 60 - 1030 = 30 left, and the
        // value turns negative once the duration has expired.
        return PlayerPrefsManager.LastFloatingDurationTime + DURATION_TIME - DateTimeUtil.FromDateTime(DateTime.Now);
    }

    public int GetDurationMultiply()
    {
        if(GetDurationTimeLeft() > 0)
        {
            return DURATION_MULTIPLY;
        }
        return 1;
    }
}
