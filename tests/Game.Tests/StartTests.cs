using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void GameSceneLoadsEveryTableAndTheSavedLevel()
    {
        TestGame.NewGame();
        Assert.NotEmpty(CarTable.Datas);
        Assert.Equal(0, DH_Singleton<MRUser>.Instance.Level);
        DH_Singleton<MRUser>.Instance.AddExp(PlayerLevelTable.GetData(1).Exp);
        Assert.Equal(1, DH_Singleton<MRUser>.Instance.Level);

        TestGame.Start();
        Assert.Equal(1, DH_Singleton<MRUser>.Instance.Level);
    }
}
