using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void BootKeepsTheManagerAndOpensTheMainMenuAfterTenSeconds()
    {
        Run(9.5f);
        Assert.Equal(Scenes.Intro, Scene);
        Assert.False(Cursor.visible);
        Assert.Equal(60, Application.targetFrameRate);
        Run(0.6f);
        Assert.Equal(Scenes.MainMenu, Scene);
        Assert.True(ManagerClass.Instance == Scenes.manager);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void NewGameMakesAGameInfoAndLoadsTheFirstMap()
    {
        StartNewGame();
        Assert.Equal("Map0", Scene);
        Assert.Contains("\"map_index\": 0", Saved("GameData.json"));
        Assert.Equal("GameInfo(Clone)", ManagerClass.Instance.currentGameInfo.name);
        Assert.Empty(Engine.Errors);
    }
}
