using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Shops and purchases, ads, upgrades, car guide and info, time attack, PvP, mailbox, notifications, standby.
public class ShopAndModeTests
{
    static T Make<T>() where T : Component
    {
        return StandIn.CreateWithComponent(typeof(T), typeof(T).Name).GetComponent<T>();
    }

    static RecordManager Records { get { return DH_Singleton<RecordManager>.Instance; } }

    [Fact]
    public void RewardedAdOffAndroidAnswersNoAndGrantsNothing()
    {
        TestGame.NewGame();
        bool? answer = null;
        // Off Android the callback has already run with false by the time the call returns.
        UI_Singleton<AdvertisementManager>.Instance.ShowRewardBasedVideo(5, ok => answer = ok);
        Assert.False(answer);

        long gold = Wealth.Instance.Gold;
        var cell = Make<OtherShopCell>();
        cell.Show(ShopTable.GetData(2));   // free gold for an ad
        // The ad cell pays only for a watched ad, so gold and the WatchAD record stay unchanged.
        cell.onClick();
        Assert.Equal(gold, Wealth.Instance.Gold);
        Assert.Equal(0, Records.Get(RecordType.WatchAD));

        // a watched ad is recorded and kept
        DH_Singleton<AdvertisementStorageManager>.Instance.WatchAd(5, 600);
        // WatchAd records the view, and the restart shows the count was saved.
        TestGame.Start();
        Assert.Equal(1, Records.Get(RecordType.WatchAD));
    }

    [Fact]
    public void ShopSellsForDiamondsOnlyWhenPaid()
    {
        TestGame.NewGame();
        var cell = Make<OtherShopCell>();
        cell.Show(ShopTable.GetData(1));   // gold bag: 20 diamonds for 5000 gold
        long gold = Wealth.Instance.Gold;
        // Spending every diamond makes the 20-diamond price unaffordable.
        Wealth.Instance.UseDiamond((int)Wealth.Instance.Diamond);
        cell.onClick();
        Assert.Equal(gold, Wealth.Instance.Gold);

        Wealth.Instance.AddDiamond(25);
        cell.onClick();
        // With 25 diamonds the bag is bought, giving 5000 gold and leaving 5 diamonds.
        Assert.Equal(gold + 5000, Wealth.Instance.Gold);
        Assert.Equal(5, Wealth.Instance.Diamond);
    }

