/*
 * Holds the player's progress on one track: free and paid slot counts, plus the gold and
 * team-badge enchant levels and the per-track values they produce. A Track is built either fresh
 * from its static TrackData or from a saved dictionary, and getSaveData writes the same keys back.
 * Enchanting looks up the next level in EnchantTable, raises the level and value, saves through
 * TrackManager and reports to the quest and achievement managers. Price and preview methods use
 * the same formulas without changing state.
 */
using UnityEngine;
using System.Collections.Generic;

public class Track  : Nullable
{
    public int TotalTrackSlotCount
    {
        get { return FreeTrackSlotCount + PayTrackSlotCount; }
    }
    public int FreeTrackSlotCount { get; protected set; }
    public int PayTrackSlotCount { get; protected set; }

    public int GoldLevel { get; protected set; }
    public int GoldValue { get; protected set; }

    public int TeamBadgeLevel { get; protected set; }
    public int TeamBadgeValue { get; protected set; }

    public bool IsMaxEnchantGold
    {
        get { return ConfigTable.MaxTrackGoldEnchant <= GoldLevel; }
    }

    public bool IsMaxEnchantTeamBadge
    {
        get { return ConfigTable.MaxTrackTeamBadgeEnchant <= TeamBadgeLevel; }
    }

    private TrackData m_data;
    public TrackData Data
    {
        get { return m_data; }
    }

    public Track(TrackData data)
    {
        m_data = data;

        // Levels start at zero, paid slots at zero and the gain values at the track's base values.
        if (data)
        {
            FreeTrackSlotCount = data.BaseSlotCount;
        }
        PayTrackSlotCount = 0;

        GoldValue = data.BaseGainGold;
        TeamBadgeValue = data.BaseGainTeamBadge;
    }

    public Track(Dictionary<string, object> dict)
    {
        // Each value is unboxed as long before narrowing, so the dictionary must hold boxed longs.
        // A boxed int, which is what getSaveData writes, throws InvalidCastException here unless
        // it is converted first, and a missing key throws KeyNotFoundException.
        int id = (int)((long)dict["ID"]);
        m_data = TrackTable.GetData(id);

        FreeTrackSlotCount = (int)((long)dict["FreeTrackSlotCount"]);
        PayTrackSlotCount = (int)((long)dict["PayTrackSlotCount"]);

        GoldLevel = (int)((long)dict["GoldLevel"]);
        GoldValue = (int)((long)dict["GoldValue"]);

        TeamBadgeLevel = (int)((long)dict["TeamBadgeLevel"]);
        TeamBadgeValue = (int)((long)dict["TeamBadgeValue"]);
    }

    public Dictionary<string, object> getSaveData()
    {
        var dict = new Dictionary<string, object>();

        // ID is left out when Data is null, and the dictionary constructor then cannot read it
        // back.
        if (Data)
        {
            dict.Add("ID", Data.id);
        }
        dict.Add("FreeTrackSlotCount", FreeTrackSlotCount);
        dict.Add("PayTrackSlotCount", PayTrackSlotCount);

        dict.Add("GoldLevel", GoldLevel);
        dict.Add("GoldValue", GoldValue);

        dict.Add("TeamBadgeLevel", TeamBadgeLevel);
        dict.Add("TeamBadgeValue", TeamBadgeValue);

        return dict;
    }

    public bool ValidBuyTrackSlot(bool isFree)
    {
        // Uses the same caps as AddTrackSlot but changes nothing, so callers can test before
        // adding.
        return isFree ? (FreeTrackSlotCount < Config.MAX_TRACK_FREE_SLOT) : (PayTrackSlotCount < Config.MAX_TRACK_PAY_SLOT);
    }

