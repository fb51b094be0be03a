/// <summary>
/// Declares the game's shared enumerations for quests and achievements, popups, prices and rewards,
/// shops, scenes, cars and other game states. Only Team.Real has an explicit value; every other
/// member's integer value is its position in its enum, starting at zero. Adding a member anywhere
/// except the end shifts the value of every later member. Several enums end with a None member,
/// which takes the highest value in its enum.
/// </summary>
public enum AchievementType
{
    CarPurchase,
    CarSell,
    CarFusion,
    CarGain,
    CarRareGain,
    TrackFinish,
    TrackStart,
    TrackUpgradeGold,
    TrackUpgradeTeamBadge,
    TrackUpgradeSlot,
    UpgradeCharacter,
    UpgradeTeam,
    UpgradeOther,
    SpeedUpPurchase,
    GarageSlotPurchase,
    DroneTouch,
    OpenCarBox,
    /// <summary>
    /// None comes last, so its value is 17 and not 0; a default-initialised AchievementType is
    /// CarPurchase.
    /// </summary>
    None,
}

public enum AlertType
{
    Normal,
    Warning
}

public enum AnalyticsDateType
{
    One,
    Daily,
    DailyCount,
}

public enum BoxType
{
    Normal,
    Rare,
    SuperRare,
    None,
}

public enum CarStatsType
{
    Fixed,
    Random
}

/// <summary>
/// Play must stay first: DragObject merges or swaps only onto a car whose Status is not
/// default(CarStatus), that is, not racing.
/// </summary>
public enum CarStatus
{
    Play,
    Wait,
    Limit,
}

/// <summary>
/// The integer values here follow declaration order, so TimeAttackLastLap is 5.
/// </summary>
public enum CasterTiriggerType
{
    QuestComplete,
    CarageFull,
    TrackFinish100,
    EmptyAction,
    TimeAttackStart,
    TimeAttackLastLap,
}

public enum CellType
{
    First,
    Second,
    None
}

public enum CommonMissionStatus
{
    Progress,
    Complete,
    Fail,
    None
}

public enum CommonStatus
{
    Play,
    Cache
}

public enum ContinentCode
{
    AF,
    NA,
    OC,
    AN,
    AS,
    EU,
    SA,
    None
}

public enum EasingType
{
    Step,
    Linear,
    Sine,
    Quadratic,
    Cubic,
    Quartic,
    Quintic,
}

public enum Elemental
{
    Neutal,
    Earth,
    Ice,
    None
}

public enum GarageType 
{
    Normal,
    Rare,
    None 
}

public enum Operator
{
    Addition,
    Subtraction,
    Multiply,
    Division,
    None,
}

public enum PopupType
{
    QuitPopup,
    UpgradePopup,
    CharacterInfoPopup,
    SpeedUpPopup,
    PlayerLevelUPPopup,
    UnlockGarageSlotPopup,

    TrackPopup,
    SettingPopup,
    PlayerInfoPopup,
    MergeAnimationPopup,
    RewardPopup,
    DronePopup,
    SponsorPopup,
    QuickMergePopup,
    AchievementPopup,
    RareMergeAnimationPopup,

    WarningPopup,
    AttendancePopup,
    CarGuidePopup,
    CarInfoPopup,
    OfflineRewardPopup,

    ShopPopup,
    PurchasePopup,
    CreditPopup,
    PurchaseResultPopup,
    MessagePopup,
    HelpPopup,
    ShopInducePopup,
    CouponPopup,
    UpdateAlertPopup,
    FaqPopup,

    FaqDetailPopup,
    QuickMergeGuidePopup,
    UnlockCarInfoPopup,
    CommonYesNoPopup,
    DataSaveLoadInfoPopup,
    QuestPassPopup,
    CheatPopup,

    TimeAttackEnterPopup,
    TimeAttackStartPopup,
    TimeAttackResultSuccessPopup,
    TimeAttackResultFailPopup,
    TimeAttackTicketResetPopup,
    TimeAttackOpenPopup,
    UnlockNotTrackCarInfoPopup,
    GachaResultPopup,
    StatGradeInfoPopup,
    StandbyModePopup,

    PvpStartPopup,
    PvpEnterPopup,
    PvpResultFailPopup,
    PvpResultWinPopup,
    PvpUserInfoPopup,
    PvpRankingPopup,
    PvpRankingRewardPopup,
    NicknamePopup,
    PvpRankingRewardInfoPopup,

    GameServiceEndNoticePopup,
    CrossBannerPopup,
    /// <summary>
    /// OutOfIndex sits after every popup, so its value, 59, equals the number of popup members
    /// before it; any new popup must go above it to keep that true.
    /// </summary>
    OutOfIndex,
}

public enum PriceType 
{
    Gold,
    Diamond,
    Cash,
    AD,
    TeamBadge,
    Gem,
    None,
};

public enum PurchaseLimitType 
{
    Account,
    Day,
    None
};

