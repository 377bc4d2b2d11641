/*
 * Plain data holders for achievement progress, daily login reward state and lottery state, whose
 * fields are set and read by other code.
 */
using UnityEngine;



public class SAchieve
{
    public int ID;
    public int FinishCount;
    public bool HasReceivedBonus;
}

public class SDailyReward
{
    public int LoginDays;
    public bool HasReceivedReward;
}

public class SLottery
{
    public int Remain_Free_Times;
    public System.Collections.Generic.List<TodayItem> Today_Items;
    public int SpecialItemIndex;

    public struct TodayItem
    {
        public int Type;
        public int Num;
    }
}