    public bool AddTrackSlot(bool isFree)
    {
        if (isFree)
        {
            if (FreeTrackSlotCount >= Config.MAX_TRACK_FREE_SLOT)
            {
                return false;
            }

            FreeTrackSlotCount++;
        }
        else
        {
            
            if(PayTrackSlotCount >= Config.MAX_TRACK_PAY_SLOT)
            {
                return false;
            }

            // Only paid slots are reported to quests and achievements; free slots are not.
            PayTrackSlotCount++;
            DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.TrackUpgradeSlot, 1, Data.id);
            DH_Singleton<AchievementManager>.Instance.AddAchievementValue(AchievementType.TrackUpgradeSlot, 1, Data.id);
        }

        return true;
    }

    public int GetEnchantGoldPrice()
    {
        if (Data)
        {
            // Price grows linearly with the current level, e.g. base 100, increment 50 and
            // GoldLevel 3 cost 250; -1 means there is no data.
            return Data.EnchantGoldBasePrice + Data.EnchantGoldIncrementPrice * GoldLevel;
        }

        return -1;
    }

    public float GetNextEnchantGoldValue()
    {
        if (!IsMaxEnchantGold)
        {
            var enchantData = EnchantTable.GetData(GoldLevel + 1);
            if (enchantData)
            {
                // Previews what EnchantGold would add: the next level's TrackIncreaseGold times
                // the track's EnchantGoldLevel, floored. For example, GoldValue 10, increase 1.5
                // and multiplier 3 give 10 + 4 = 14. Returns -1 at the cap or when the next level
                // has no table entry.
                return GoldValue + Mathf.FloorToInt(enchantData.TrackIncreaseGold * Data.EnchantGoldLevel);
            }            
        }
        return -1;
    }

    public float GetNextEnchantTeamBadgeValue()
    {
        if (!IsMaxEnchantTeamBadge)
        {
            var enchantData = EnchantTable.GetData(TeamBadgeLevel+1);
            if (enchantData)
            {
                return TeamBadgeValue + Mathf.FloorToInt(enchantData.TrackIncreaseTeamBadge * Data.EnchantTeamBadgeLevel);
            }
        }
        return -1;
    }

    /// <summary>
    /// Does not test IsMaxEnchantGold or take payment; it succeeds whenever EnchantTable has an
    /// entry for the next level, and it saves all track data immediately.
    /// </summary>
    public bool EnchantGold()
    {
        var enchantData = EnchantTable.GetData(GoldLevel + 1);
        if(enchantData)
        {
            GoldLevel++;
            GoldValue += Mathf.FloorToInt(enchantData.TrackIncreaseGold * Data.EnchantGoldLevel);
            DH_Singleton<TrackManager>.Instance.SaveTrackData();
            DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.TrackUpgradeGold, 1, Data.id);
            DH_Singleton<AchievementManager>.Instance.AddAchievementValue(AchievementType.TrackUpgradeGold, 1, Data.id);
            return true;
        }

        return false;
    }

    public int GetEnchantTeamBadgePrice()
    {
        if (Data)
        {
            // Same linear formula as the gold price, using the badge price fields and
            // TeamBadgeLevel.
            return Data.EnchantBadgeBasePrice + Data.EnchantBadgeIncrementPrice * TeamBadgeLevel;
        }

        return -1;
    }

    /// <summary>
    /// Team-badge counterpart of EnchantGold, with the same rules.
    /// </summary>
    public bool EnchantTeamBadge()
    {
        var enchantData = EnchantTable.GetData(TeamBadgeLevel + 1);
        if (enchantData)
        {
            TeamBadgeLevel++;
            TeamBadgeValue += Mathf.FloorToInt(enchantData.TrackIncreaseTeamBadge * Data.EnchantTeamBadgeLevel);
            DH_Singleton<TrackManager>.Instance.SaveTrackData();
            DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.TrackUpgradeTeamBadge, 1, Data.id);
            DH_Singleton<AchievementManager>.Instance.AddAchievementValue(AchievementType.TrackUpgradeTeamBadge, 1, Data.id);
            return true;
        }
        return false;
    }
}
