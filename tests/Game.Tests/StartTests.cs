/*
 * Checks that starting the Game scene for a new player fills every data table and the merge list,
 * and that a level gained by adding experience is saved. The Game scene is then started again on
 * that save, and the level must still be 1 with no exception logged.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void GameSceneLoadsEveryTableAndTheSavedLevel()
    {
        TestGame.NewGame();
        foreach (IList rows in new IList[] { AchievementTable.Datas, AdvertisementTable.Datas, BaseTrackTable.Datas, BuffTable.Datas,
            CarBoxTable.Datas, CarStatTable.Datas, CarTable.Datas, CasterTable.Datas, CharacterTable.Datas, CountryTable.Datas,
            EnchantTable.Datas, FaqTable.Datas, ItemTable.Datas, PlayerLevelTable.Datas, PvpNpcTable.Datas, PvpRankingRewardTable.Datas,
            QuestTable.Datas, RewardPoolTable.Datas, ShopTable.Datas, SkillTable.Datas, TeamTable.Datas, TimeAttackLeagueTable.Datas,
            TrackTable.Datas })
            Assert.NotEmpty(rows);
        Assert.NotEmpty(ConfigTable.MergeRareCarIds);
        Assert.Equal(0, DH_Singleton<MRUser>.Instance.Level);
        // Level 1's Exp added at level 0 reaches level 1.
        DH_Singleton<MRUser>.Instance.AddExp(PlayerLevelTable.GetData(1).Exp);
        Assert.Equal(1, DH_Singleton<MRUser>.Instance.Level);

        TestGame.Start();
        Assert.Equal(1, DH_Singleton<MRUser>.Instance.Level);
        Assert.Equal(0, StandIn.ExceptionCount);
    }
}
