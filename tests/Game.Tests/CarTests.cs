using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 7-13: buying, merging, moving and selling cars, racing laps, car boxes and overflow storage.
public class CarTests
{
    /// <summary>
    /// Reads CarManager.Instance on every use rather than caching it, so the getter follows
    /// whatever instance is current after a restart.
    /// </summary>
    static CarManager Cars { get { return CarManager.Instance; } }

    // The scene's normal garage: one layer of car slots in GarageUI, which the stand-in leaves empty.
    internal static void BuildGarage(int count)
    {
        var layer = StandIn.CreateWithComponent(typeof(GarageLayer), "NormalGarage").GetComponent<GarageLayer>();
        layer.GarageType = GarageType.Normal;
        layer.m_slots = new CarSlot[count];
        for (int i = 0; i < count; i++)
        {
            layer.m_slots[i] = StandIn.CreateWithComponent(typeof(CarSlot), "Slot" + i).GetComponent<CarSlot>();
            layer.m_slots[i].SlotIndex = i;
        }
        UI_Singleton<GarageUI>.Instance.m_layers = new[] { layer };
        // Init runs last, after every slot has its index and GarageUI holds the layer, so it sees
        // a finished garage.
        layer.Init();
    }

    // The scene's alert labels (Normal, Warning), which the stand-in leaves empty.
    static UILabel[] BuildAlerts()
    {
        var alerts = UI_Singleton<AlertManager>.Instance;
        // Order matters: the Warning label is picked by casting AlertType.Warning to an index, so
        // Normal stays first and Warning second.
        alerts.m_labels = new[] { new GameObject("Normal").AddComponent<UILabel>(), new GameObject("Warning").AddComponent<UILabel>() };
        alerts.m_objects = alerts.m_labels.Select(l => l.gameObject).ToArray();
        return alerts.m_labels;
    }

