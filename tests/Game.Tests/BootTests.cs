using Stubs.Servers;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void StartUpLoadsTheDataSignsInAndReachesTheWorldMap()
    {
        Harness.Start();

        string log = Harness.Log.ToString();
        Assert.Contains("[EventDispatcher] ggevent-gbs-auth-success", log);
        Assert.Contains("[Load] CinematicsData", log);
        Assert.True(Game.Instance.m_gameDataLoaded);
        Assert.Equal(SceneID.Scene_WorldMap, Game.Instance.m_currentScene);
        Assert.True(Singleton<WorldMapManager>.Exists);
        Harness.NoErrors();
    }
}
