/*
 * Holds the local player's profile and timed boosts as a singleton, keeping each value in memory
 * and mirroring it to PlayerPrefs under keys from Config. LoadStaticDatas loads the shared lookup
 * tables once per run, and LoadDatas then restores this object's own state before telling the
 * other manager and UI singletons to load theirs. Timed effects (speed-up, double gold, quick
 * merge, sponsor, quit time, daily popups) are kept as absolute DateTime values compared against
 * DateTime.Now. They are written with ToString and read back with TryParse. Experience, level,
 * garage slots and the best gold-per-second rate are saved right after each in-memory change.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class MRUser : DH_Singleton<MRUser> {

    public static bool isEnterGame;
    /// <summary>
    /// The setter writes through to PlayerPrefs at once (1 or 0), so the stored flag always matches
    /// the last assignment; LoadEffectEnabled is the only reader.
    /// </summary>
    public bool EffectEnabled {
        get { return m_effectEnabled; }
        set {
            m_effectEnabled = value;
            PlayerPrefs.SetInt(Config.SAVE_EFFECT_ENABLED_KEY, value ? 1 : 0);
        }
    }
    private bool m_effectEnabled;

    private string m_nickname;
    public string Nickname { get { return m_nickname; } }

    /// <summary>
    /// Cache for the level row whose id is Level + 1, i.e. the row holding the threshold and
    /// rewards for reaching the next level.
    /// </summary>
    private PlayerLevelData m_playerLevelData = null;
    public int Level { get; protected set; }
    public int Exp { get; protected set; }
    public PlayerLevelData PlayerLevelData {
        get {
            // Refetches whenever Level has moved past the cached row, so callers never see a stale
            // threshold after a level-up; if the table has no row for Level + 1 the cache holds
            // whatever GetData returned.
            if (m_playerLevelData == null || m_playerLevelData.id != Level + 1) {
                m_playerLevelData = PlayerLevelTable.GetData(Level + 1);
            }
            return m_playerLevelData;
        }
    }
    /// <summary>
    /// Raised by AddExp with the experience left after any level-up has been subtracted.
    /// </summary>
    public event Action<int> OnChangeExp;

    /// <summary>
    /// DateTime.MinValue stands for "never set"; every check compares against DateTime.Now, so
    /// MinValue always reads as expired or long ago.
    /// </summary>
    private DateTime m_speedUpEndTime = DateTime.MinValue;
    private DateTime m_doubleGoldBuffEndTime = DateTime.MinValue;
    private DateTime m_quickMergeEndTime = DateTime.MinValue;
    private DateTime m_lastSponsorGainRewardTime = DateTime.MinValue;

    public DateTime SpeedUpEndTime {
        get { return m_speedUpEndTime; }
    }
    public DateTime DoubleGoldBuffEndTime {
        get { return m_doubleGoldBuffEndTime; }
    }
    public DateTime QuickMergeEndTime {
        get { return m_quickMergeEndTime; }
    }
    public DateTime LastSponsorGainRewardTime {
        get { return m_lastSponsorGainRewardTime; }
    }

    public int GarageNormalSlotCount { get; protected set; }
    /// <summary>
    /// Rare slot counts keyed by team id; LoadGarageSlot fills in any team from TeamTable that has
    /// no entry.
    /// </summary>
    public Dictionary<int, int> GarageRareSlotCounts = new Dictionary<int, int>();
    // 오프라인 보상 관련...
    public DateTime QuitTime { get { return m_quitTime; } }
    /// <summary>
    /// Stays MinValue until a quit time is saved, which makes GetQuitTimeDistance very large and
    /// lets the offline reward reach its hour cap.
    /// </summary>
    private DateTime m_quitTime = DateTime.MinValue;

    /// <summary>
    /// Best recorded gold-per-second with active buffs divided out; see SaveHighGoldPerSec.
    /// </summary>
    public float HighGoldPerSec { get; protected set; }

    /// <summary>
    /// QuestUI.Init and the language table load run on every call, but the tables inside the block
    /// load only while CarTable has no rows, so a second call skips them.
    /// </summary>
    public static void LoadStaticDatas() {
        UI_Singleton<QuestUI>.Instance.Init();

        LangPack.LoadLocalTable("Langs");
        if (0 >= CarTable.Datas.Count) {
            CarTable carTable = new CarTable();
            carTable.loadDatas();

            CharacterTable characterTable = new CharacterTable();
            characterTable.loadDatas();

            TeamTable teamTable = new TeamTable();
            teamTable.loadDatas();

            PlayerLevelTable playerLevelTable = new PlayerLevelTable();
            playerLevelTable.loadDatas();

            ConfigTable configTable = new ConfigTable();
            configTable.loadDatas();

            CarBoxTable carBoxTable = new CarBoxTable();
            carBoxTable.loadDatas();

            RewardPoolTable rewardPoolTable = new RewardPoolTable();
            rewardPoolTable.loadDatas();

            TrackTable trackTable = new TrackTable();
            trackTable.loadDatas();

            EnchantTable enchantTable = new EnchantTable();
            enchantTable.loadDatas();

            BuffTable buffTable = new BuffTable();
            buffTable.loadDatas();

            QuestTable questTable = new QuestTable();
            questTable.loadDatas();

            AchievementTable achievementTable = new AchievementTable();
            achievementTable.loadDatas();

            SkillTable skillTable = new SkillTable();
            skillTable.loadDatas();

            CasterTable casterTable = new CasterTable();
            casterTable.loadDatas();

            ShopTable shopTable = new ShopTable();
            shopTable.loadDatas();

            ItemTable itemTable = new ItemTable();
            itemTable.loadDatas();

            AdvertisementTable advertisementTable = new AdvertisementTable();
            advertisementTable.loadDatas();

            FaqTable faqTable = new FaqTable();
            faqTable.loadDatas();

            BaseTrackTable baseTrackTable = new BaseTrackTable();
            baseTrackTable.loadDatas();

            TimeAttackLeagueTable timeAttackLeagueTable = new TimeAttackLeagueTable();
            timeAttackLeagueTable.loadDatas();

            CarStatTable carStatTable = new CarStatTable();
            carStatTable.loadDatas();

            PvpRankingRewardTable pvpRankingRewardTable = new PvpRankingRewardTable();
            pvpRankingRewardTable.loadDatas();

            PvpNpcTable pvpNpcTable = new PvpNpcTable();
            pvpNpcTable.loadDatas();

            CountryTable countryTable = new CountryTable();
            countryTable.loadDatas();
        }
    }

    /// <summary>
    /// Restores this object's own PlayerPrefs values first, then the other managers; the analytics
    /// entry at the end reads Level, which LoadPlayerInfo has already set by then.
    /// </summary>
    public void LoadDatas() {
        LoadGarageSlot();
        LoadPlayerInfo();
        LoadSpeedUpTime();
        LoadDoubleGoldBuffTime();
        LoadQuickMergeTime();
        LoadSponsorTime();
        LoadQuitTime();
        LoadHighGoldPerSec();
        LoadEffectEnabled();
        LoadBannerTimes();

        MRUtil.loadUniqueKey();
        DH_Singleton<RecordManager>.Instance.LoadDatas();
        DH_Singleton<QuestManager>.Instance.LoadQuests();
        UI_Singleton<QuestUI>.Instance.Refresh();
        DH_Singleton<AchievementManager>.Instance.loadAchievements();
        Wealth.Instance.LoadLocalDatas();
        DH_Singleton<CharacterManager>.Instance.LoadCharacterData();
        DH_Singleton<StorageManager>.Instance.LoadStorageDatas();
        DH_Singleton<StorageManager>.Instance.LoadPlayCarData();
        DH_Singleton<TeamBuffManager>.Instance.LoadTeamBuffDatas();
        DH_Singleton<CarManager>.Instance.LoadCarData();
        DH_Singleton<CarBoxManager>.Instance.LoadDatas();
        DH_Singleton<TrackManager>.Instance.LoadDatas();
        DH_Singleton<BuffManager>.Instance.LoadBuffDatas();
        UI_Singleton<GameUI>.Instance.Init();
        UI_Singleton<GarageUI>.Instance.Init();
        UI_Singleton<BuffThumbnailUI>.Instance.Init();
        DH_Singleton<AttendanceManager>.Instance.LoadData();
        DH_Singleton<AdvertisementStorageManager>.Instance.LoadDatas();
        DH_Singleton<DestoryTimeStorageManager>.Instance.LoadDatas();
        DH_Singleton<ShopStorageManager>.Instance.LoadDatas();
        UI_Singleton<BadgeManager>.Instance.Refresh();
        DH_Singleton<TimeAttackLeagueManager>.Instance.LoadTimeAttackData();
        DH_Singleton<TimeAttackLeagueManager>.Instance.LoadLastEnterTime();
        DH_Singleton<AnalyticsManager>.Instance.LoadAnalyticsData();
        // The daily login-level value is recorded only when the analytics manager reports the key
        // as valid.
        if (DH_Singleton<AnalyticsManager>.Instance.isValid("login_player_level")) {
            DH_Singleton<AnalyticsManager>.Instance.Set(AnalyticsDateType.Daily, "login_player_level", string.Format("login_player_level_{0}", Level));
        }
    }

    public void LoadEffectEnabled() {
        // Defaults to 1 when the key was never written, so effects start enabled; any stored value
        // other than 1 reads as disabled.
        m_effectEnabled = 1 == PlayerPrefs.GetInt(Config.SAVE_EFFECT_ENABLED_KEY, 1);
    }

    public void SetNickname(string s) {
        m_nickname = s;
    }

    /// <summary>
    /// Grants at most one level per call: the surplus carries over even if it already exceeds the
    /// next threshold. Example: Level 3, Exp 80, row 4 needs 100; AddExp(50) gives Exp 130, then
    /// Exp 30 and Level 4.
    /// </summary>
    public void AddExp(int v) {
        Exp += v;
        // The row is tested as a bool, so when no row exists for Level + 1 the level-up branch is
        // skipped and experience simply accumulates.
        if (PlayerLevelData && PlayerLevelData.Exp <= Exp) {
            Wealth.Instance.AddGold(PlayerLevelData.RewardGold);
            if (0 < PlayerLevelData.RewardCash) {
                Wealth.Instance.AddDiamond(PlayerLevelData.RewardCash);
            }

            // The threshold is subtracted before ++Level on purpose; after the increment the
            // PlayerLevelData getter would return the next row instead.
            Exp -= PlayerLevelData.Exp;
            ++Level;

            // After the increment this fetches the row whose id equals the new Level, and its
            // reward pool is paid out in addition to the gold and cash above.
            PlayerLevelData data = PlayerLevelTable.GetData(DH_Singleton<MRUser>.Instance.Level);
            if (data) {
                RewardPoolData pool = RewardPoolTable.GetData(data.RewardPoolID);
                MRUtil.ReceiveRewardPool(pool);
            }

            PopupUI popup = PopupUI.ShowPopup(PopupType.PlayerLevelUPPopup);
            // Runs when the popup is destroyed, so the quick-merge guide only follows if Level
            // still equals the unlock level at that moment.
            popup.onDestoryCallback = () => {
                if (ConfigTable.QuickMergeButtonOpenLevel == Level) {
                    PopupUI.ShowPopup(PopupType.QuickMergeGuidePopup);
                }
            };

            UI_Singleton<GameUI>.Instance.Refresh();
            DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.PlayerLevelUp, 1);
        }
        // Listeners and the save run on every call, whether or not a level was gained.
        if (null != OnChangeExp) {
            OnChangeExp(Exp);
        }
        SavePlayerInfo();
    }

    public void SavePlayerInfo() {
        PlayerPrefs.SetInt(Config.SAVE_PLAYER_LEVEL_KEY, Level);
        PlayerPrefs.SetInt(Config.SAVE_PLAYER_EXP_KEY, Exp);
    }

    public void LoadPlayerInfo() {
        // A player with no save starts at level 0 with 0 experience.
        Level = PlayerPrefs.GetInt(Config.SAVE_PLAYER_LEVEL_KEY, 0);
        Exp = PlayerPrefs.GetInt(Config.SAVE_PLAYER_EXP_KEY, 0);
    }

    public static Scene Scene = Scene.None;

    public bool isSpeedUp() {
        return DateTime.Now < m_speedUpEndTime;
    }

    public bool validSpeedUp() {
        if (DateTime.Now <= m_speedUpEndTime) {
            TimeSpan dif = m_speedUpEndTime - DateTime.Now;
            // Counts the remaining time in SPEED_UP_SEC blocks, rounded up, and allows another
            // only while that count is below MAX_SPEED_UP_COUNT; if SPEED_UP_SEC were 600, 1500 s
            // left would count as 3 blocks.
            return Mathf.CeilToInt((float) dif.TotalSeconds / Config.SPEED_UP_SEC) < Config.MAX_SPEED_UP_COUNT;
        }
        return true;
    }

    /// <summary>
    /// Overwrites any remaining time instead of extending it, then notifies the UI, saves, and
    /// refreshes track income.
    /// </summary>
    public void SetSpeedUpTime(double sec) {
        m_speedUpEndTime = DateTime.Now.AddSeconds(sec);
        UIRoot.Broadcast("OnChangeSpeedUp");

        SaveSpeedUpTime();

        UI_Singleton<GameLayer>.Instance.UpdateTrackGoldPerSec();
    }

    /// <summary>
    /// Stacks onto an active speed-up, extending from its end time; when expired it starts from
    /// now. Returns false without saving or broadcasting when the block cap is already reached.
    /// </summary>
    public bool AddSpeedUpTime(int sec) {
        if (DateTime.Now >= m_speedUpEndTime) {
            m_speedUpEndTime = DateTime.Now.AddSeconds(sec);
        }
        else {
            TimeSpan dif = m_speedUpEndTime - DateTime.Now;
            if (Mathf.CeilToInt((float) dif.TotalSeconds / Config.SPEED_UP_SEC) >= Config.MAX_SPEED_UP_COUNT) {
                return false;
            }

            m_speedUpEndTime = m_speedUpEndTime.AddSeconds(sec);
        }
        UIRoot.Broadcast("OnChangeSpeedUp");

        SaveSpeedUpTime();

        UI_Singleton<GameLayer>.Instance.UpdateTrackGoldPerSec();

        return true;
    }

    public void LoadSpeedUpTime() {
        // A missing key or a stored string of length 0 or 1 is treated as no speed-up.
        if (PlayerPrefs.HasKey(Config.SAVE_SPEED_UP_KEY) && 1 < PlayerPrefs.GetString(Config.SAVE_SPEED_UP_KEY).Length) {
            // On a failed parse TryParse leaves MinValue, which reads as expired.
            DateTime.TryParse(PlayerPrefs.GetString(Config.SAVE_SPEED_UP_KEY), out m_speedUpEndTime);
        }
        else {
            m_speedUpEndTime = DateTime.MinValue;
        }
    }

    public void SaveSpeedUpTime() {
        // Stored in the current culture's default DateTime format, the same format TryParse reads
        // on load.
        PlayerPrefs.SetString(Config.SAVE_SPEED_UP_KEY, m_speedUpEndTime.ToString());
    }

    public bool isDoubleGoldBuff() {
        return DateTime.Now < m_doubleGoldBuffEndTime;
    }

    public void SetDoubleGoldBuffTime(double sec) {
        m_doubleGoldBuffEndTime = DateTime.Now.AddSeconds(sec);
        UIRoot.Broadcast("OnChangeDoubleGoldBuff");

        SaveDoubleGoldBuffTime();

        UI_Singleton<GameLayer>.Instance.UpdateTrackGoldPerSec();
    }

    public void AddDoubleGoldBuffTime(int sec) {
        // Unlike AddSpeedUpTime there is no cap: each call extends an active buff by the full
        // amount.
        if (DateTime.Now > m_doubleGoldBuffEndTime) {
            m_doubleGoldBuffEndTime = DateTime.Now.AddSeconds(sec);
        }
        else {
            m_doubleGoldBuffEndTime = m_doubleGoldBuffEndTime.AddSeconds(sec);
        }
        UIRoot.Broadcast("OnChangeDoubleGoldBuff");

        SaveDoubleGoldBuffTime();

        UI_Singleton<GameLayer>.Instance.UpdateTrackGoldPerSec();
    }

    public void LoadDoubleGoldBuffTime() {
        if (PlayerPrefs.HasKey(Config.SAVE_DOUBLE_GOLD_BUFF_KEY) && 1 < PlayerPrefs.GetString(Config.SAVE_DOUBLE_GOLD_BUFF_KEY).Length) {
            DateTime.TryParse(PlayerPrefs.GetString(Config.SAVE_DOUBLE_GOLD_BUFF_KEY), out m_doubleGoldBuffEndTime);
        }
        else {
            m_doubleGoldBuffEndTime = DateTime.MinValue;
        }
    }

    public void SaveDoubleGoldBuffTime() {
        PlayerPrefs.SetString(Config.SAVE_DOUBLE_GOLD_BUFF_KEY, m_doubleGoldBuffEndTime.ToString());
    }

    public bool isQuickMerge() {
        return true;
    }

    public void SetQuickMergeTime(double sec) {
        m_quickMergeEndTime = DateTime.Now.AddSeconds(sec);
        SaveQuickMergeTime();
    }

    /// <summary>
    /// Replaces the end time from now rather than extending the current one.
    /// </summary>
    public void AddQuickMergeTime(int sec) {
        m_quickMergeEndTime = DateTime.Now.AddSeconds(sec);
        SaveQuickMergeTime();
    }

    /// <summary>
    /// Only starts a new default-length period when the old one has expired; an active period is
    /// left unchanged. Always returns true.
    /// </summary>
    public bool PurchaseQuickMergeTime() {
        if (DateTime.Now > m_quickMergeEndTime) {
            m_quickMergeEndTime = DateTime.Now.AddSeconds(Config.DEFAULT_QUICK_MERGE_SEC);
        }
        SaveQuickMergeTime();
        return true;
    }

    public void LoadQuickMergeTime() {
        if (PlayerPrefs.HasKey(Config.SAVE_QUICK_MERGE_KEY)) {
            // No length check here; an empty or unparsable value leaves MinValue.
            DateTime.TryParse(PlayerPrefs.GetString(Config.SAVE_QUICK_MERGE_KEY), out m_quickMergeEndTime);
        }
        else {
            m_quickMergeEndTime = DateTime.MinValue;
        }
    }

    public void SaveQuickMergeTime() {
        PlayerPrefs.SetString(Config.SAVE_QUICK_MERGE_KEY, m_quickMergeEndTime.ToString());
    }

    /// <summary>
    /// True only when strictly more than CONST_SPONSOR_INTERVAL_SEC seconds have passed since the
    /// last sponsor reward; with no saved time MinValue makes it true.
    /// </summary>
    public bool ValidSponsor() {
        TimeSpan dif = DateTime.Now - m_lastSponsorGainRewardTime;
        if (Config.CONST_SPONSOR_INTERVAL_SEC < dif.TotalSeconds) {
            return true;
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// With no saved key the field keeps its MinValue default rather than being reset.
    /// </summary>
    public void LoadSponsorTime() {
        if (PlayerPrefs.HasKey(Config.SAVE_SPONSOR_LAST_GAIN_REWARD_TIME_KEY)) {
            DateTime.TryParse(PlayerPrefs.GetString(Config.SAVE_SPONSOR_LAST_GAIN_REWARD_TIME_KEY), out m_lastSponsorGainRewardTime);
        }
    }

    public void SaveSponsorTime() {
        m_lastSponsorGainRewardTime = DateTime.Now;
        PlayerPrefs.SetString(Config.SAVE_SPONSOR_LAST_GAIN_REWARD_TIME_KEY, m_lastSponsorGainRewardTime.ToString());
    }

    /// <summary>
    /// A rare garage for a team with no entry reports 0 slots.
    /// </summary>
    public int GetGarageSlotCount(GarageType type, int teamID) {
        if (GarageType.Normal == type) {
            return GarageNormalSlotCount;
        } else {
            if (GarageRareSlotCounts.ContainsKey(teamID)) {
                return GarageRareSlotCounts[teamID];
            }
        }

        return 0;
    }

    /// <summary>
    /// Each count stops growing at MAX_GARAGE_SLOT_COUNT; a rare team without an entry is not added
    /// here.
    /// </summary>
    public void AddGarageSlot(GarageType type, int teamID = 0, bool isFree = true) {
        if (GarageType.Normal == type && GarageNormalSlotCount < Config.MAX_GARAGE_SLOT_COUNT) {
            GarageNormalSlotCount++;
        }
        else if (GarageType.Rare == type && GarageRareSlotCounts.ContainsKey(teamID) && GarageRareSlotCounts[teamID] < Config.MAX_GARAGE_SLOT_COUNT) {
            GarageRareSlotCounts[teamID] += 1;
        }
        
        // The save and, for paid purchases, the quest and achievement credit run whether or not a
        // count actually changed.
        SaveGarageSlot();

        if (!isFree) {
            DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.GarageSlotPurchase, 1, (int)type);
            DH_Singleton<AchievementManager>.Instance.AddAchievementValue(AchievementType.GarageSlotPurchase, 1);
        }
    }

    public void LoadGarageSlot() {
        // A player with no save starts with 5 normal slots.
        GarageNormalSlotCount = PlayerPrefs.GetInt(Config.SAVE_GARAGE_NORMAL_SLOT_KEY, 5);

        GarageRareSlotCounts.Clear();
        if (PlayerPrefs.HasKey(Config.SAVE_GARAGE_RARE_SLOT_KEY)) {
            string json = PlayerPrefs.GetString(Config.SAVE_GARAGE_RARE_SLOT_KEY, string.Empty);
            // MiniJSON returns numbers as long and object keys as strings, hence the int.Parse on
            // keys and the double cast on values.
            Dictionary<string, object> dic = Json.Deserialize(json) as Dictionary<string, object>;
            foreach (KeyValuePair<string, object> pair in dic) {
                GarageRareSlotCounts.Add(int.Parse(pair.Key), (int) (long) pair.Value);
            }
        }

        // When the stored entry count already equals the team count nothing is added; otherwise
        // every team id missing from the map gets 3 rare slots and the result is saved. If
        // TeamTable.Datas is empty, no defaults are added.
        if (GarageRareSlotCounts.Count == TeamTable.Datas.Count) {
        } else {
            for (int i = 0; i < TeamTable.Datas.Count; i++) {
                if (!GarageRareSlotCounts.ContainsKey(TeamTable.Datas[i].id)) {
                    GarageRareSlotCounts.Add(TeamTable.Datas[i].id, 3);
                }
            }

            SaveGarageSlot();
        }
    }

    public void SaveGarageSlot() {
        PlayerPrefs.SetInt(Config.SAVE_GARAGE_NORMAL_SLOT_KEY, GarageNormalSlotCount);

        // The int keys are written as JSON object keys (strings), which is why LoadGarageSlot
        // parses them back.
        string json = Json.Serialize(GarageRareSlotCounts);
        PlayerPrefs.SetString(Config.SAVE_GARAGE_RARE_SLOT_KEY, json);
    }

    public void LoadQuitTime() {
        if (PlayerPrefs.HasKey(Config.SAVE_QUIT_TIME_KEY)) {
            DateTime.TryParse(PlayerPrefs.GetString(Config.SAVE_QUIT_TIME_KEY), out m_quitTime);
        }
    }

    public void SaveQuitTime() {
        m_quitTime = DateTime.Now;
        PlayerPrefs.SetString(Config.SAVE_QUIT_TIME_KEY, m_quitTime.ToString());
    }

    public TimeSpan GetQuitTimeDistance() {
        TimeSpan dif = DateTime.Now - m_quitTime;
        return dif;
    }

    /// <summary>
    /// True only when strictly more than CONST_MIN_OFFLINE_REWARD_MIN minutes have passed since the
    /// saved quit time.
    /// </summary>
    public bool ValidOfflineReward() {
        TimeSpan dif = GetQuitTimeDistance();
        return Config.CONST_MIN_OFFLINE_REWARD_MIN < dif.TotalMinutes;
    }

    /// <summary>
    /// Pays nothing and leaves the quit time untouched unless a buff of type OfflineRewardRateUp
    /// exists.
    /// </summary>
    public int OnOfflineReward() {
        int reward = 0;
        Buff buff = DH_Singleton<BuffManager>.Instance.GetBuff(SkillType.OfflineRewardRateUp);
        if (buff) {
            TimeSpan dif = GetQuitTimeDistance();
            int sec = 0;
            // Time away is capped at CONST_MAX_OFFLINE_REWARD_HOUR hours, converted to seconds.
            sec = dif.TotalHours <= Config.CONST_MAX_OFFLINE_REWARD_HOUR ? (int) dif.TotalSeconds : Config.CONST_MAX_OFFLINE_REWARD_HOUR * 60 * 60;

            // The rate is floored at 1 gold per second and scaled by the buff value, then
            // truncated. Example: 7200 s away, rate 0.4 raised to 1, buff 0.5 gives 3600 gold.
            reward = (int) (sec * Mathf.Max(1, HighGoldPerSec) * buff.Value);
            Wealth.Instance.AddGold(reward);
            // Resetting the quit time to now means the same absence cannot be paid twice.
            SaveQuitTime();
        }
        return reward;
    }

    public void LoadHighGoldPerSec() {
        HighGoldPerSec = PlayerPrefs.GetFloat(Config.SAVE_GAIN_GOLD_PER_SEC, 0);
    }

    /// <summary>
    /// Stores the rate with active boosts removed: each active buff halves v, so with both double
    /// gold and speed-up active 400 is stored as 100.
    /// </summary>
    public void SaveHighGoldPerSec(float v) {
        if (DH_Singleton<MRUser>.Instance.isDoubleGoldBuff()) {
            v *= 0.5f;
        }

        if (DH_Singleton<MRUser>.Instance.isSpeedUp()) {
            v *= 0.5f;
        }

        // The first call after a fresh install stores v unconditionally and sets the flag; later
        // calls only replace the stored value with a higher one.
        if (PlayerPrefs.GetInt(Config.SAVE_MODIFY_HIGH_GOLD_PER_KEY, 0) == 0) {
            PlayerPrefs.SetFloat(Config.SAVE_GAIN_GOLD_PER_SEC, v);
            PlayerPrefs.SetInt(Config.SAVE_MODIFY_HIGH_GOLD_PER_KEY, 1);
        }
        else {
            // Compares against the in-memory value, which LoadHighGoldPerSec set at startup.
            if (HighGoldPerSec < v) {
                PlayerPrefs.SetFloat(Config.SAVE_GAIN_GOLD_PER_SEC, v);
            }
        }

        // Re-reads the stored value so memory matches PlayerPrefs; the default v matters only if
        // the key is somehow missing.
        HighGoldPerSec = PlayerPrefs.GetFloat(Config.SAVE_GAIN_GOLD_PER_SEC, v);
    }

    /// <summary>
    /// Holds only the latest caller's callback; the authentication and report lambdas read this
    /// field when they finish, not the argument they were started with.
    /// </summary>
    Action<bool> m_reportLeaderBoardFinishCallback;
    /// <summary>
    /// Shows the loading indicator and hides it on every path: services unavailable, sign-in
    /// failure, or when reposrtScroe gets its result.
    /// </summary>
    public void ReportLeaderBoard(string leaderboardID, int score, Action<bool> finishCallback) {
        m_reportLeaderBoardFinishCallback = finishCallback;
        CommonIndicatorManager.Show();

        if (NPBinding.GameServices.IsAvailable()) {
            if (NPBinding.GameServices.LocalUser.IsAuthenticated) {
                // An already signed-in user skips authentication and reports directly.
                reposrtScroe(leaderboardID, score);
            } else {
                NPBinding.GameServices.LocalUser.Authenticate((_success, _error) => {
                    if (_success) {
                        Debug.Log("Sign-In Successfully");
                        Debug.Log("Local User Details : " + NPBinding.GameServices.LocalUser);
                        reposrtScroe(leaderboardID, score);
                    } else {
                        Debug.Log("Sign-In Failed with error " + _error);
                        CommonIndicatorManager.Hide();
                        if (null != m_reportLeaderBoardFinishCallback) {
                            m_reportLeaderBoardFinishCallback(false);
                        }
                    }
                    NPBinding.GameServices.LocalUser.Authenticate(null);
                });
            }
        } else {
            CommonIndicatorManager.Hide();
            if (null != m_reportLeaderBoardFinishCallback) {
                m_reportLeaderBoardFinishCallback(false);
            }
        }
    }

    /// <summary>
    /// On success the leaderboard UI opens for today's scope, but the finish callback fires right
    /// away without waiting for that view to close.
    /// </summary>
    void reposrtScroe(string leaderboardID, int score) {
        NPBinding.GameServices.ReportScoreWithGlobalID(leaderboardID, score, (_success, _error) => {
            if (_success) {
                // Score Successfully reported. Show leaderboards.
                Debug.Log("Request to report score to leaderboard with GID= " + Config.LEADERBOARD_ID + " finished successfully.");

                // Show leaderboards, when your score is updated on leaderboard.
                NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(leaderboardID, eLeaderboardTimeScope.TODAY, (_viewClosed) => {
                    // GameService view closed.
                    Debug.Log("Leaderboard view dismissed.");
                });
            } else {
                // report failed!
                Debug.Log("Request to report score to leaderboard with GID= " + Config.LEADERBOARD_ID + " failed.");
            }
            // Runs for both outcomes, passing the report result through.
            CommonIndicatorManager.Hide();
            if (null != m_reportLeaderBoardFinishCallback) {
                m_reportLeaderBoardFinishCallback(_success);
            }
        });
    }

    public static string OPEN_CROSS_BANNER_TIME_KEY = "OPEN_CROSS_BANNER_TIME_KEY";
    public static string OPEN_SERVICE_END_TIME_KEY = "OPEN_SERVICE_END_TIME_KEY";
    DateTime m_crossBannerTime = DateTime.MinValue;
    DateTime m_serviceEndPopupTime = DateTime.MinValue;

    /// <summary>
    /// A missing key yields an empty string, TryParse fails and leaves MinValue, so both popups
    /// count as not yet shown today.
    /// </summary>
    public void LoadBannerTimes() {
        DateTime.TryParse(PlayerPrefs.GetString(OPEN_CROSS_BANNER_TIME_KEY), out m_crossBannerTime);
        DateTime.TryParse(PlayerPrefs.GetString(OPEN_SERVICE_END_TIME_KEY), out m_serviceEndPopupTime);
    }

    /// <summary>
    /// Compares calendar dates only, so the popup is allowed once per local day regardless of the
    /// time of day it was last shown.
    /// </summary>
    public bool ValidShowCrossBannerPopup() {
        return !m_crossBannerTime.Date.Equals(DateTime.Now.Date);
    }

    public void ShowCrossBannerPopup() {
    }

    public bool ValidShowServiceEndPopup() {
        return (!m_serviceEndPopupTime.Date.Equals(DateTime.Now.Date));
    }

    public void ShowServiceEndPopup() {
        if (ValidShowServiceEndPopup()) {
            // The time is recorded before the geo lookup, so a failed request is not retried until
            // the next day.
            m_serviceEndPopupTime = DateTime.Now;
            PlayerPrefs.SetString(OPEN_SERVICE_END_TIME_KEY, m_serviceEndPopupTime.ToString());

            // Only a successful response is passed on, as raw text, to the service-end country
            // check.
            MRWWW.instance.GetGeoIP((bool success, string text) => {
                if (success) {
                    CountryTable.CheckServiceEndCountry(text);
                }
            });
        }
    }
}
