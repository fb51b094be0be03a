/*
 * Holds one player achievement: live progress, level and claim count on top of a static
 * AchievementData row. Progress comes in through AddValue, which marks the entry Complete when it
 * first reaches the goal. A claim raises the level and the goal. onReward pays a single level and
 * shows its own popup; onAllReward claims every level the current value covers and leaves payment
 * to the caller. getSaveData and the dictionary constructor form the save round trip.
 */
using LitJson;

using System;
using System.Collections.Generic;

using UnityEngine;

public class Achievement : Nullable
{
    #region interface

    public AchievementData Data = null;
    public int value { get; protected set; }
    public int level { get; protected set; }
    public int RewardCount { get; protected set; }
    public int TotalIncrease { get; protected set; }

    public Status status = Status.None;
    public enum Status
    {
        Complete,
        Progress,
        Reward,
        None
    }

    public bool isAllComplete { get { return true; } }
    #endregion

    #region override 

    public Achievement(AchievementData data)
    {
        Data = data;
    }
    /// <summary>
    /// Rebuilds from a dictionary written by getSaveData and parsed by MiniJSON. MiniJSON gives
    /// integers as long, hence the double cast. Saves without TotalIncrease or RewardCount leave
    /// them at 0. Data comes from AchievementTable.GetData, so the table must already be loaded,
    /// and an unknown ID leaves Data null.
    /// </summary>
    public Achievement(Dictionary<string, object> dict)
    { // 저장된 데이터
        int id = (int)(long)dict["ID"];
        value = (int)(long)dict["Value"];
        level = (int)(long)dict["Level"];

        if (dict.ContainsKey("TotalIncrease"))
        {
            TotalIncrease = (int)(long)dict["TotalIncrease"];
        }

        if (dict.ContainsKey("RewardCount"))
        {
            RewardCount = (int)(long)dict["RewardCount"];
        }

        status = Util.Parse<Status>((string)dict["Status"]);
        
        Data = AchievementTable.GetData(id);
    }

    public Dictionary<string, object> getSaveData()
    {
        var dict = new Dictionary<string, object>();
        dict.Add("ID", Data.id);
        dict.Add("Value", value);
        dict.Add("Level", level);
        dict.Add("RewardCount", RewardCount);
        dict.Add("TotalIncrease", TotalIncrease);
        dict.Add("Status", status.ToString());
        return dict;
    }
    #endregion

    #region functions
    public void AddValue(int v)
    {
        var pre = value;

        value += v;

        // Complete is set only when this add crosses the goal from below. Adding to a value
        // already at or past the goal leaves the status as it is. About 30% of crossings also
        // trigger the QuestComplete caster.
        if (pre < GetGoal() && value >= GetGoal())
        {
            status = Status.Complete;

            if (UnityEngine.Random.value < 0.3f)
            {
                UI_Singleton<CasterManager>.Instance.Show(CasterTiriggerType.QuestComplete);
            }
        }
    }

    public float GetPercent()
    {
        var percent = (value * 1.0f) / GetGoal();
        return percent;
    }

    public int GetGoal()
    {
        // Example: Goal 10, GoalIncrease 5. Fresh gives 10*1+0 = 10. After one claim (RewardCount
        // 1, TotalIncrease 5, level 1) it is 10*2+5 = 25. After two (TotalIncrease 5+2*5 = 15,
        // level 2) it is 10*3+15 = 45.
        int goal = Data.Goal *(level+1)+ TotalIncrease;
        return goal;
    }
    /// <summary>
    /// Claims exactly one level: it pays diamonds directly and advances the goal. It stays Complete
    /// if value still meets the new goal, so another click can claim again. It refreshes badges and
    /// shows its own popup; saving is left to the caller.
    /// </summary>
    public bool onReward()
    {
        if(status != Status.Complete)
        {
            return false;
        }

        Wealth.Instance.AddDiamond(Data.RewardValue);

        RewardCount ++;
        TotalIncrease += RewardCount * Data.GoalIncrease;
        level++;

        if(value >= GetGoal())
        {
            status = Status.Complete;
        }
        else
        {
            status = Status.Progress;
        }

        UI_Singleton<BadgeManager>.Instance.Refresh();

        var popupData = new RewardPopupData(LangPack.Get("RewardPopupAchievementDesc"), "quest_cash", string.Format("{0}", Data.RewardValue));
        PopupUI.ShowPopup(PopupType.RewardPopup, popupData);

        return true;
    }
    /// <summary>
    /// Claims repeatedly until value falls below the goal and returns the summed reward without
    /// paying it. Example: value 30, Goal 10, GoalIncrease 5, RewardValue 3. The goal goes 10→25
    /// (still met), then 25→45 (not met, Progress), and 6 is returned.
    /// </summary>
    int _onReward()
    {
        if (status != Status.Complete)
        {
            return 0;
        }

        int reward = Data.RewardValue;
        RewardCount ++;
        TotalIncrease += RewardCount * Data.GoalIncrease;
        level++;

        if (value >= GetGoal())
        {
            status = Status.Complete;
            return reward+ _onReward();
        }
        else
        {
            status = Status.Progress;
            return reward;
        }
    }

    /// <summary>
    /// Unlike onReward, this pays nothing and shows no popup; the caller adds the returned total.
    /// </summary>
    public int onAllReward()
    {
        int reward = _onReward();
        return reward;
    }
    #endregion

}
