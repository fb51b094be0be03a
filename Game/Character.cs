/*
 * Holds one owned character: its table row, its enchant level and the four stats derived from
 * them. Each stat is the row's base value plus the enchant row's total increase times the row's
 * rate. The stats are recomputed by calculates when a Character is constructed and after
 * OnEnchant. The Next properties and the prices preview the following level from EnchantTable
 * without changing any state. A Character is built either from a table row and a level or from a
 * saved dictionary, and getSaveData writes the same two keys back.
 */
using UnityEngine;
using System.Collections.Generic;

public class Character : Nullable
{
    #region Fields

    private CharacterData m_data;
    private EnchantData m_currentEnchantData;

    #endregion
    #region Properties

    public CharacterData Data { get { return m_data; } }

    /// <summary>
    /// Cached lookup: the row is fetched again only when nothing is cached or the cached id no
    /// longer equals EnchantLevel, so a level change is picked up on the next read.
    /// </summary>
    public EnchantData CurrentEnchantData
    {
        get
        {
            if (!m_currentEnchantData || m_currentEnchantData.id != EnchantLevel)
            {
                m_currentEnchantData = EnchantTable.GetData(EnchantLevel);
            }
            return m_currentEnchantData;
        }
    }
    
    public EnchantData NextEnchantData { get { return EnchantTable.GetData(EnchantLevel + 1); } }
    public int EnchantLevel { get; protected set; }
    public bool IsMax { get { return ConfigTable.MaxCharacterEnchant <= EnchantLevel; } }
    public float Speed { get; protected set; }
    public float Cornering { get; protected set; }
    public float Gear { get; protected set; }
    public float Gold { get; protected set; }
    /// <summary>
    /// Returns -1 when the level is at the configured maximum or when the row or the next enchant
    /// row is missing. Otherwise it applies the same formula as Speed, at EnchantLevel + 1.
    /// </summary>
    public float NextSpeed
    {
        get
        {
            return IsMax || !Data || !NextEnchantData
                ? -1f
                : Data.BaseSpeed + NextEnchantData.TotalCharacterIncreaseSpeed * Data.IncreaseSpeedRate;
        }
    }

    public float NextCornering
    {
        get
        {
            return IsMax || !Data || !NextEnchantData
                ? -1f
                : Data.BaseCornering + NextEnchantData.TotalCharacterIncreaseCornering * Data.IncreaseCorneringRate;
        }
    }

    public float NextGear
    {
        get
        {
            return IsMax || !Data || !NextEnchantData
                ? -1f
                : Data.BaseGear + NextEnchantData.TotalCharacterIncreaseGear * Data.IncreaseGearRate;
        }
    }

    public float NextGold
    {
        get
        {
            return IsMax || !Data || !NextEnchantData
                ? -1f
                : Data.BaseGold + NextEnchantData.TotalCharacterIncreaseGold * Data.IncreaseGoldRate;
        }
    }

    /// <summary>
    /// Both prices are -1 when EnchantTable has no row for the next level.
    /// </summary>
    public long EnchantGoldPrice { get { return !NextEnchantData ? -1 : NextEnchantData.CharacterEnchantGoldPrice; } }
    public long EnchantTeamBadgePrice { get { return !NextEnchantData ? -1 : NextEnchantData.CharacterEnchantTeamBadgePrice; } }

    #endregion

    #region Constructors

    public Character(CharacterData data, int enchantLevel = 0)
    {
        m_data = data;
        EnchantLevel = enchantLevel;
        calculates();
    }

    public Character(Dictionary<string, object> dict)
    {
        // MiniJSON yields integers as long, and a boxed long must be unboxed as long before it is
        // narrowed; a direct int cast would throw.
        int id = (int)(long)dict["ID"];
        m_data = CharacterTable.GetData(id);
        EnchantLevel = (int)(long)dict["EnchantLevel"];
        calculates();
    }

    #endregion

    #region Methods

    public Dictionary<string, object> getSaveData()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("ID", Data.id);
        dict.Add("EnchantLevel", EnchantLevel);
        return dict;
    }

    public void SetEnchantLevel(int level)
    {
        EnchantLevel = level;
        calculates();
    }

    private void calculates()
    {
        calculateSpeed();
        calculateCornering();
        calculateGear();
        calculateGold();
    }

    /// <summary>
    /// Example: BaseSpeed 10, TotalCharacterIncreaseSpeed 5 and IncreaseSpeedRate 0.2 give 10 + 5 ×
    /// 0.2 = 11. With no enchant row only the base 10 remains, and with no Data the stat is 0.
    /// </summary>
    private void calculateSpeed()
    {
        Speed = !Data
            ? 0f
            : Data.BaseSpeed + (!CurrentEnchantData
                ? 0f
                : CurrentEnchantData.TotalCharacterIncreaseSpeed * Data.IncreaseSpeedRate);
    }

    private void calculateCornering()
    {
        Cornering = !Data
            ? 0f
            : Data.BaseCornering + (!CurrentEnchantData
                ? 0f
                : CurrentEnchantData.TotalCharacterIncreaseCornering * Data.IncreaseCorneringRate);
    }

    private void calculateGear()
    {
        Gear = !Data
            ? 0f
            : Data.BaseGear + (!CurrentEnchantData
                ? 0f
                : CurrentEnchantData.TotalCharacterIncreaseGear * Data.IncreaseGearRate);
    }

    private void calculateGold()
    {
        Gold = !Data
            ? 0f
            : Data.BaseGold + (!CurrentEnchantData
                ? 0f
                : CurrentEnchantData.TotalCharacterIncreaseGold * Data.IncreaseGoldRate);
    }

    public void OnEnchant()
    {
        // Advances only while a next enchant row exists. The level rises before calculates runs,
        // so the stats read the new row. The quest and achievement counters then each get 1 for
        // this character id.
        if (NextEnchantData)
        {
            ++EnchantLevel;
            calculates();

            DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.UpgradeCharacter, 1, Data.id);
            DH_Singleton<AchievementManager>.Instance.AddAchievementValue(AchievementType.UpgradeCharacter, 1, Data.id);
        }
    }

    #endregion
}