    [Fact]
    public void InAppPurchaseAnsweredUnpaidGivesNothingAndPaidOncePays()
    {
        TestGame.NewGame();
        ShopData pack = ShopTable.GetData(12);   // starter pack, once per account
        var cell = Make<PackageShopCell>();
        cell.Show(pack);
        long gold = Wealth.Instance.Gold, dia = Wealth.Instance.Diamond;
        // With no paid receipt the click changes nothing, and the pack stays on offer.
        cell.onClick();
        Assert.Equal(gold, Wealth.Instance.Gold);
        Assert.True(DH_Singleton<ShopStorageManager>.Instance.Valid(pack));

        // the store's receipt check says paid: only this test makes it so
        var billing = VoxelBusters.DesignPatterns.SingletonPattern<BillingManager>.Instance;
        // ReceiptDelegate is private, so it is called by reflection with a true flag and a JSON
        // body whose success is true.
        typeof(BillingManager).GetMethod("ReceiptDelegate", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(billing, new object[] { true, new JSONObject(new Dictionary<string, object> { { "success", true } }) });
        // The starter pack pays 10000 gold and 100 diamonds.
        Assert.Equal(gold + 10000, Wealth.Instance.Gold);
        Assert.Equal(dia + 100, Wealth.Instance.Diamond);

        TestGame.Start();
        // Once bought, the pack is no longer valid after the restart.
        Assert.False(DH_Singleton<ShopStorageManager>.Instance.Valid(pack));
    }

    // The upgrade popup's prefab as the game holds it: a tab layer each for racer, parts, team and
    // other upgrades, each listing its cells.
    static void BuildUpgradePopup()
    {
        var prefab = Resources.Load<GameObject>("MR/Popup/UpgradePopup").GetComponent<UpgradePopup>();
        // The types come in pairs, each layer type followed by its cell type, so half the array's
        // length gives four layers.
        Type[] tabs = { typeof(RacerUpgradeLayer), typeof(RacerUprageCell), typeof(PartsUpgradeLayer), typeof(PartsUpagrdeCell),
            typeof(TeamUpgradeLayer), typeof(TeamUpgradeCell), typeof(OtherUpgradeLayer), typeof(OtherUpgradeCell) };
        prefab.m_layers = new UpgradeLayer[tabs.Length / 2];
        for (int i = 0; i < prefab.m_layers.Length; i++)
        {
            var go = new GameObject(tabs[2 * i].Name);
            // Children of the loaded prefab are copied into every popup instantiated from it, so
            // each popup gets these layers.
            go.transform.parent = prefab.transform;
            var list = go.AddComponent<CUIListView>();
            // The list's item prefab is loaded by the cell type's name under UI/.
            list.m_ItemPrefab = Resources.Load<GameObject>("UI/" + tabs[2 * i + 1].Name);
            prefab.m_layers[i] = (UpgradeLayer)go.AddComponent(tabs[2 * i]);
            // GetField with no binding flags finds public fields only, so m_ListView must be
            // public on each layer type.
            tabs[2 * i].GetField("m_ListView").SetValue(prefab.m_layers[i], list);
        }
    }

    // The first cell of the tab the popup's menu shows.
    static T Cell<T>(UpgradePopup popup, int tab) where T : Component
    {
        // GetComponentsInChildren skips inactive objects, so the tab is switched first to make its
        // cells active.
        popup.m_menu.OnChange(tab);
        return popup.GetComponentsInChildren<T>()[0];
    }

    [Fact]
    public void UpgradesAndGarageSlotsArePaidThroughTheirPopupsAndKept()
    {
        TestGame.NewGame();
        PopupUI.HideAllPopup();
        // Character 1 and 20 team-1 badges pay for the racer and team upgrades, 10 badges each.
        DH_Singleton<CharacterManager>.Instance.AddCharacter(1);
        Wealth.Instance.AddTeamBadge(1, 20);
        BuildUpgradePopup();
        UI_Singleton<GameUI>.Instance.onClickUpgrade();
        var popup = (UpgradePopup)PopupUI.popupStack.Last();
        // 0.6 seconds lets the popup finish opening so touches are accepted again.
        StandIn.Run(0.6f);
        Assert.True(UICamera.ValidTouch);
        Cell<RacerUprageCell>(popup, 0).onClickUpgrade();   // 1000 gold and 10 badges
        // 5000 starting gold less 1000 for the racer leaves 4000, and the 500 gear upgrade then
        // leaves 3500.
        Assert.Equal(4000, Wealth.Instance.Gold);
        Cell<PartsUpagrdeCell>(popup, 1).onClick();   // gear: 500 gold
        Assert.Equal(3500, Wealth.Instance.Gold);
        Cell<TeamUpgradeCell>(popup, 2).onClick();   // 10 badges
        Assert.Equal(0, Wealth.Instance.GetTeamBadge(1));

        // Seven slots with five unlocked: one unlock opens slot 5 and leaves slot 6 locked.
        CarTests.BuildGarage(7);
        CarSlot[] slots = UI_Singleton<GarageUI>.Instance.m_layers[0].m_slots;
        long dia = Wealth.Instance.Diamond;
        // Each unlock clicks the first locked slot, waits for the confirm popup to open, presses
        // OK and waits for it to close.
        Action unlock = () => { slots[Array.FindIndex(slots, s => s.isLock)].onClick(); StandIn.Run(0.3f); PopupUI.popupStack.Last().OnClickOK(); StandIn.Run(1f); };
        unlock();
        Assert.Equal(dia - ConfigTable.NormalGarageSlotDiaPrice, Wealth.Instance.Diamond);
        Assert.True(slots[6].isLock);
        bool rare = false;   // a team's first rare slot past its three is paid in gold
        // The rare slot's gold is added first, so paying it brings gold back to 3500.
        Wealth.Instance.AddGold(ConfigTable.RareGarageSlotGoldPrices[0]);
        PopupUI.ShowPopup(PopupType.UnlockGarageSlotPopup, new UnlockGarageSlotPopupData(() => rare = true, GarageType.Rare, 1));
        StandIn.Run(0.3f);
        PopupUI.popupStack.Last().OnClickOK();
        StandIn.Run(1f);
        // The popup's callback has run once OK was pressed and the slot paid.
        Assert.True(rare);
        Assert.Equal(3500, Wealth.Instance.Gold);

        Wealth.Instance.UseDiamond((int)Wealth.Instance.Diamond);
        // Auto merge needs diamonds and there are none, so its level stays 0 after the restart.
        Cell<OtherUpgradeCell>(popup, 3).onClick();   // auto merge, no diamonds: refused
        unlock();   // refused: the shop is offered instead
        // Instead of unlocking, the slot click leaves ShopInducePopup on top.
        Assert.Equal(PopupType.ShopInducePopup, PopupUI.popupStack.Last().popupType);
        Assert.True(slots[6].isLock);

        TestGame.Start();
        // The restart shows each paid upgrade kept at level 1 and the refused one at 0, with six
        // normal slots and 3500 gold.
        Assert.Equal(1, BuffManager.Instance.GetBuff(SkillType.Gear).EnchantLevel);
        Assert.Equal(0, BuffManager.Instance.GetBuff(SkillType.AutoFusion).EnchantLevel);
        Assert.Equal(1, DH_Singleton<CharacterManager>.Instance.GetCharacter(1).EnchantLevel);
        Assert.Equal(1, DH_Singleton<TeamBuffManager>.Instance.GetTeamBuff(1).EnchantLevel);
        Assert.Equal(6, DH_Singleton<MRUser>.Instance.GetGarageSlotCount(GarageType.Normal, 0));
        Assert.Equal(3500, Wealth.Instance.Gold);
    }

    [Fact]
    public void GarageSlotsStopAtTheMaximum()
    {
        TestGame.NewGame();
        for (int i = 0; i < 20; ++i)
            DH_Singleton<MRUser>.Instance.AddGarageSlot(GarageType.Rare, 1, false);
        Assert.Equal(Config.MAX_GARAGE_SLOT_COUNT, DH_Singleton<MRUser>.Instance.GetGarageSlotCount(GarageType.Rare, 1));
    }

    [Fact]
    public void CarGuidePaysDiamondsOnceForACollectedCar()
    {
        TestGame.NewGame();
        DH_Singleton<CarManager>.Instance.AddCar(1, -1, true);
        // The expected total already includes car 1's collect reward.
        long dia = Wealth.Instance.Diamond + CarTable.GetData(1).CollectRewardDia;
        Assert.False(Records.OnRewardCollectCar(CarTable.GetData(2)));   // not collected
        Assert.True(Records.OnRewardCollectCar(CarTable.GetData(1)));
        Assert.Equal(dia, Wealth.Instance.Diamond);

        TestGame.Start();
        // A second claim after the restart is refused and pays nothing.
        Assert.False(Records.OnRewardCollectCar(CarTable.GetData(1)));
        Assert.Equal(dia, Wealth.Instance.Diamond);
    }

    [Fact]
    public void ClosingAFirstRareCarsInfoOpensItsUnlockPopupThenTheTimeAttackOpening()
    {
        TestGame.NewGame();
        PopupUI.HideAllPopup();
        DH_Singleton<CarManager>.Instance.AddCar(201, -1, true);
        Car car = DH_Singleton<CarManager>.Instance.AddCar(101, -1, true);
        var popup = (CarInfoPopup)PopupUI.ShowPopup(PopupType.CarInfoPopup, new CarInfoPopupData(car, true));
        Assert.Equal("Blaze Runner", popup.m_carInfoUI.m_nameEngLabel.text);
        Assert.Equal(SkillTable.GetData(car.Data.SkillID).name_eng, popup.m_carInfoUI.m_skillEngNameLabel.text);
        popup.HideUI();
        // Each HideUI is followed by a second of time so the closing tween ends and the next popup
        // can open.
        StandIn.Run(1f);
        var unlock = Assert.IsType<UnlockCarInfoPopup>(Assert.Single(PopupUI.popupStack));
        Assert.Equal("Blaze Runner", unlock.m_nameEngLabel.text);
        unlock.HideUI();
        StandIn.Run(1f);
        Assert.Empty(PopupUI.popupStack);   // two rare cars: time attack still closed

        // A third rare car, 501, gets a different unlock popup, and closing that popup opens the
        // time attack popup.
        car = DH_Singleton<CarManager>.Instance.AddCar(501, -1, true);
        PopupUI.ShowPopup(PopupType.CarInfoPopup, new CarInfoPopupData(car, true)).HideUI();
        StandIn.Run(1f);
        Assert.IsType<UnlockNotTrackCarInfoPopup>(Assert.Single(PopupUI.popupStack)).HideUI();
        StandIn.Run(1f);
        Assert.Equal(PopupType.TimeAttackOpenPopup, Assert.Single(PopupUI.popupStack).popupType);
    }

    // Parts a scene object or prefab holds as children, which the stand-in leaves out.
    static T[] Parts<T>(Component parent, int count) where T : Component
    {
        var parts = new T[count];
        // Each part is a new object parented under the given component.
        for (int i = 0; i < count; i++)
            (parts[i] = Make<T>()).transform.parent = parent.transform;
        return parts;
    }

    static Transform[] Points(params float[] xs)
    {
        return Array.ConvertAll(xs, x => CarTests.Point(x, 0f));
    }

    [Fact]
    public void ATimeAttackRaceEndsInItsResultPopupAndAGradedFinishAdvancesTheFloor()
    {
        TestGame.NewGame();
        PopupUI.HideAllPopup();
        var league = DH_Singleton<TimeAttackLeagueManager>.Instance;
        TimeAttackLeagueData floor = league.GetProgressFloorData();
        // The floor's goal times are 90, 75 and 60: 95 misses all of them, 90 meets grade 0 and 60
        // meets grade 2.
        Assert.Equal(-1, floor.CheckSuccessGrade(95f));   // slower than every goal time (90/75/60)
        Assert.Equal(0, floor.CheckSuccessGrade(90f));
        Assert.Equal(2, floor.CheckSuccessGrade(60f));
        // One car for each of the three team tabs: teams 1, 2 and 5.
        foreach (int id in new[] { 101, 201, 501 })
            DH_Singleton<CarManager>.Instance.AddCar(id, -1, true);
        UnityEngine.SceneManagement.SceneManager.LoadScene("TimeAttackGameLayer");
        // The time attack scene: the floor's track (out and back along x), waiting points, car prefab, lights, race UI.
        var layer = Make<TimeAttackGameLayer>();
        var track = Make<TrackObject>();
        track.ID = floor.TimeAttackTrackID;
        track.StartingPointUI = Make<StartingPointUI>();
        var routes = Parts<BezierRoute>(track, 2);
        // Route 0 runs from x 0 to 1 and route 1 back, with control points at thirds, so each
        // route is straight.
        CarTests.SetField(routes[0], "controlPoints", Points(0, 1 / 3f, 2 / 3f, 1));
        CarTests.SetField(routes[1], "controlPoints", Points(1, 2 / 3f, 1 / 3f, 0));
        CarTests.SetField(track, "routes", routes);
        layer.m_trackObjects = new[] { track };
        // Waiting points at x -1, -2 and -3.
        layer.TimeAttackWaitingPoints = Points(-1, -2, -3);
        layer.m_carPrefabObject = Resources.Load<GameObject>("CarObject");
        TrafficLightsUI lights = layer.m_trafficLightsUI;
        lights.m_lightObjects = new[] { new GameObject("Red"), new GameObject("Yellow"), new GameObject("Green") };
        // The lights start hidden, and the end of their tween calls FinishedTweenPosition.
        lights.gameObject.SetActive(false);
        lights.m_tweenTransform.AddOnFinished(lights.FinishedTweenPosition);
        var ui = Make<TimeAttackGameUI>();
        ui.m_timeAttackTimerUI.m_cells = Parts<TimeAttackTimerTrophyCell>(ui, 3);
        ui.m_lapGrid.scrollViewItem = Resources.Load<GameObject>("LapTimeCell");
        // The popup prefabs: deck cells, reward cells and a tab of cars per team; the result's trophies.
        var start = Resources.Load<GameObject>("MR/Popup/TimeAttackStartPopup").GetComponent<TimeAttackStartPopup>();
        start.m_desckCells = Parts<SelectDeckCarCell>(start, 3);
        start.m_rewardCell = Parts<TimeAttackRewardCell>(start, 3);
        start.m_layers = Parts<TimeAttackStartLayer>(start, 3);
        for (int i = 0; i < 3; i++)
        {
            start.m_desckCells[i].Index = i;
            start.m_rewardCell[i].m_rewardCells = Parts<RewardCell>(start.m_rewardCell[i], 1);
            start.m_layers[i].TeamID = new[] { 1, 2, 5 }[i];
            start.m_layers[i].m_grid.scrollViewItem = Resources.Load<GameObject>("TimeAttackStartInventoryCell");
        }
        var success = Resources.Load<GameObject>("MR/Popup/TimeAttackResultSuccessPopup").GetComponent<TimeAttackResultSuccessPopup>();
        success.m_trophySpines = Parts<Spine.Unity.SkeletonAnimation>(success, 3);

        // Half a second lets the start popup open.
        StandIn.Run(0.5f);
        var popup = (TimeAttackStartPopup)Assert.Single(PopupUI.popupStack);
        for (int i = 0; i < 3; i++)
        {
            popup.m_menu.OnChange(i);
            // Each tab has a single inventory cell, and clicking it puts that team's car in the
            // deck.
            Assert.Single(popup.m_layers[i].GetComponentsInChildren<TimeAttackStartInventoryCell>()).onClick();
        }
        popup.onClickStart();
        // Twenty seconds covers all six laps and the result popup.
        StandIn.Run(20f);
        Assert.Equal("LAP [12f965]6[-]/6", ui.m_lapCountLabel.text);
        Assert.IsType<TimeAttackResultSuccessPopup>(Assert.Single(PopupUI.popupStack));
        // No exception was thrown while the race ran.
        Assert.Equal(0, StandIn.ExceptionCount);

        TestGame.Start();
        // The graded finish moved the progress floor to 2 and used the only ticket.
        Assert.Equal(2, league.GetProgressFloorData().id);
        league.CalculateValidCars();
        // Car 101 is no longer valid for the league after the race.
        Assert.False(league.ValidCar(101));
        Assert.Equal(0, Wealth.Instance.TimeAttackTicket);
        Assert.False(Wealth.Instance.UseTimeAttackTicket(1));

        Wealth.Instance.UseDiamond((int)Wealth.Instance.Diamond);
        // A reset costs TimeAttackTicketResetPrice diamonds: it is refused with none and succeeds
        // with exactly that price, making the reset count 1.
        Assert.False(Wealth.Instance.ResetTimeAttackTicket());   // no diamonds
        Wealth.Instance.AddDiamond(ConfigTable.TimeAttackTicketResetPrice);
        Assert.True(Wealth.Instance.ResetTimeAttackTicket());
        Assert.Equal(1, Wealth.Instance.TicketResetCount);
    }

    [Fact]
    public void PvpInfoCarriesDecksBuffsAndRacers()
    {
        TestGame.NewGame();
        TeamBuff team;
        // The NPC's info goes through the serializer and back: deck cars 101, 201 and 501, with
        // enchant level 5 on the second car's character and on the first car's gear.
        var npc = MRUtil.DeserializePvpInfoB(MRUtil.CreatePvpNpcPvpInfo(PvpNpcTable.GetData(2)), true, out team);
        Assert.Equal(new[] { 101, 201, 501 }, new[] { npc[0].Data.id, npc[1].Data.id, npc[2].Data.id });
        Assert.Equal(5, npc[1].Character.EnchantLevel);
        Assert.Equal(5, npc[0].BuffList.Buffs[SkillType.Gear].EnchantLevel);

        DH_Singleton<CharacterManager>.Instance.AddCharacter(1);
        DH_Singleton<CharacterManager>.Instance.AddCharacter(2);
        var deck = new Dictionary<int, Car> { { 0, DH_Singleton<CarManager>.Instance.AddCar(101, -1, true) },
            { 1, DH_Singleton<CarManager>.Instance.AddCar(102, -1, true) } };
        TeamBuff mine = DH_Singleton<TeamBuffManager>.Instance.GetTeamBuff(1);
        // Team buff 1 gets skill data 2 before it is serialized with the two-car deck.
        mine.SetSkillData(2);
        var mirror = MRUtil.DeserializePvpInfoB(MRUtil.CreatePvpInfoB(deck, BuffManager.Instance, mine), true, out team);
        Assert.Equal(102, mirror[1].Data.id);
        // With true passed, the deserialized cars are enemies, and the team buff returns as team 1
        // and active.
        Assert.True(mirror[1].isEnemy);
        Assert.Equal(1, team.ID);
        Assert.True(team.IsActive);
    }

    [Fact]
    public void PvpTicketsRefillToTheCapAndAreSpent()
    {
        TestGame.NewGame();
        for (int i = 0; i < 10; ++i)
            Wealth.Instance.RefreshPvpTicket();
        Assert.Equal(Config.CONST_MAX_PVP_TICKET, Wealth.Instance.PvpTicket);
        for (int i = 0; i < Config.CONST_MAX_PVP_TICKET; ++i)
            Assert.True(Wealth.Instance.UsePvpTicket(1));   // the first use from full restarts the refill timer
        // With every ticket spent, one more use is refused.
        Assert.False(Wealth.Instance.UsePvpTicket(1));

        TestGame.Start();
        Wealth.Instance.RefreshPvpTicket();
        // Straight after the restart the refill timer has not come due, so a refresh gives
        // nothing.
        Assert.Equal(0, Wealth.Instance.PvpTicket);
    }

    [Fact]
    public void MailboxPaysAMessageOnceAndDropsExpiredOnes()
    {
        TestGame.NewGame();
        // Two messages are saved that differ in id, value and expireTime; only the first is shown,
        // the second being expired.
        PlayerPrefs.SetString("SAVE_MESSAGE_KEY", MiniJSON.Json.Serialize(new List<object> {
            Mail(1, "Diamond", 30, "1/0/0/0"), Mail(2, "Diamond", 500, "0/0/0/0") }));
        var mail = DH_Singleton<MessageManager>.Instance;
        long dia = Wealth.Instance.Diamond;
        // The mailbox prefab's cell, which the stand-in leaves blank.
        Resources.Load<GameObject>("MR/Popup/MessagePopup").GetComponent<MessagePopup>().m_grid.scrollViewItem = Resources.Load<GameObject>("UI/MessageCell");
        UI_Singleton<GameUI>.Instance.onClickMessage();
        Assert.True(mail.isNew);
        // One frame lets the popup fill its grid.
        StandIn.Step(1f / 30f);
        var cell = Assert.Single(PopupUI.popupStack.Last().GetComponentsInChildren<MessageCell>());
        Assert.Equal("GM", cell.m_senderLabel.text);

        cell.onClick();
        // The second click pays nothing: the receive button is hidden and only 30 diamonds arrive.
        cell.onClick();
        Assert.False(cell.m_receiveButtonObject.activeSelf);
        Assert.Equal(dia + 30, Wealth.Instance.Diamond);
        bool? paid = null;
        // Receiving the paid message again answers false and pays nothing.
        mail.ReceiveMessage(mail.Messages[0], ok => paid = ok);
        Assert.False(paid);
        Assert.Equal(dia + 30, Wealth.Instance.Diamond);

        TestGame.Start();
        mail.GetMessages(null);
        // After the restart the mail is no longer new.
        Assert.False(mail.isNew);
    }

    static Dictionary<string, object> Mail(int id, string type, int value, string expire)
    {
        return new Dictionary<string, object> { { "id", id }, { "text", new List<object> { "hi" } }, { "sender", "GM" },
            { "itemType", type }, { "itemId", 0 }, { "itemValue", value }, { "expireTime", expire }, { "accepted", false } };
    }

    [Fact]
    public void PauseSchedulesDaytimeNotificationsAndResumeCancelsThem()
    {
        TestGame.NewGame();
        var service = VoxelBusters.NativePlugins.NPBinding.NotificationService;
        Assert.NotNull(UI_Singleton<UIManager>.Instance);   // the UI root hears pause and resume
        int expected = 0;
        // Counts how many of the two times, 6 and 12 hours ahead, fall strictly between 10 and 21
        // o'clock. At 08:00 both 14 and 20 count, giving 2; at 20:00 neither 02 nor 08 does.
        foreach (int hours in new[] { 6, 12 })
        {
            int hour = DateTime.Now.AddHours(hours).Hour;
            if (10 < hour && hour < 21) expected++;
        }
        // Pausing schedules the daytime notifications, and resuming clears them.
        StandIn.Pause(true);
        Assert.Equal(expected, service.ScheduledLocalNotifications.Count);
        StandIn.Pause(false);
        Assert.Empty(service.ScheduledLocalNotifications);

        PlayerPrefsManager.SetServerPush(false);
        // With server push off, pausing schedules nothing.
        StandIn.Pause(true);
        PlayerPrefsManager.SetServerPush(true);
        Assert.Empty(service.ScheduledLocalNotifications);
    }

    [Fact]
    public void StandbyModeOpensAfterAnHourWithoutAction()
    {
        TestGame.NewGame();
        var standby = DH_Singleton<StandbyModeManager>.Instance;
        UIManager ui = UI_Singleton<UIManager>.Instance;
        // GoBackState counts as an action and restarts the idle hour.
        ui.GoBackState();
        StandIn.Step(3000f);
        Assert.False(standby.IsStandbyMode);
        ui.GoBackState();   // an action restarts the hour
        StandIn.Step(1000f);
        Assert.False(standby.IsStandbyMode);
        // 1000 + 2700 = 3700 seconds since the last action passes the hour of 3600, so standby
        // opens with its popup on top.
        StandIn.Step(2700f);
        Assert.True(standby.IsStandbyMode);
        Assert.IsType<StandbyModePopup>(PopupUI.popupStack[PopupUI.popupStack.Count - 1]);
    }
}
