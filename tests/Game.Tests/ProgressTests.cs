/*
 * Checks the player-progress singletons by changing state through their methods and asserting on
 * gold, diamonds, levels and timers. It then restarts with TestGame.Start to confirm that each
 * value was saved. Time-based features are set up by writing a past time into PlayerPrefs before a
 * restart, as GoldAfterAway and AttendedYesterday do, and StandIn.Step lets a first frame run. The
 * User and Wealth getters read the current singleton on each use.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Player progress: level-up, time buffs, offline reward, tracks, team buffs, drone and sponsor, quests, achievements, attendance.
public class ProgressTests
{
    static MRUser User { get { return DH_Singleton<MRUser>.Instance; } }
    static Wealth Wealth { get { return Wealth.Instance; } }

    [Fact]
    public void LevelUpPaysGoldCashAndItsRewardPool()
    {
        TestGame.NewGame();
        long gold = Wealth.Gold, diamond = Wealth.Diamond;
        // Nine exp is one short of the ten level 1 needs, so nothing is paid.
        User.AddExp(9);
        Assert.Equal(0, User.Level);
        Assert.Equal(gold, Wealth.Gold);

        User.AddExp(1);                     // level 1: 500 gold + pool 11 (1000 gold)
        Assert.Equal(gold + 1500, Wealth.Gold);
        int stored = DH_Singleton<StorageManager>.Instance.GetStorageCount();
        User.AddExp(20);                    // level 2: 1000 gold, 5 cash + pool 12 (two car boxes, stored: no garage slot here)
        Assert.Equal(stored + 2, DH_Singleton<StorageManager>.Instance.GetStorageCount());
        // Level 2 took 20 exp and level 3 takes 40, so 43 leaves 3 exp over.
        User.AddExp(43);                    // level 3: 1500 gold + pool 13 (20 diamonds, a track slot)
        Assert.Equal(3, User.Level);
        Assert.Equal(3, User.Exp);
        // 500 plus the pool's 1000 at level 1, 1000 at level 2 and 1500 at level 3 come to 4000
        // gold.
        Assert.Equal(gold + 500 + 1000 + 1000 + 1500, Wealth.Gold);
        // 5 cash at level 2 and 20 diamonds at level 3 add up to 25.
        Assert.Equal(diamond + 25, Wealth.Diamond);
        Assert.Equal(4, DH_Singleton<TrackManager>.Instance.GetTrack(1).FreeTrackSlotCount);

        TestGame.Start();
        Assert.Equal(3, User.Level);
        Assert.Equal(3, User.Exp);
        Assert.Equal(diamond + 25, Wealth.Diamond);
        Assert.Equal(4, DH_Singleton<TrackManager>.Instance.GetTrack(1).FreeTrackSlotCount);
    }

    [Fact]
    public void SpeedUpDoublesCarSpeedAndBothBoostsOutlastARestart()
    {
        TestGame.NewGame();
        Car car = DH_Singleton<CarManager>.Instance.AddCar(1);
        var route = StandIn.CreateWithComponent(typeof(BezierRoute), "Route").GetComponent<BezierRoute>();
        route.DistanceRate = 1f;
        Track track = DH_Singleton<TrackManager>.Instance.selectTrack;
        float speed = car.GetBezierRouteSpeed(route, track, true);
        Assert.False(User.isSpeedUp());
        Assert.False(User.isDoubleGoldBuff());

        Assert.True(User.AddSpeedUpTime(Config.SPEED_UP_SEC));
        // The doubled speed is a float, so it is compared to four decimal places.
        Assert.Equal(speed * 2, car.GetBezierRouteSpeed(route, track, true), 4);
        User.AddDoubleGoldBuffTime(600);
        User.AddDoubleGoldBuffTime(600);
        // Two 600-second buffs stack to about 1200 seconds; the range allows for time passing
        // during the test.
        Assert.InRange((User.DoubleGoldBuffEndTime - DateTime.Now).TotalSeconds, 1190, 1200);

        TestGame.Start();
        Assert.True(User.isSpeedUp());
        Assert.True(User.isDoubleGoldBuff());
    }

    [Fact]
    public void SpeedUpStacksUpToItsLimit()
    {
        TestGame.NewGame();
        for (int i = 0; i < Config.MAX_SPEED_UP_COUNT; i++)
            Assert.True(User.AddSpeedUpTime(Config.SPEED_UP_SEC));
        Assert.False(User.validSpeedUp());
        DateTime end = User.SpeedUpEndTime;
        // A refused add returns false and leaves the end time unchanged.
        Assert.False(User.AddSpeedUpTime(Config.SPEED_UP_SEC));
        Assert.Equal(end, User.SpeedUpEndTime);
    }

    // Saves the quit time as the app does on pause, then starts the Game scene on it.
    static long GoldAfterAway(TimeSpan away)
    {
        // Both the first-enter flag and the quit time are written before the Game scene starts and
        // reads them.
        PlayerPrefs.SetInt(Config.SAVE_FIRST_ENTER_GAME_KEY, 1);
        PlayerPrefs.SetString(Config.SAVE_QUIT_TIME_KEY, (DateTime.Now - away).ToString());
        long gold = Wealth.Gold;
        TestGame.Start();
        // Gold is read after one 30th of a second, one frame into the scene.
        StandIn.Step(1f / 30f);
        return Wealth.Gold - gold;
    }

    [Fact]
    public void OfflineRewardPaysForTimeAwayAtStart()
    {
        TestGame.NewGame();
        // an hour at the least gold per second (1) and the offline buff's base rate 0.1
        Assert.Equal(360, GoldAfterAway(TimeSpan.FromHours(1)));
        // Once paid, the offline reward is no longer valid.
        Assert.False(User.ValidOfflineReward());

        // the rate kept for the reward is the highest reached, through a drop and a smaller rise
        User.SaveHighGoldPerSec(50f);
        User.SaveHighGoldPerSec(10f);
        User.SaveHighGoldPerSec(30f);
        Assert.Equal(50f, User.HighGoldPerSec);
    }

    [Fact]
    public void OfflineRewardNoneUnderFiveMinutesAndCappedAtTwelveHours()
    {
        TestGame.NewGame();
        // Four minutes pays nothing. Twenty hours pays the same as twelve: 12 × 3600 s × 1 gold/s
        // × 0.1 = 4320.
        Assert.Equal(0, GoldAfterAway(TimeSpan.FromMinutes(4)));
        Assert.Equal(12 * 3600 / 10, GoldAfterAway(TimeSpan.FromHours(20)));
    }

    [Fact]
    public void TrackUpgradesAndSlotArePaidAndSaved()
    {
        TestGame.NewGame();
        var tracks = DH_Singleton<TrackManager>.Instance;
        Track track = tracks.selectTrack;
        Assert.Equal(1, track.Data.id);
        Car car = DH_Singleton<CarManager>.Instance.AddCar(1);
        int lapGold = car.GetTrackFinishGold();
        long gold = Wealth.Gold;

        // Each enchant is paid with Wealth.Use first: 100, then 10, which together make the 110
        // drop. The slot added with false costs no gold here.
        Assert.True(Wealth.Use(track.Data.UpgradeWealthType, track.Data.TeamID, track.GetEnchantGoldPrice()));
        Assert.True(track.EnchantGold());
        Assert.True(Wealth.Use(track.Data.UpgradeWealthType, track.Data.TeamID, track.GetEnchantTeamBadgePrice()));
        Assert.True(track.EnchantTeamBadge());
        tracks.AddTrackSlot(1, false);
        Assert.Equal(gold - 100 - 10, Wealth.Gold);
        // The enchants add one gold to each lap.
        Assert.Equal(lapGold + 1, car.GetTrackFinishGold());
        Assert.Equal(150, track.GetEnchantGoldPrice());
        // The chosen track is saved too, so track 2 is selected after the restart.
        tracks.SelectTrack(2);

        TestGame.Start();
        Assert.Equal(2, tracks.selectTrack.Data.id);
        track = tracks.GetTrack(1);
        // Expects gold level 1 with value 6, team badge level 1 with value 2, and one paid slot.
        Assert.Equal(new[] { 1, 6, 1, 2, 1 }, new[] { track.GoldLevel, track.GoldValue, track.TeamBadgeLevel, track.TeamBadgeValue, track.PayTrackSlotCount });
    }

    [Fact]
    public void PaidTrackSlotsStopAtTheLimit()
    {
        TestGame.NewGame();
        Track track = DH_Singleton<TrackManager>.Instance.GetTrack(1);
        // The loop runs one past the limit, and the extra add is ignored.
        for (int i = 0; i <= Config.MAX_TRACK_PAY_SLOT; i++)
            DH_Singleton<TrackManager>.Instance.AddTrackSlot(1, false);
        Assert.Equal(Config.MAX_TRACK_PAY_SLOT, track.PayTrackSlotCount);
        Assert.False(track.ValidBuyTrackSlot(false));
    }

    [Fact]
    public void TeamBuffActiveFromTwoTeamCarsRaisesLapGold()
    {
        TestGame.NewGame();
        Car car = DH_Singleton<CarManager>.Instance.AddCar(201, -1, false, 0);   // team 2: TeamIncreaseGold
        int lapGold = car.GetTrackFinishGold();
        var buffs = DH_Singleton<TeamBuffManager>.Instance;

        // ProcessingData takes a team id and its car count: one car leaves the buff off, three
        // turn it on.
        buffs.ProcessingData(2, 1);
        Assert.Empty(buffs.GetActiveTeamBuffs());
        buffs.ProcessingData(2, 3);
        TeamBuff buff = Assert.Single(buffs.GetActiveTeamBuffs());
        Assert.Equal(2, buff.ID);
        Assert.Equal(0.06f, buff.Skill.Rate, 4);     // base 0.05 + 0.01 for the third car
        // The buffed lap gold is floored, so it is lap gold × 1.06 rounded down.
        Assert.Equal(Mathf.FloorToInt(lapGold * (1f + buff.Skill.Rate)), car.GetTrackFinishGold());

        // Clear turns the team buffs off, and lap gold goes back to the plain amount.
        buffs.Clear();
        Assert.Empty(buffs.GetActiveTeamBuffs());
        Assert.Equal(lapGold, car.GetTrackFinishGold());
    }

    [Fact]
    public void DroneBonusBoughtWithDiamondsAndSponsorCarSaved()
    {
        TestGame.NewGame();
        long diamond = Wealth.Diamond;
        Wealth.AddDiamond(150);
        var drone = (DronePopup)PopupUI.ShowPopup(PopupType.DronePopup);
        // Each payment costs 100 diamonds. 150 pays once and leaves 50, too few for the second, so
        // the buff lasts about 600 seconds, not 1200.
        drone.onClickPay();
        drone.onClickPay();                 // 50 left: refused
        Assert.Equal(diamond + 50, Wealth.Diamond);
        Assert.InRange((User.DoubleGoldBuffEndTime - DateTime.Now).TotalSeconds, 590, 600);

        int cars = DH_Singleton<CarManager>.Instance.Cars.Count;
        var sponsor = (SponsorPopup)PopupUI.ShowPopup(PopupType.SponsorPopup);
        sponsor.onClickAd();                // no rewarded ad off Android: nothing given
        Assert.Equal(cars, DH_Singleton<CarManager>.Instance.Cars.Count);

        int id = ConfigTable.SponsorLowDropCarIds[0];
        // The sponsor car is added directly, because the ad gives nothing here, and the sponsor
        // time is saved for the reload.
        DH_Singleton<CarManager>.Instance.AddCar(id, -1, true);
        User.SaveSponsorTime();
        TestGame.Start();
        Assert.Contains(DH_Singleton<CarManager>.Instance.Cars, c => c.Data.id == id);
        var reloaded = new MRUser();        // as a new run reads it
        reloaded.LoadSponsorTime();
        Assert.InRange((DateTime.Now - reloaded.LastSponsorGainRewardTime).TotalSeconds, 0, 60);
    }

    [Fact]
    public void QuestRewardPaidOnceAndChainMovesOn()
    {
        TestGame.NewGame();
        var quests = DH_Singleton<QuestManager>.Instance;
        Assert.Equal(1, quests.CurrentQuestData.id);     // buy 5 cars
        // Fusion progress does not count toward the purchase quest. Four purchases are one short
        // of the goal, so the reward is refused.
        quests.AddQuestValue(QuestType.CarFusion, 5);
        quests.AddQuestValue(QuestType.CarPurchase, 4);
        long gold = Wealth.Gold;
        quests.OnReward();
        Assert.Equal(1, quests.CurrentQuestData.id);
        Assert.Equal(4, quests.CurrentValue);

        // Three more purchases would make 7, but the value stops at the goal of 5.
        quests.AddQuestValue(QuestType.CarPurchase, 3);
        Assert.Equal(5, quests.CurrentValue);
        quests.OnReward();
        // The second call pays nothing: 500 gold is paid once, and the chain moves to quest 2 at
        // value 0.
        quests.OnReward();
        Assert.Equal(gold + 500, Wealth.Gold);
        Assert.Equal(2, quests.CurrentQuestData.id);
        Assert.Equal(0, quests.CurrentValue);

        TestGame.Start();
        Assert.Equal(2, DH_Singleton<QuestManager>.Instance.CurrentQuestData.id);
    }

    [Fact]
    public void AchievementsClaimAllPaysEveryLevelReachedAndGoalGrows()
    {
        TestGame.NewGame();
        var achievements = DH_Singleton<AchievementManager>.Instance;
        long diamond = Wealth.Diamond;
        achievements.AddAchievementValue(AchievementType.CarPurchase, 9);
        Assert.False(achievements.IsRewardAchievement());
        // 9 then 21 make 30 purchases, which meets the goals of 10 and 30 but not 60.
        achievements.AddAchievementValue(AchievementType.CarPurchase, 21);
        Assert.True(achievements.IsRewardAchievement());

        achievements.OnAllRewardAchievements();   // goal 10 then 30 met, 60 not
        achievements.OnAllRewardAchievements();
        // Across both calls, 10 diamonds are paid.
        Assert.Equal(diamond + 10, Wealth.Diamond);

        // the save still holds an achievement that the table no longer has
        string saved = PlayerPrefs.GetString(Config.SAVE_ACHIEVEMENTS_KEY, "[]");
        // Puts an entry the table lacks in place of the array's opening bracket, and the restart
        // must still load the rest.
        PlayerPrefs.SetString(Config.SAVE_ACHIEVEMENTS_KEY, "[{\"ID\":999,\"Value\":0,\"Level\":0,\"Status\":\"Progress\"}," + saved.Substring(1));
        TestGame.Start();
        Achievement buyer = DH_Singleton<AchievementManager>.Instance.Datas.Single(a => a.Data.Type == AchievementType.CarPurchase);
        // The claimed levels carry over: the next goal is 60 and the status is back to Progress.
        Assert.Equal(60, buyer.GetGoal());
        Assert.Equal(Achievement.Status.Progress, buyer.status);
    }

    // The player last attended yesterday, on day index `index`.
    static AttendanceManager AttendedYesterday(int index)
    {
        TestGame.NewGame();
        // Yesterday's date and a day index make attendance due again on the restart.
        PlayerPrefs.SetString(Config.SAVE_ATTENDANCE_KEY, DateTime.Now.AddDays(-1).ToString());
        PlayerPrefs.SetInt(Config.SAVE_ATTENDANCE_INDEX_KEY, index);
        TestGame.Start();
        return DH_Singleton<AttendanceManager>.Instance;
    }

    [Fact]
    public void AttendancePaysTheDaysRewardOnceADay()
    {
        AttendanceManager attendance = AttendedYesterday(1);
        Assert.True(attendance.Valid);
        long diamond = Wealth.Diamond;
        // The test pays the pool for the current index itself (1, the second day); OnReward adds
        // no diamonds of its own and records the day.
        MRUtil.ReceiveRewardPool(RewardPoolTable.GetData(ConfigTable.AttendanceRewardPoolIds[attendance.Index]), 1, 0);
        attendance.OnReward();
        Assert.Equal(diamond + 10, Wealth.Diamond);     // day 2: 10 diamonds

        TestGame.Start();
        // After the restart the day is taken, and the index has moved from 1 to 2.
        Assert.False(attendance.Valid);
        Assert.Equal(2, attendance.Index);
    }

    [Fact]
    public void AttendanceWeekStartsOverAfterDaySeven()
    {
        // A player whose saved index is 7 starts the week again at 0.
        Assert.Equal(0, AttendedYesterday(7).Index);
    }
}