    internal static void SetField(object target, string name, object value)
    {
        // Finds only non-public instance fields declared on the runtime type, not private fields
        // of a base class; a wrong name makes GetField return null and SetValue throw.
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    internal static Transform Point(float x, float y)
    {
        var t = new GameObject("Point").transform;
        t.position = new Vector3(x, y, 0f);
        return t;
    }

    [Fact]
    public void BuyingACarPaysThePriceFillsTheNextSlotAndRaisesThePrice()
    {
        TestGame.NewGame();
        UI_Singleton<GameUI>.Instance.onClickBuyCar();

        // A new game has 5000 gold, and the restart check shows the base price is 100, so one
        // purchase leaves 4900 and the price steps to 125.
        Assert.Equal(5000 - ConfigTable.BaseCarPurchasePrice, Wealth.Instance.Gold);
        Assert.Equal(new[] { 0, 1 }, Cars.Cars.Select(c => c.SlotIndex));
        // The starting car holds slot 0, so the bought tier-1 car takes slot 1.
        Assert.Equal(1, Cars.Cars[1].Data.id);
        Assert.Equal(125, RecordManager.Instance.CarPurchasePrice);

        // The restart reloads from the save, so gold, car count and price must all have been
        // stored.
        TestGame.Start();
        Assert.Equal(4900, Wealth.Instance.Gold);
        Assert.Equal(2, Cars.Cars.Count);
        Assert.Equal(125, RecordManager.Instance.CarPurchasePrice);
    }

    [Fact]
    public void ShortGoldOrAFullGarageBuysNothing()
    {
        TestGame.NewGame();
        var game = UI_Singleton<GameUI>.Instance;
        UILabel warning = BuildAlerts()[(int)AlertType.Warning];
        // Leaves 99 gold, one short of the 100 price.
        Wealth.Instance.UseGold(Wealth.Instance.Gold - 99);
        game.onClickBuyCar();
        Assert.Equal(99, Wealth.Instance.Gold);
        Assert.Single(Cars.Cars);
        Assert.Equal(LangPack.Get("AlertWarningLackGold"), warning.text);

        Wealth.Instance.AddGold(1000);
        // These four tier-1 cars and the starting one fill the five normal slots, so the second
        // buy fails on space though 1099 gold would pay for it.
        for (int i = 0; i < 4; i++)
            Cars.AddCar(1);
        game.onClickBuyCar();
        Assert.Equal(1099, Wealth.Instance.Gold);
        Assert.Equal(5, Cars.Cars.Count);
        // Neither refused buy moves the price off 100.
        Assert.Equal(100, RecordManager.Instance.CarPurchasePrice);
        Assert.Equal(LangPack.Get("AlertWarningNormalGarageSlot"), warning.text);
    }

    [Fact]
    public void MergingTwoCarsOfATierLeavesOneOfTheNextTierAndAddsItsExp()
    {
        TestGame.NewGame();
        Car a = Cars.Cars[0], b = Cars.AddCar(1);
        bool tierUp;
        Car merged = Cars.MergeCar(a, b, true, out tierUp);

        Assert.Equal(2, merged.Data.id);
        // The merged car takes the first car's slot, and both inputs leave the list.
        Assert.Equal(a.SlotIndex, merged.SlotIndex);
        Assert.Equal(new[] { merged }, Cars.Cars);
        Assert.Equal(CarTable.GetData(2).MergeExp, MRUser.Instance.Exp);

        TestGame.Start();
        Assert.Equal(2, Cars.Cars.Single().Data.id);
    }

    [Fact]
    public void TheLastNormalTierMergesIntoARareCarUnlessTheRareGarageIsFull()
    {
        TestGame.NewGame();
        BuildAlerts();
        bool tierUp;
        // Two tier-10 cars, the last normal tier, merge into the first id in FirstMergeRareCarIds.
        Car rare = Cars.MergeCar(Cars.AddCar(10), Cars.AddCar(10), true, out tierUp);
        Assert.Equal(ConfigTable.FirstMergeRareCarIds[0], rare.Data.id);
        Assert.Equal(GarageType.Rare, rare.Data.Type);

        // Team 1 holds three rare cars, its slot count: no rare result has room, and a top rare car has no next tier.
        Car king1 = Cars.AddCar(102), king2 = Cars.AddCar(102);
        Assert.Equal(MRUser.Instance.GetGarageSlotCount(GarageType.Rare, 1), Cars.GetCarCount(GarageType.Rare, 1));
        Car ten1 = Cars.AddCar(10), ten2 = Cars.AddCar(10);
        // Both merges return null and leave all six cars: the starting car, the rare car, two
        // tier-102 cars and two tier-10 cars.
        Assert.Null(Cars.MergeCar(ten1, ten2, true, out tierUp));
        Assert.Null(Cars.MergeCar(king1, king2, true, out tierUp));
        Assert.Equal(6, Cars.Cars.Count);
    }

    [Fact]
    public void QuickMergeMergesTheLowestTierWithTwoWaitingCars()
    {
        TestGame.NewGame();
        // Six cars are coming, so one more normal slot is bought first.
        MRUser.Instance.AddGarageSlot(GarageType.Normal);
        // With the starting car racing, only one tier-1 car waits, too few to pair.
        Cars.Cars[0].SetStatus(CarStatus.Play);
        foreach (int id in new[] { 1, 2, 2, 10, 10 })
            Cars.AddCar(id);

        // The racing tier-1 car does not count, nor does the last normal tier.
        int fusionID = Cars.GetValidFusionCarID();
        Assert.Equal(2, fusionID);
        Car[] pair = Cars.Cars.Where(c => c.Data.id == fusionID && c.Status == CarStatus.Wait).ToArray();
        bool tierUp;
        Assert.Equal(3, Cars.MergeCar(pair[0], pair[1], true, out tierUp).Data.id);
        // After the tier-2 pair becomes one tier-3 car, only tier 10 still has two waiting cars,
        // and it is excluded, so the answer is -1.
        Assert.Equal(-1, Cars.GetValidFusionCarID());

        Cars.Cars[0].SetStatus(CarStatus.Wait);
        // Back to waiting, the starting car pairs with the other tier-1 car.
        Assert.Equal(1, Cars.GetValidFusionCarID());
    }

    [Fact]
    public void MovedSwappedAndSoldCarsAreSavedAndTheSaleIsPaid()
    {
        TestGame.NewGame();
        Car a = Cars.Cars[0], b = Cars.AddCar(2);
        // Moving the starting car to slot 4 frees slot 0, which GetEmptySlot then reports as the
        // first empty normal slot.
        a.SetSlotIndex(4);
        Cars.SaveCarData();
        Assert.Equal(0, Cars.GetEmptySlot(GarageType.Normal, 0, false));
        // The two cars trade places: the tier-2 car goes to slot 4 and the starting car to slot 1.
        b.SetSlotIndex(4);
        a.SetSlotIndex(1);
        Cars.SaveCarData();

        TestGame.Start();
        Assert.Equal(new[] { (1, 1), (2, 4) }, Cars.Cars.Select(c => (c.Data.id, c.SlotIndex)).OrderBy(p => p.Item1));

        Car sold = Cars.Cars.First(c => c.Data.id == 2);
        // The test pays the sell price itself before RemoveCar, and the restart checks that both
        // the gold and the removal were saved.
        Wealth.Instance.AddGold(sold.Data.SellGold);
        Cars.RemoveCar(sold);

        TestGame.Start();
        Assert.Equal(5000 + CarTable.GetData(2).SellGold, Wealth.Instance.Gold);
        Assert.Equal(1, Cars.Cars.Single().Data.id);

        // the save still holds a car that the table no longer has
        PlayerPrefs.SetString(Config.SAVE_CAR_KEY, "[{\"ID\":999,\"SlotIndex\":3,\"UniqueKey\":99,\"StatGrade\":-1}," + PlayerPrefs.GetString(Config.SAVE_CAR_KEY).Substring(1));
        TestGame.Start();
        Cars.SaveCarData();
        TestGame.Start();
        // After a load, a resave and another load, only the tier-1 car remains, so the unknown
        // entry was not kept.
        Assert.Equal(1, Cars.Cars.Single(c => c.Data).Data.id);
    }

    [Fact]
    public void ARacingCarLapsTheTrackInRouteOrderAndEachLapPaysItsFinishGold()
    {
        TestGame.NewGame();
        // Two straight routes of the selected track: out along x and back.
        var track = StandIn.CreateWithComponent(typeof(TrackObject), "Track").GetComponent<TrackObject>();
        track.ID = TrackManager.Instance.selectTrack.Data.id;
        var routes = new BezierRoute[2];
        for (int i = 0; i < routes.Length; i++)
        {
            routes[i] = StandIn.CreateWithComponent(typeof(BezierRoute), "Route" + i).GetComponent<BezierRoute>();
            // Route 0 gets points at x 0, 1/3, 2/3, 1 and route 1 gets 1, 2/3, 1/3, 0, so each
            // route is a straight Bezier and the two join end to end.
            float from = i, to = 1 - i;
            SetField(routes[i], "controlPoints", new[] { Point(from, 0), Point((2 * from + to) / 3, 0), Point((from + 2 * to) / 3, 0), Point(to, 0) });
        }
        SetField(track, "routes", routes);
        track.Init();

        Car car = Cars.Cars[0];
        int finishGold = car.GetTrackFinishGold();
        // One lap's time is the gold a lap pays divided by the track's gold per second with this
        // car.
        float lapTime = finishGold / track.GetTrackGoldPerSecWithCar(car);
        var goals = new List<int>();
        var entered = new List<int>();
        var follow = StandIn.CreateWithComponent(typeof(BezierFollow), "CarObject").GetComponent<BezierFollow>();
        follow.Play(track, car, 0.5f);
        // Each goal callback pays the lap's gold, so the gold check counts finished laps.
        follow.SetGoalInAction(n => { goals.Add(n); Wealth.Instance.AddGold(car.GetTrackFinishGold()); }, 0, 0.5f);
        follow.OnChangeRoute = entered.Add;

        // Three and a half laps fire three goals. Starting on route 0, the car enters route 1 and
        // route 0 in turn seven times and ends half way through a fourth lap.
        StandIn.Run(3.5f * lapTime);
        Assert.Equal(new[] { 1, 2, 3 }, goals);
        Assert.Equal(new[] { 1, 0, 1, 0, 1, 0, 1 }, entered);
        Assert.Equal(5000 + 3 * finishGold, Wealth.Instance.Gold);
    }

    [Fact]
    public void FinishGoldIsTheCarsGoldPlusTheTracksAndDoublesUnderTheDoubleGoldBuff()
    {
        TestGame.NewGame();
        Car car = Cars.Cars[0];
        // Lap gold is the car's own gold plus the track's gold value; a 60-second double gold buff
        // doubles it.
        int gold = car.Gold + TrackManager.Instance.selectTrack.GoldValue;
        Assert.Equal(gold, car.GetTrackFinishGold());

        MRUser.Instance.AddDoubleGoldBuffTime(60);
        Assert.Equal(2 * gold, car.GetTrackFinishGold());
    }

    [Fact]
    public void ADueCarBoxDropsIntoAFreeSlotAndOpensIntoACarOfItsRewardList()
    {
        TestGame.NewGame();
        // The drop time is set two minutes back, and the run goes one second past the normal drop
        // time, so a box falls on the first check.
        PlayerPrefs.SetString(Config.SAVE_DROP_CAR_BOX_TIME_KEY, DateTime.Now.AddMinutes(-2).ToString());
        TestGame.Start();
        // The garage is built after the restart, giving the box slots to land in.
        BuildGarage(6);

        StandIn.Run(Config.DROP_CAR_BOX_NORMAL_TIME_SEC + 1);
        CarBox box = CarBoxManager.Instance.CarBoxs.Single();
        // Slot 0 holds the starting car, so the box lands in slot 1.
        Assert.Equal(1, box.SlotIndex);

        StandIn.Run(Config.AUTO_OPEN_CAR_BOX_SEC);
        Assert.Empty(CarBoxManager.Instance.CarBoxs);
        Car car = Cars.Cars.Single(c => c.SlotIndex == 1);
        // The box object is still held after opening, so its reward list can be checked.
        Assert.Contains(car.Data.id, box.Data.RewardCarIDs);

        TestGame.Start();
        Assert.Empty(CarBoxManager.Instance.CarBoxs);
        Assert.Equal(2, Cars.Cars.Count);
    }

    [Fact]
    public void OverflowCarsAndBoxesAreStoredAndLaterDrainedIntoFreeSlots()
    {
        TestGame.NewGame();
        for (int i = 0; i < 4; i++)
            Cars.AddCar(1);
        // The garage is full, so the tier-3 car comes back null, AddCarBox returns false, and both
        // go to storage.
        Assert.Null(Cars.AddCar(3, -1, true));
        Assert.False(CarBoxManager.Instance.AddCarBox(CarBoxTable.GetData(2)));
        Assert.Equal(2, StorageManager.Instance.GetStorageCount());

        TestGame.Start();
        Assert.Equal(2, StorageManager.Instance.GetStorageCount());
        // Removing index 4 before index 3 keeps index 3 pointing at the same car; the removals
        // free two slots.
        Cars.RemoveCar(Cars.Cars[4]);
        Cars.RemoveCar(Cars.Cars[3]);
        BuildGarage(6);

        // Storage empties into the freed slots: the tier-3 car takes slot 3 and box 2 takes slot
        // 4.
        CarBoxManager.Instance.CheckDropCarbox();
        Assert.Equal(0, StorageManager.Instance.GetStorageCount());
        Assert.Equal(3, Cars.Cars.Single(c => c.Data.id == 3).SlotIndex);
        CarBox box = CarBoxManager.Instance.CarBoxs.Single();
        Assert.Equal((2, 4), (box.Data.id, box.SlotIndex));
    }
}
