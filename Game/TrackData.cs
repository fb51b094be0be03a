/*
 * Static definition of one track read from a JSON row. It holds images, team, upgrade currency,
 * gold and team-badge gain bases and limits, enchant multipliers and prices, unlock level, buff
 * type, element and starting slot count. Init and Update both pass the row to the base entity
 * first and then copy every field through setDatas, so a re-sent row overwrites all of them.
 */
using UnityEngine;

public class TrackData : RHEntity
{
    public string TrackResistanceIconName { get; protected set; }
    public string ImageFileName { get; protected set; }
    public int TeamID { get; protected set; }
    public WealthType UpgradeWealthType { get; protected set; }
    public int MaxGainGold { get; protected set; }
    public int MaxGainTeamBadge { get; protected set; }
    public int BaseGainGold { get; protected set; }
    public int BaseGainTeamBadge { get; protected set; }
    public float BaseGainTeamBadgeRate { get; protected set; }
    /// <summary>
    /// Multiplier that Track applies to the per-level increase from EnchantTable when enchanting
    /// gold; EnchantTeamBadgeLevel plays the same role for badges.
    /// </summary>
    public float EnchantGoldLevel { get; protected set; }
    public float EnchantTeamBadgeLevel { get; protected set; }
    /// <summary>
    /// An enchant costs the base plus the increment times the current level; the badge pair is read
    /// from keys starting with EnchantBadge, not EnchantTeamBadge.
    /// </summary>
    public int EnchantGoldBasePrice { get; protected set; }
    public int EnchantGoldIncrementPrice { get; protected set; }
    public int EnchantBadgeBasePrice { get; protected set; }
    public int EnchantBadgeIncrementPrice { get; protected set; }
    public int SlotPrice { get; protected set; }
    public int UnlockLevel { get; protected set; }
    public TrackBuffType TrackBuffType { get; protected set; }
    public Elemental Elemental { get; protected set; }
    public float ElementalResistance { get; protected set; }
    /// <summary>
    /// Number of free slots a new Track starts with.
    /// </summary>
    public int BaseSlotCount { get; protected set; }

    public TrackData(JSONObject data = null) : base(null)
    {
        Init(data);
    }

    public override void Init(JSONObject data)
    {
        base.Init(data);
        setDatas(data);
    }

    public override void Update(JSONObject data)
    {
        base.Update(data);
        setDatas(data);
    }

    void setDatas(JSONObject data)
    {
        // Each property is read from the key of the same name, and the enum fields are parsed from
        // their string form by Util.Parse.
        TrackResistanceIconName = data.GetString("TrackResistanceIconName");
        ImageFileName = data.GetString("ImageFileName");
        TeamID = data.GetInt("TeamID");
        UpgradeWealthType = Util.Parse<WealthType>(data.GetString("UpgradeWealthType"));
        MaxGainGold = data.GetInt("MaxGainGold");
        MaxGainTeamBadge = data.GetInt("MaxGainTeamBadge");
        BaseGainGold = data.GetInt("BaseGainGold");
        BaseGainTeamBadge = data.GetInt("BaseGainTeamBadge");
        BaseGainTeamBadgeRate = data.GetFloat("BaseGainTeamBadgeRate");
        EnchantGoldLevel = data.GetFloat("EnchantGoldLevel");
        EnchantTeamBadgeLevel = data.GetFloat("EnchantTeamBadgeLevel");
        EnchantGoldBasePrice = data.GetInt("EnchantGoldBasePrice");
        EnchantGoldIncrementPrice = data.GetInt("EnchantGoldIncrementPrice");
        EnchantBadgeBasePrice = data.GetInt("EnchantBadgeBasePrice");
        EnchantBadgeIncrementPrice = data.GetInt("EnchantBadgeIncrementPrice");
        SlotPrice = data.GetInt("SlotPrice");
        UnlockLevel = data.GetInt("UnlockLevel");
        TrackBuffType = Util.Parse<TrackBuffType>(data.GetString("TrackBuffType"));
        Elemental = Util.Parse<Elemental>(data.GetString("Elemental"));
        ElementalResistance = data.GetFloat("ElementalResistance");
        BaseSlotCount = data.GetInt("BaseSlotCount");
    }
}
