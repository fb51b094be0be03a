/*
 * Represents one owned boost: its table data, its current upgrade level and the value that
 * results. Value is recomputed from the base value and the level's enchant-table increase whenever
 * the level is set, either in a constructor or in OnEnchant. OnEnchant also saves all boosts and
 * reports quest and achievement progress. getSaveData builds the dictionary that the second
 * constructor reads back.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class Buff : Nullable
{
    private BuffData m_data;
    public BuffData Data
    {
        get
        {
            return m_data;
        }
    }

    private EnchantData m_currentEnchantData;

    public int EnchantLevel
    {
        get;
        protected set;
    }

    public float Value
    {
        get;
        protected set;
    }
    
    public bool isMax
    {
        get
        {
            return Data && Data.MaxEnchant <= EnchantLevel;
        }
    }

    public EnchantData CurrentEnchantData
    {
        get
        {
            // The table lookup is cached and refreshed only when the level no longer matches the
            // cached entry's id.
            if(!m_currentEnchantData || m_currentEnchantData.id != EnchantLevel)
            {
                m_currentEnchantData = EnchantTable.GetData(EnchantLevel);
            }
            return m_currentEnchantData;
        }
    }
    public EnchantData NextEnchantData
    {
        get
        {
            return EnchantTable.GetData(EnchantLevel + 1);
        }
    }

    public Buff(BuffData data, int enchantLevel = 0)
    {
        m_data = data;

        EnchantLevel = enchantLevel;

        calculateValue();
    }

    public Buff(Dictionary<string, object> dict)
    {
        if (dict.ContainsKey("ID"))
            m_data = BuffTable.GetData((int)(long)dict["ID"]);
        // EnchantLevel is required and must be stored as a boxed long; a missing ID leaves Data
        // null, so Value becomes 0.
        EnchantLevel = (int)(long)dict["EnchantLevel"];
        var v = 0f;
        float.TryParse(dict["Rate"].ToString(), out v);

        calculateValue();
    }

    void calculateValue()
    {
        if(Data)
        {
            // Battery boosts and all other boosts take their increase from different enchant-table
            // columns; a missing level row adds 0.
            if(Data.SkillType == SkillType.Battery)
            {
                Value = MRUtil.Operator(Data.Operator, Data.BaseValue,
                    CurrentEnchantData ? CurrentEnchantData.TotalBatteryBuffEnchantIncrease * Data.EnchantIncrementLevel : 0f);
            }
            else
            {
                Value = MRUtil.Operator(Data.Operator, Data.BaseValue,
                    CurrentEnchantData ? CurrentEnchantData.TotalOtherBuffEnchantIncrease * Data.EnchantIncrementLevel : 0f);
            }
            
        }
        else
        {
            Value = 0f;
        }

    }

    public Dictionary<string, object> getSaveData()
    {
        var ht = new Dictionary<string, object>();
        if (Data)
            ht.Add("ID", Data.id);
        ht.Add("EnchantLevel", EnchantLevel);
        ht.Add("Rate", Value.ToString());

        return ht;
    }

    public int GetEnchantPrice()
    {
        // Returns -1 when there is no data or the boost is maxed. A non-negative
        // IncrementEnchantPrice gives a linear price, so base 100, increment 50 and level 3 give
        // 250. Otherwise the next level's table row sets the price, and a missing row gives -1.
        return Data && EnchantLevel < Data.MaxEnchant
            ? Data.IncrementEnchantPrice > -1
                ? Mathf.FloorToInt(Data.BaseEnchantPrice + EnchantLevel * Data.IncrementEnchantPrice)
                : NextEnchantData
                    ? Data.enchantData == BuffData.EnchantData.PartsBuffEnchantDiaPrice
                        ? Mathf.FloorToInt(NextEnchantData.PartsBuffEnchantDiaPrice)
                        : Mathf.FloorToInt(Data.BaseEnchantPrice * NextEnchantData.OtherBuffEnchantPrice)
                    : -1
            : -1;
    }

    public bool OnEnchant()
    {
        if( Data && NextEnchantData && EnchantLevel < Data.MaxEnchant)
        {
            // The level rises and Value is recomputed before saving, so the stored Rate matches
            // the new level.
            EnchantLevel++;
            calculateValue();

            BuffManager.Instance.SaveBuffDatas();
            
            QuestManager.Instance.AddQuestValue(QuestType.UpgradeOther, 1, Data.id);
            AchievementManager.Instance.AddAchievementValue(AchievementType.UpgradeOther, 1, Data.id);
            
            if(Data.SkillType == SkillType.AutoFusion)
            {
                UIRoot.Broadcast("OnChangeAutoMergeBuff");
            }
            GameLayer.Instance.UpdateTrackGoldPerSec();
            return true;
        }
        return false;
    }
}
