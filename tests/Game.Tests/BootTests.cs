using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

public class BootTests
{
    public BootTests()
    {
        GameStart.UseOwnDataFolder("BootTests");
    }

    [Fact]
    public void StartupBootsOnceLoadsTheSaveAndOutlivesSceneLoads()
    {
        Runner.Reset();
        Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", "ChineseSimplified");
        try
        {
            GameStart.Boot();
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", null);
        }
        Startup first = Object.FindObjectOfType<Startup>();

        new GameObject("Second Startup").AddComponent<Startup>();
        Runner.Frame();
        SceneManager.LoadScene("Another Scene");
        Runner.Frame();

        Assert.Single(Object.FindObjectsOfType<Startup>());
        Assert.True(first != null && first == Object.FindObjectOfType<Startup>());
        Assert.True(Object.FindObjectOfType<SteamManager>() != null);
        Assert.True(Object.FindObjectOfType<SteamPause>() != null);
        Assert.Equal("English", Localization.language);
        Assert.True(SaveGameManager.instance.triedToLoadSaveData);
        // Loading counts the opening (1); the first opening then sets the reminder notification (2).
        Assert.Equal(2, SaveGameManager.instance.saveData.timesOpened);
        Assert.Empty(GameStart.Exceptions);
    }
}
