using System;
using System.Collections.Generic;
using System.IO;
using GameHost;
using Plugins.StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

// The program's start as the host does it, for the tests: the boot scene, then the title screen through the loading
// screen. Keeps the exceptions logged since the last Runner.Reset. The game's sharing server is played by the stand-in
// server on this machine, set before the game first reads SHARING_BASE_URL.
public static class GameStart
{
    static readonly List<string> exceptions = new List<string>();
    public static readonly SharingServerStandIn sharingServer = new SharingServerStandIn();

    static GameStart()
    {
        Environment.SetEnvironmentVariable("SHARING_BASE_URL", sharingServer.Start());
        Application.logMessageReceived += (condition, stackTrace, type) =>
        {
            if (type == LogType.Exception)
            {
                exceptions.Add(condition);
            }
        };
        Runner.Resetting += exceptions.Clear;
    }

    public static IReadOnlyList<string> Exceptions
    {
        get { return exceptions; }
    }

    // Saved data (PlayerPrefs) of this test class goes to its own folder.
    public static void UseOwnDataFolder(string testClass)
    {
        string path = Path.Combine(Path.GetTempPath(), "game-tests", testClass);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", path);
    }

    // A start of the program: the game's save manager is a process-wide singleton, so what a new process would not
    // have is forgotten first; then the host's scenes, the boot scene and one frame.
    public static void Boot()
    {
        SaveGameManager save = SaveGameManager.instance;
        save.saveData = new SaveData();
        save.drawingSaveData = new DrawingSaveData();
        save.drawnBelowData = new DrawnBelowData();
        save.purchaseData = new PurchaseData();
        save.triedToLoadSaveData = false;
        save.triedToLoadDrawingData = false;
        Scenes.RegisterAll();
        SceneManager.LoadScene(Scenes.StartUpScene);
        Runner.Frame();
    }

    // To the title screen the way the game goes there (loading screen first).
    public static void ToTitleScreen()
    {
        SceneLoader.Load(Scenes.TitleScreenScene);
        Runner.Run(2f);
    }
}
