/*
 * A developer panel whose button handlers call the game's managers directly to change progress.
 * They cover character levels, currencies, cars with their characters, garage slots, buffs, time
 * attack results and test popups. Each handler is independent, and the panel keeps no state of its
 * own beyond the input field. Granted cars are placed into their garage slot right away, so they
 * appear without a full refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class CheatPopup : PopupUI
{
    #region Fields

    public UIInput m_input;

    #endregion
    #region Methods

    public void onClickCharacterLevel()
    {
        // An empty field does nothing. Text that fails to parse reports Fail.
        // Values such as 1000 or -1 report Fail.
        if (m_input && 0 < m_input.value.Length)
        {
            int value = 0;
            if (!int.TryParse(m_input.value, out value)) value = -1;

            if(0 <= value && 1000 > value)
            {
                DH_Singleton<CharacterManager>.Instance.SetCharacterLevels(value);
                UI_Singleton<AlertManager>.Instance.Show(AlertType.Normal, "Complete");
            }
            else
            {
                UI_Singleton<AlertManager>.Instance.Show(AlertType.Normal, "Fail");
            }
        }
    }

    public void onClickReset()
    {
        // Deletes every PlayerPrefs key, including the saved characters, then reloads the Game
        // scene so the game starts from empty saved data.
        PlayerPrefs.DeleteAll();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
    }

    public void onClickRareBox()
    {
        // Adds the car box from CarBoxTable row 2 to the normal garage.
        DH_Singleton<CarBoxManager>.Instance.AddCarBox(CarBoxTable.GetData(2), GarageType.Normal, -1);
    }

    public void onClickAdd10StepCar()
    {
        // A car is placed only when AddCar returns one and the garage has a matching slot. This
        // handler looks the slot up with team 0, while the other handlers pass the car's TeamID.
        Car car = DH_Singleton<CarManager>.Instance.AddCar(10, -1, true, -1);
        if (car)
        {
            CarSlot carSlot = UI_Singleton<GarageUI>.Instance.GetCarSlot(car.Data.Type, 0, car.SlotIndex);
            if (carSlot)
            {
                carSlot.SetCar(car);
                carSlot.AnimationAppearCarEffect();
            }
        }
    }

    public void onClickDinosaur()
    {
        Car car = DH_Singleton<CarManager>.Instance.AddCar(1000, -1, true, -1);
        if (car)
        {
            // Uses the same placement steps as onClickAdd10StepCar, but looks the slot up with the
            // car's own TeamID.
            CarSlot carSlot = UI_Singleton<GarageUI>.Instance.GetCarSlot(car.Data.Type, car.Data.TeamID, car.SlotIndex);
            if (carSlot)
            {
                carSlot.SetCar(car);
                carSlot.AnimationAppearCarEffect();
            }
        }
    }

    public void onClickWeggis()
    {
        Car car = DH_Singleton<CarManager>.Instance.AddCar(61, -1, true, -1);
        if (car)
        {
            CarSlot carSlot = UI_Singleton<GarageUI>.Instance.GetCarSlot(car.Data.Type, car.Data.TeamID, car.SlotIndex);
            if (carSlot)
            {
                carSlot.SetCar(car);
                carSlot.AnimationAppearCarEffect();
            }
        }
    }

    /// <summary>
    /// Grants cars 11 to 20 and then 61, 66 and 71, each after the character linked to that car
    /// row. AddCharacter skips characters already owned, so pressing the button again only adds
    /// cars.
    /// </summary>
    public void onClickAddRare()
    {
        for (int i = 11; i < 21; ++i)
        {
            // CarTable.GetData(i) is dereferenced directly, so every id these loops reach needs a
            // car row.
            DH_Singleton<CharacterManager>.Instance.AddCharacter(CarTable.GetData(i).CharacterID);

            Car car = DH_Singleton<CarManager>.Instance.AddCar(i, -1, true, -1);
            if (car)
            {
                CarSlot carSlot = UI_Singleton<GarageUI>.Instance.GetCarSlot(car.Data.Type, car.Data.TeamID, car.SlotIndex);
                if (carSlot)
                {
                    carSlot.SetCar(car);
                    carSlot.AnimationAppearCarEffect();
                }
            }
        }

        for (int i = 61; i < 76; i += 5)
        {
            DH_Singleton<CharacterManager>.Instance.AddCharacter(CarTable.GetData(i).CharacterID);

            Car car = DH_Singleton<CarManager>.Instance.AddCar(i, -1, true, -1);
            if (car)
            {
                CarSlot carSlot = UI_Singleton<GarageUI>.Instance.GetCarSlot(car.Data.Type, car.Data.TeamID, car.SlotIndex);
                if (carSlot)
                {
                    carSlot.SetCar(car);
                    carSlot.AnimationAppearCarEffect();
                }
            }
        }
    }

    /// <summary>
    /// For each id i from 11 to 15, adds two cars of id i and one car each of i + 10, i + 20 and i
    /// + 30; for example, 11 gives 11, 11, 21, 31 and 41. Only the character of car i is granted.
    /// </summary>
    public void onClickAddRareCar1()
    {
        for (int i = 11; i < 16; ++i)
        {
            DH_Singleton<CharacterManager>.Instance.AddCharacter(CarTable.GetData(i).CharacterID);

            for (int k = 0; k < 2; ++k)
            {
                Car car = DH_Singleton<CarManager>.Instance.AddCar(i, -1, true, -1);
                if (car)
                {
                    CarSlot carSlot = UI_Singleton<GarageUI>.Instance.GetCarSlot(car.Data.Type, car.Data.TeamID, car.SlotIndex);
                    if (carSlot)
                    {
                        carSlot.SetCar(car);
                        carSlot.AnimationAppearCarEffect();
                    }
                }
            }

            for (int k = 1; k < 4; ++k)
            {
                Car car = DH_Singleton<CarManager>.Instance.AddCar(i + k * 10, -1, true, -1);
                if (car)
                {
                    CarSlot carSlot = UI_Singleton<GarageUI>.Instance.GetCarSlot(car.Data.Type, car.Data.TeamID, car.SlotIndex);
                    if (carSlot)
                    {
                        carSlot.SetCar(car);
                        carSlot.AnimationAppearCarEffect();
                    }
                }
            }
        }
    }

    public void onClickAddRareCar2()
    {
        // Follows the same pattern as onClickAddRareCar1 for ids 16 to 20; for example, 16 gives
        // 16, 16, 26, 36 and 46.
        for (int i = 16; i < 21; ++i)
        {
            DH_Singleton<CharacterManager>.Instance.AddCharacter(CarTable.GetData(i).CharacterID);

            for (int k = 0; k < 2; ++k)
            {
                Car car = DH_Singleton<CarManager>.Instance.AddCar(i, -1, true, -1);
                if (car)
                {
                    CarSlot carSlot = UI_Singleton<GarageUI>.Instance.GetCarSlot(car.Data.Type, car.Data.TeamID, car.SlotIndex);
                    if (carSlot)
                    {
                        carSlot.SetCar(car);
                        carSlot.AnimationAppearCarEffect();
                    }
                }
            }

            for (int k = 1; k < 4; ++k)
            {
                Car car = DH_Singleton<CarManager>.Instance.AddCar(i + k * 10, -1, true, -1);
                if (car)
                {
                    CarSlot carSlot = UI_Singleton<GarageUI>.Instance.GetCarSlot(car.Data.Type, car.Data.TeamID, car.SlotIndex);
                    if (carSlot)
                    {
                        carSlot.SetCar(car);
                        carSlot.AnimationAppearCarEffect();
                    }
                }
            }
        }
    }

    public void onClickAddRareCar3()
    {
        for (int k = 0; k < 3; ++k)
        {
            // The bases are 61, 66 and 71, and each base and the next three ids get their
            // characters and cars.
            int i = 61 + k * 5;

            for (int j = 0; j < 4; ++j)
            {
                DH_Singleton<CharacterManager>.Instance.AddCharacter(CarTable.GetData(i + j).CharacterID);

                // The condition allows h = 0 and h = 1 when j is 0, and only h = 0 otherwise. Base
                // 61 therefore gives cars 61, 61, 62, 63 and 64.
                for (int h = 0; h < 2 && (0 == j || 1 != h); ++h)
                {
                    Car car = DH_Singleton<CarManager>.Instance.AddCar(i + j, -1, true, -1);
                    if (car)
                    {
                        CarSlot carSlot = UI_Singleton<GarageUI>.Instance.GetCarSlot(car.Data.Type, car.Data.TeamID, car.SlotIndex);
                        if (carSlot)
                        {
                            carSlot.SetCar(car);
                            carSlot.AnimationAppearCarEffect();
                        }
                    }
                }
            }
        }
    }

    public void onClickAddTeamBadge()
    {
        // Team ids 1 to 5 each receive 10,000,000 badges.
        for (int i = 0; i < 5; ++i)
        {
            Wealth.Instance.AddTeamBadge(i + 1, 10000000);
        }
    }

    public void onClickDoubleGoldBuff()
    {
        DH_Singleton<MRUser>.Instance.AddDoubleGoldBuffTime(30);
    }

    public void onClickUnlockGarageSlotNormal()
    {
        // Fourteen calls open fourteen normal slots in group 0. The garage view is refreshed once,
        // after the loop.
        for (int i = 0; i < 14; ++i)
        {
            DH_Singleton<MRUser>.Instance.AddGarageSlot(GarageType.Normal, 0, true);
        }

        UI_Singleton<GarageUI>.Instance.Refresh();
    }

    public void onClickUnlockGarageSlotRare()
    {
        // Groups 1 to 5 get fourteen rare slots each, 70 calls in total, followed by a single
        // refresh.
        for (int j = 1; j < 6; ++j)
        {
            for (int i = 0; i < 14; ++i)
            {
                DH_Singleton<MRUser>.Instance.AddGarageSlot(GarageType.Rare, j, true);
            }
        }

        UI_Singleton<GarageUI>.Instance.Refresh();
    }

    public void ShowDrone()
    {
        UI_Singleton<DecorationManager>.Instance.PlayDrone();
    }

    public void onClickCaster()
    {
        UI_Singleton<CasterManager>.Instance.Show(CasterTable.GetData(1));
    }
    public void onClickAddGold()
    {
        Wealth.Instance.AddGold(99999999);
    }

    public void onClickAddCash()
    {
        Wealth.Instance.AddDiamond(9999999);
    }

    public void onClickLevelUP()
    {
        // Adds exactly the Exp value of the current PlayerLevelData.
        DH_Singleton<MRUser>.Instance.AddExp(DH_Singleton<MRUser>.Instance.PlayerLevelData.Exp);
    }

    public void onClickPush()
    {
        DH_Singleton<NotificationManager>.Instance.SetNotification(string.Empty, "title", "body", 10);
    }

    public void onClickAllClearTimeAttack()
    {
        List<int> recordList = new List<int>();
        recordList.Add(1);
        recordList.Add(2);
        recordList.Add(3);

        // For time attack ids 1 to 16, first registers an in-progress entry with records 1, 2 and
        // 3. It then calls Finish for the same id with 3 and Complete.
        for (int i = 0; i < 16; ++i)
        {
            DH_Singleton<TimeAttackLeagueManager>.Instance.Add(new TimeAttackLeagueStorage(i + 1, CommonMissionStatus.Progress, recordList));
            DH_Singleton<TimeAttackLeagueManager>.Instance.Finish(i + 1, 3, CommonMissionStatus.Complete);
        }
    }

    public void onClickGem()
    {
        Wealth.Instance.AddGem(1000000);
    }

    public void onClickPvpRankingReward()
    {
        // The five reward handlers differ only in the PvpRankingRewardTable row they show, rows 1
        // to 5.
        PvpRankingRewardPopupData data = new PvpRankingRewardPopupData(PvpRankingRewardTable.GetData(1));
        PopupUI.ShowPopup(PopupType.PvpRankingRewardPopup, data, null, null, true);
    }

    public void onClickPvpRankingReward2()
    {
        PvpRankingRewardPopupData data = new PvpRankingRewardPopupData(PvpRankingRewardTable.GetData(2));
        PopupUI.ShowPopup(PopupType.PvpRankingRewardPopup, data, null, null, true);
    }

    public void onClickPvpRankingReward3()
    {
        PvpRankingRewardPopupData data = new PvpRankingRewardPopupData(PvpRankingRewardTable.GetData(3));
        PopupUI.ShowPopup(PopupType.PvpRankingRewardPopup, data, null, null, true);
    }

    public void onClickPvpRankingReward4()
    {
        PvpRankingRewardPopupData data = new PvpRankingRewardPopupData(PvpRankingRewardTable.GetData(4));
        PopupUI.ShowPopup(PopupType.PvpRankingRewardPopup, data, null, null, true);
    }

    public void onClickPvpRankingReward5()
    {
        PvpRankingRewardPopupData data = new PvpRankingRewardPopupData(PvpRankingRewardTable.GetData(5));
        PopupUI.ShowPopup(PopupType.PvpRankingRewardPopup, data, null, null, true);
    }

    #endregion
}