public enum QuestType
{
    /// <summary>
    /// The names overlap with AchievementType but in a different order: CarSell is 0 here and 1
    /// there, so the two enums match by name, not by integer value.
    /// </summary>
    CarSell,
    CarFusion,
    CarPurchase,
    CarGain,
    CarRareGain,
    TrackFinishCar,
    TrackStart,
    TrackUpgradeGold,
    TrackUpgradeTeamBadge,
    TrackUpgradeSlot,
    GarageSlotPurchase,
    UpgradeCharacter,
    UpgradeTeam,
    UpgradeOther,
    SpeedUpPurchase,
    PlayerLevelUp,
    PlayTeamBuff,
    GainTeamBadge,
    GainGold,
    OpenCarBox,
    RewardSponsor,
    DroneTouch,
    TrackFinish,
}
/// <summary>
/// PvpRankingRewardTable takes rows whose two operators are both Nothing as plain rank ranges for
/// the top 100.
/// </summary>
public enum RankOperator
{
    Fixed,
    Percent,
    Nothing,
}

public enum RecordType
{
    FusionCar,
    GainRareCar,
    WatchAD,
    None,
}

public enum RewardProvideType 
{
    Random,
    UnifiedRandom,
    Normal,
    None,
}

public enum RewardType
{
    TrackSlot,
    GarageSlot,
    Diamond,
    Gold,
    CarBox,
    Car,
    TeamBadge,
    Item,
    TimeAttackTicket,
    Gem,
    None,
}

public enum Scene
{
    Title,
    Intro,
    Game,
    TimeAttackGame,
    Pvp,
    /// <summary>
    /// None is 5, after all the real scenes, so a default-initialised Scene is Title.
    /// </summary>
    None
}

public enum ShopMenuType
{
    Gold,
    Diamond,
    Package,
    Other,
    Event,
    Gem,
    None,
}

public enum ShopTabMenu
{
    /// <summary>
    /// Other is 0 here but 3 in ShopMenuType, so these members match by name, not by integer value.
    /// </summary>
    Other,
    Event,
    Gem,
}

public enum SkillDescType 
{
    Trigger,
    Increase,
    TriggerIncrease,
    None
};

/// <summary>
/// Parsed by name from the Buffs, Skills and Teams tables and saved by name, so the names matter
/// and the order does not.
/// </summary>
public enum SkillType
{
    // Parts and other buffs
    Gear,
    Bearing,
    Motor,
    Battery,
    NeutalTrackResistance,
    OffroadTrackResistance,
    IceTrackResistance,
    AutoFusion,
    CarPurchaseTierUp,
    DoubleEvolutionFusion,
    RareBoxRateUp,
    OfflineRewardRateUp,
    StandbyModeRewardRateUp,
    // Car skills
    SpeedUpStraight,
    SpeedUpCornering,
    SpeedUpEarthTrack,
    SpeedUpIceTrack,
    BlueFlame,
    ThunderStorm,
    Dash,
    Warp,
    Phoenix,
    Dragon,
    TransformationBall,
    CloneTechnique,
    IdleState,
    IncreaseGold,
    // Team buffs
    TeamSpeedUp,
    TeamSpeedUpStraight,
    TeamSpeedUpCornering,
    TeamIncreaseGold,
    TeamIncreaseTeamBadge,
    None,
}

/// <summary>
/// StorageManager saves the type as an int, so Car stays 0 and CarBox 1.
/// </summary>
public enum StorageType
{
    Car,
    CarBox,
}

/// <summary>
/// CarInfoPopup opens the not-track unlock popup for cars of this team. The value is an
/// assumption: the team without a track of its own is taken to be Config.CONST_NIGHTMARE_TEAM_ID.
/// </summary>
public enum Team
{
    Real = 5,
}

public enum TimeBuffType
{
    Speed,
    DoubleGold,
    QuickMerge,
}

public enum TrackBuffType
{
    None,
    AllRandom,
}

/// <summary>
/// TrackEffectManger creates one prefab per value 0..20 from its serialized array and indexes it
/// by (int)type, so CarStart is 0, there are exactly 21 effects before None, and their order must
/// match that array.
/// </summary>
public enum TrackEffectType
{
    CarStart,
    CarFireDust,
    CarEarthDust,
    CarFireBooster,
    CarIce,
    SmokeEffect,
    SmokeBoomEffect,
    MusicalNote,
    Phoenix,
    DustBoom,
    CloneTechnique,
    StrikeEffect,
    BallEffect,
    CoinEffect,
    TemptationEffect,
    WarpEffect,
    DragonEffect,
    BlueFlameEffect,
    ThunderStormEffect,
    NightMareSmokeEffectObject,
    TimeAttackMyCar,
    None,
}

public enum UpgradeTab
{
    Parts,
    Other,
}

/// <summary>
/// Serialized in the effect prefabs; Bottom is the field default and stays 0.
/// </summary>
public enum VAnchor
{
    Bottom,
    Center,
}

/// <summary>
/// BuffData reads 0 as gold and 1 as donut, so Gold is 0 and Dia 1.
/// </summary>
public enum WealthType
{
    Gold,
    Dia,
    TeamBadge,
    TimeAttackTicket,
    PvpTicket,
    Gem,
}
