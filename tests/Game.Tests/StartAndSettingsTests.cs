/*
 * Tests drive the game through its launch and settings paths and check what survives a restart.
 * RunScenes swaps StandIn.SceneLoader so that each scene loaded by name creates its root
 * component, which lets a test see which scene a click or load led to. Most tests begin from
 * TestGame.NewGame, or from StandIn.Reset plus PlayerPrefs.DeleteAll, because singletons, tables
 * and PlayerPrefs are static and carry over between tests. Tests then change state and call
 * TestGame.Start, which reloads the Game scene on the saved data, to prove the change was kept.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartAndSettingsTests
{
    // Runs the action with scenes loaded by name as the Host does (the scene's root component is
    // created), steps two frames and gives the root type of the last scene loaded.
    static Type RunScenes(Action action)
    {
        // Stays null if the action loads no scene, and RunScenes then returns null.
        Type root = null;
        // The old loader is kept here so the finally block can put it back.
        Action<string> previous = StandIn.SceneLoader;
        StandIn.SceneLoader = name =>
        {
            // Each load overwrites root, so a chain such as Splash then Intro reports IntroUI. Any
            // name other than the three listed, such as "Game", maps to GameLayer.
            root = name == "Splash" ? typeof(SplashUI) : name == "Intro" ? typeof(IntroUI) : name == "Title" ? typeof(TitleUI) : typeof(GameLayer);
            StandIn.CreateWithComponent(root, name);
        };
        try
        {
            action();
            // Scene loads made by the action or by a root's own start-up are reported only if they
            // happen within these two 1/30 s steps.
            StandIn.Step(1f / 30f);
            StandIn.Step(1f / 30f);
        }
        finally
        {
            // The loader is restored even when the action or a step throws, so later tests do not
            // inherit this loader.
            StandIn.SceneLoader = previous;
        }
        return root;
    }

    /// <summary>
    /// A cast of null gives null, so a missing object surfaces as a NullReferenceException at the
    /// call that uses it.
    /// </summary>
    static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

    [Fact]
    public void SplashLeadsToIntroOnFirstRunThenToTitleAndGame()
    {
        // Clearing PlayerPrefs removes the intro-complete key, so the first Splash load counts as
        // a first run.
        StandIn.Reset();
        PlayerPrefs.DeleteAll();
        Assert.Equal(typeof(IntroUI), RunScenes(() => SceneManager.LoadScene("Splash")));
        Assert.Equal(typeof(TitleUI), RunScenes(() => Find<IntroUI>().onClickSkip()));
        // Skipping the intro stores 1 under the key. The default 0 is returned when the key is
        // absent.
        Assert.Equal(1, PlayerPrefs.GetInt(Config.SAVE_INTRO_COMPLETE_KEY, 0));

        // With the key now set, the same Splash load skips Intro and reaches Title.
        Assert.Equal(typeof(TitleUI), RunScenes(() => SceneManager.LoadScene("Splash")));
        Assert.Equal(typeof(GameLayer), RunScenes(() => Find<TitleUI>().onClick()));
        Assert.NotEmpty(CarTable.Datas);
        // No exception may be logged anywhere in the chain of scene loads.
        Assert.Equal(0, StandIn.ExceptionCount);
    }

    [Fact]
    public void BackupRestoresWealthCarsQuestLevelAndSelectedTrack()
    {
        TestGame.NewGame();
        Wealth.Instance.AddGold(12345);
        DH_Singleton<CarManager>.Instance.AddCar(2);
        int cars = DH_Singleton<CarManager>.Instance.GetCarCount(GarageType.Normal, 0);
        // Adding level 1's Exp to a new player at level 0 reaches level 1, which the restore must
        // bring back.
        DH_Singleton<MRUser>.Instance.AddExp(PlayerLevelTable.GetData(1).Exp);
        int quest = DH_Singleton<QuestManager>.Instance.CurrentQuestData.id;
        DH_Singleton<TrackManager>.Instance.SelectTrack(2);
        DH_Singleton<MRUser>.Instance.SaveHighGoldPerSec(50f);
        long gold = Wealth.Instance.Gold;
        // The backup string is taken after every change, so it must carry all of them.
        string backup = MRUtil.GetDataBackUp();

        TestGame.NewGame();
        // A fresh game must differ in gold, or the restore below would prove nothing.
        Assert.NotEqual(gold, Wealth.Instance.Gold);
        MRUtil.LoadBackupData(backup);
        // The restored saves only take effect when the Game scene starts again on them.
        TestGame.Start();
        Assert.Equal(gold, Wealth.Instance.Gold);
        Assert.Equal(cars, DH_Singleton<CarManager>.Instance.GetCarCount(GarageType.Normal, 0));
        Assert.Equal(1, DH_Singleton<MRUser>.Instance.Level);
        Assert.Equal(quest, DH_Singleton<QuestManager>.Instance.CurrentQuestData.id);
        Assert.Equal(2, DH_Singleton<TrackManager>.Instance.selectTrack.Data.id);
        // The high gold per second is read back from PlayerPrefs, not from MRUser.
        Assert.Equal(50f, PlayerPrefs.GetFloat(Config.SAVE_GAIN_GOLD_PER_SEC, 0));
    }

    [Fact]
    public void VersionCheckPassesFromTheServersLimitUp()
    {
        // The second argument is the server's limit. The asserts pin the current version at 1.0.8
        // or above and below 1.1.0, and a null limit always passes.
        string current = Config.CURRENT_GAME_VERSION;
        Assert.True(MRUtil.CheckVersion(current, current));
        Assert.True(MRUtil.CheckVersion(current, "1.0.8"));
        Assert.False(MRUtil.CheckVersion(current, "1.1.0"));
        Assert.False(MRUtil.CheckVersion(current, "2.0"));
        Assert.True(MRUtil.CheckVersion(current, null));
        Assert.True(MRUtil.CheckVersion("1.0.10", current));

        // A server answer below its limit: the title asks to update until it is tapped.
        TestGame.NewGame();
        var title = new GameObject("Title").AddComponent<TitleUI>();
        // showUpdatePopup is private, so it is reached by reflection and given the server's
        // version.
        typeof(TitleUI).GetMethod("showUpdatePopup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(title, new object[] { "1.1.0" });
        // The newest popup is the last entry of popupStack.
        var popup = Assert.IsType<UpdateAlertPopup>(PopupUI.popupStack[PopupUI.popupStack.Count - 1]);
        Assert.Equal("1.1.0", popup.m_versionLabel.text);
        title.onClick();
        StandIn.Run(1f);
        // One second after the tap, the update popup must be gone from the stack.
        Assert.DoesNotContain(popup, PopupUI.popupStack);
    }

    [Fact]
    public void AnalyticsCountersKeepTheirRulesAcrossAReload()
    {
        TestGame.NewGame();
        var analytics = DH_Singleton<AnalyticsManager>.Instance;
        // On a new game login_player_level is already spent. After the reload its count is 1.
        Assert.False(analytics.isValid("login_player_level"));
        Assert.True(analytics.isValid("title_end"));
        // A One-type key becomes invalid once it is set, and this still holds after the reload.
        analytics.Set(AnalyticsDateType.One, "title_end");
        // DailyCount keys stay valid and count each Set: two calls give a count of 2.
        analytics.Set(AnalyticsDateType.DailyCount, "cash_speed");
        analytics.Set(AnalyticsDateType.DailyCount, "cash_speed");

        TestGame.Start();
        Assert.False(analytics.isValid("title_end"));
        Assert.True(analytics.isValid("cash_speed"));
        Assert.Equal(2, analytics.Data["cash_speed"].Count);
        Assert.Equal(1, analytics.Data["login_player_level"].Count);
    }

    [Fact]
    public void MusicSoundAndEffectSettingsAreObeyedAndKept()
    {
        TestGame.NewGame();
        var sound = SoundManager.instance;
        Assert.True(sound.bgmSource.isPlaying);
        // Both settings start on, so each toggle turns one of them off.
        PlayerPrefsManager.ToggleMusic();
        PlayerPrefsManager.ToggleSound();
        Assert.False(sound.bgmSource.isPlaying);
        int players = sound.soundSourcePool.transform.childCount;
        sound.PlaySound(SoundManager.SoundType.effect, "box_open");
        // While sound is off, an effect must not add a player to the pool.
        Assert.Equal(players, sound.soundSourcePool.transform.childCount);

        DH_Singleton<MRUser>.Instance.EffectEnabled = false;
        // With effects disabled, Show leaves the caster's label empty.
        UI_Singleton<CasterManager>.Instance.Show(CasterTiriggerType.EmptyAction);
        Assert.True(string.IsNullOrEmpty(UI_Singleton<CasterManager>.Instance.m_textLabel.text));

        TestGame.Start();
        Assert.False(PlayerPrefsManager.IsOnMusic());
        Assert.False(PlayerPrefsManager.IsOnSFX());
        Assert.False(SoundManager.instance.bgmSource.isPlaying);
        Assert.False(DH_Singleton<MRUser>.Instance.EffectEnabled);
    }

    [Fact]
    public void LanguageSwitchesTextsBetweenKoreanAndEnglish()
    {
        TestGame.NewGame();
        LangPack.ChangeLangType(LangPack.LangType.ENG);
        // The same key yields the English text after the switch and the Korean text after
        // switching back.
        Assert.Equal("The ad could not be loaded.", LangPack.Get("AdLoadFailDesc"));
        LangPack.ChangeLangType(LangPack.LangType.KOR);
        Assert.Equal("광고를 불러오지 못했습니다.", LangPack.Get("AdLoadFailDesc"));

        TestGame.Start();
        Assert.Equal(LangPack.LangType.KOR, LangPack.langType);
        Assert.Equal("광고를 불러오지 못했습니다.", LangPack.Get("AdLoadFailDesc"));
        // An unknown key comes back as the key itself.
        Assert.Equal("NoSuchKey", LangPack.Get("NoSuchKey"));
    }

    [Fact]
    public void FaqDetailShowsTheAskedEntryInTheChosenLanguage()
    {
        TestGame.NewGame();
        // Each listed id, including FAQ_ID.GEM, must have a description, while id 1 has no entry
        // and gives null.
        foreach (int id in new[] { 9, 14, 19, 22, 26, 27, FaqTable.FAQ_ID.GEM })
            Assert.NotEqual(string.Empty, FaqTable.GetData(id).descript);
        Assert.Null(FaqTable.GetData(1));

        LangPack.ChangeLangType(LangPack.LangType.ENG);
        // The popup takes its title and text from entry 14 in the language chosen just before.
        var popup = (FaqDetailPopup)PopupUI.ShowPopup(PopupType.FaqDetailPopup, new FaqDetailPopupData(FaqTable.GetData(14)));
        Assert.Equal("Time attack", popup.m_titleLabel.text);
        Assert.Equal("Spend a ticket to enter a time attack.", popup.m_textLabel.text);
    }

    [Fact]
    public void BackKeyClosesTopPopupsThenAsksToQuit()
    {
        TestGame.NewGame();
        // Each back press is followed by 1.1 s so that timed closing finishes before the next
        // check.
        Action back = () => { UI_Singleton<UIManager>.Instance.GoBackState(); StandIn.Run(1.1f); };
        // A new game opens HelpPopup alone. The first back press closes it and AttendancePopup
        // follows.
        Assert.IsType<HelpPopup>(Assert.Single(PopupUI.popupStack));
        back();
        Assert.IsType<AttendancePopup>(Assert.Single(PopupUI.popupStack));
        back();
        Assert.Empty(PopupUI.popupStack);
        // Closing the last start-up popup records the first entry as 1.
        Assert.Equal(1, PlayerPrefs.GetInt(Config.SAVE_FIRST_ENTER_GAME_KEY, 0));

        // Ranking asks for a sign-in, which is refused: the indicator goes and the back key works.
        UI_Singleton<GameUI>.Instance.onClickSetting();
        ((SettingPopup)PopupUI.popupStack[0]).onClickRanking();
        // After the sign-in is refused, the busy indicator must be hidden so that back still
        // works.
        Assert.False(CommonIndicatorManager.IsShowIndicator);
        back();
        Assert.Empty(PopupUI.popupStack);

        // Back with no popup open asks to quit, and a second back cancels without quitting.
        back();
        Assert.IsType<QuitPopup>(Assert.Single(PopupUI.popupStack));
        back();
        Assert.Empty(PopupUI.popupStack);
        Assert.False(StandIn.QuitRequested);

        back();
        // Confirming the quit popup requests the quit only after the 1.1 s run.
        PopupUI.popupStack[0].OnClickOK();
        StandIn.Run(1.1f);
        Assert.True(StandIn.QuitRequested);
    }

    [Fact]
    public void CasterShowsForAWhileAndAReadyAchievementLightsItsBadgeUntilClaimed()
    {
        TestGame.NewGame();
        LangPack.ChangeLangType(LangPack.LangType.ENG);
        var caster = UI_Singleton<CasterManager>.Instance;
        caster.Show(CasterTiriggerType.EmptyAction);
        Assert.Equal("Ready to race today?", caster.m_textLabel.text);
        Assert.True(caster.m_contentObject.activeSelf);
        // After 2.1 s the caster's content is hidden again.
        StandIn.Run(2.1f);
        Assert.False(caster.m_contentObject.activeSelf);

        var badges = UI_Singleton<BadgeManager>.Instance;
        Assert.False(badges.m_achievementBadge.activeSelf);
        var purchase = DH_Singleton<AchievementManager>.Instance.Datas.Find(a => a.Data.Type == AchievementType.CarPurchase);
        // Adding exactly the goal makes the achievement ready, which lights both the achievement
        // badge and the drop-down badge.
        DH_Singleton<AchievementManager>.Instance.AddAchievementValue(AchievementType.CarPurchase, purchase.GetGoal());
        Assert.True(badges.m_achievementBadge.activeSelf);
        Assert.True(badges.m_dropDownBadge.activeSelf);

        long diamonds = Wealth.Instance.Diamond;
        DH_Singleton<AchievementManager>.Instance.OnAllRewardAchievements();
        // Claiming all rewards adds this achievement's reward to diamonds and turns the badge off.
        Assert.Equal(diamonds + purchase.Data.RewardValue, Wealth.Instance.Diamond);
        Assert.False(badges.m_achievementBadge.activeSelf);
    }

    [Fact]
    public void PartHelpersWorkOnTitleSceneObjectsAndSignInOncePerDay()
    {
        StandIn.Reset();
        PlayerPrefs.DeleteAll();
        // Title is created directly rather than through a scene load, so no loader runs.
        var title = StandIn.CreateWithComponent(typeof(TitleUI), "Title");
        var logo = new GameObject("Title");
        logo.transform.SetParent(title.transform);
        StandIn.Run(0.2f);
        // A child named "Title" under the title root is hidden within 0.2 s.
        Assert.False(logo.activeSelf);
        var ext = UnityProxy.FindComponents<UISpriteExt>(title)[0];
        Assert.Equal("images/img_logo.prefab", ext.AtlasName);
        Assert.Null(ext.GetComponent<UISprite>());
        Assert.Equal(0, StandIn.ExceptionCount);

        bool first = false, second = true;
        // The first sign-in of the day succeeds. A second call on the same day reports false.
        SignIn.DoSignin(ok => first = ok);
        SignIn.DoSignin(ok => second = ok);
        Assert.True(first);
        Assert.False(second);
        // The day is stored as yyyy-MM-dd under "sign_" plus the device identifier.
        Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), PlayerPrefs.GetString("sign_" + SystemInfo.deviceUniqueIdentifier));
    }
}
