using System;
using System.Linq;
using Steamworks.StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

public class DebugToolTests
{
    public DebugToolTests()
    {
        GameStart.UseOwnDataFolder("DebugToolTests");
    }

    // The debug menu scene: DebugManager with its five counters and the DLC label.
    static DebugManager DebugMenu()
    {
        GameObject go = new GameObject("DebugManager");
        go.SetActive(false);
        DebugManager debug = go.AddComponent<DebugManager>();
        debug.labels = Enumerable.Range(0, 5).Select(i => new GameObject("Label " + i).AddComponent<UILabel>()).ToArray();
        debug.dlcPurchased = new GameObject("DLC Label").AddComponent<UILabel>();
        go.SetActive(true);
        Runner.Frame();
        return debug;
    }

    [Fact]
    public void TheDebugMenusButtonsChangeTheSaveAndItsCounters()
    {
        Runner.Reset();
        GameStart.Boot();
        DebugManager debug = DebugMenu();
        Assert.Equal("0", debug.labels[0].text);

        debug.UnlockAllPencils();
        debug.Unlock1Level();
        debug.UnlockAllColors();

        Assert.Equal(Enum.GetValues(typeof(DrawingType)).Cast<DrawingType>().Distinct().Count().ToString(), debug.labels[0].text);
        Assert.Equal("1", debug.labels[1].text);
        Assert.Equal(Enum.GetValues(typeof(EpicColor)).Length.ToString(), debug.labels[4].text);
        Assert.Contains("\"levelsUnlocked\":1", PlayerPrefs.GetString(SaveGameManager.saveDataKey));

        debug.ClearPencils();
        debug.ResetSave();
        Assert.Equal("0", debug.labels[0].text);
        Assert.Equal("0", debug.labels[4].text);
        Assert.Empty(SaveGameManager.instance.saveData.collectedColorBuddies);

        debug.TitleScreen();
        Runner.Run(1.5f);
        Assert.Equal("StartUp", SceneManager.GetActiveScene().name);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TurningTheDrawnBelowPurchaseOffClearsItsRun()
    {
        Runner.Reset();
        SteamState.OwnDlc(DLCManager.drawnBelowDLCAppID);
        GameStart.Boot();
        new GameObject("DLCManager").AddComponent<DLCManager>();
        Runner.Frame();
        SaveGameManager save = SaveGameManager.instance;
        save.drawnBelowData.completedPuzzles.Add("Room4");
        save.drawnBelowVisited = true;
        DebugManager debug = DebugMenu();
        Assert.Equal("DLC Purchased: True", debug.dlcPurchased.text);

        debug.ToggleDLCPurchase();

        Assert.Equal("DLC Purchased: False", debug.dlcPurchased.text);
        Assert.Empty(save.drawnBelowData.completedPuzzles);
        Assert.False(save.drawnBelowVisited);
        Assert.Contains("\"fullDrawnBelowUnlocked\":false", PlayerPrefs.GetString(SaveGameManager.purchaseDataKey));
    }

    [Fact]
    public void TheLogConsoleKeepsEachMessageWithItsTypeWhileEnabled()
    {
        Runner.Reset();
        Console console = new GameObject("Console").AddComponent<Console>();

        Debug.Log("hello");
        Debug.LogWarning("careful");
        Debug.LogException(new InvalidOperationException("broken"));
        console.enabled = false;
        Debug.Log("unheard");

        Assert.Equal(new[] { LogType.Log, LogType.Warning, LogType.Exception }, console.logs.Select(l => l.type));
        Assert.Equal("careful", console.logs[1].message);
    }

    [Fact]
    public void TheDeveloperTestScriptsFollowTheirInputs()
    {
        Runner.Reset();
        GameObject bars = new GameObject("Bars");
        bars.SetActive(false);
        DevTestBarController controller = bars.AddComponent<DevTestBarController>();
        controller.bar1 = new GameObject("Bar 1");
        controller.bar2 = new GameObject("Bar 2");
        controller.bar3 = new GameObject("Bar 3");
        controller.bar2.AddComponent<DevTestBar>();
        bars.SetActive(true);
        GameObject view = new GameObject("View");
        view.SetActive(false);
        PolyTransTest polyTrans = view.AddComponent<PolyTransTest>();
        polyTrans.polys = new GameObject("Polys");
        polyTrans.trans = new GameObject("Trans");
        view.SetActive(true);
        GameObject wardrobeObject = new GameObject("Goblink");
        GoblinkWardrobe wardrobe = wardrobeObject.AddComponent<GoblinkWardrobe>();
        wardrobe.helmetStud = new GameObject("Studs").transform;
        new GameObject("Stud A").transform.parent = wardrobe.helmetStud;
        new GameObject("Stud B").transform.parent = wardrobe.helmetStud;

        GUIText accelerometer = new GameObject("Accelerometer").AddComponent<DevTest>().GetComponent<GUIText>();
        UITest widget = new GameObject("Widget").AddComponent<UIWidget>().gameObject.AddComponent<UITest>();
        GameObject box = new GameObject("Box");
        box.AddComponent<BoxCollider>();
        box.AddComponent<Rigidbody>();
        box.AddComponent<DebugCollisions>();
        new GameObject("Floor").AddComponent<BoxCollider>();
        System.Collections.Generic.List<string> logged = new System.Collections.Generic.List<string>();
        Application.LogCallback log = (message, stack, type) => logged.Add(message);
        Application.logMessageReceived += log;

        InputState.SetAcceleration(new Vector3(0.5f, 2f, -1f));
        Runner.Run(0.6f);
        Application.logMessageReceived -= log;
        widget.MakeItRed();

        Assert.Equal(new Vector3(0.5f, 2f, -1f).ToString(), accelerometer.text);
        Assert.Equal(Color.red, widget.GetComponent<UIWidget>().color);
        Assert.Contains(logged, m => m.StartsWith("Box collided with Floor at "));
        Assert.Equal(new Vector3(1f, 2f, 1f), controller.bar2.transform.localScale);
        Assert.Equal(1f, controller.bar2.transform.position.y);
        Assert.True(polyTrans.trans.activeSelf && !polyTrans.polys.activeSelf);

        InputState.PressMouseButton(0);
        Runner.Frame();
        Assert.True(polyTrans.polys.activeSelf && !polyTrans.trans.activeSelf);

        wardrobe.ChangeHelmetStud();
        Assert.False(wardrobe.helmetStud.GetChild(0).gameObject.activeSelf);
        Assert.True(wardrobe.helmetStud.GetChild(1).gameObject.activeSelf);
        Assert.Empty(GameStart.Exceptions);
    }

    // A command typed in the player's console: the text field's text, then Return (IMGUI delivers no typing here).
    static void Type(Player player, string command)
    {
        player.input = command;
        player.hitEnter = true;
        Runner.Frame();
    }

    [Fact]
    public void ThePlayersConsoleOpensOnTabAndRunsItsCommands()
    {
        Runner.Reset();
        StoryScene.Build();
        Player player = StoryScene.player;
        new GameObject("NPCChef");

        InputState.PressKey(KeyCode.Tab);
        Runner.Frame();
        InputState.ReleaseKey(KeyCode.Tab);
        Assert.True(player.showConsole);

        Type(player, "god");
        Assert.Equal(Mathf.Infinity, player.health);
        Assert.Equal("", player.input);
        Type(player, "god");
        Assert.Equal(5f, player.health);
        Type(player, "noclip");
        Assert.False(player.GetComponent<CapsuleCollider>().enabled);
        Type(player, "ink mode");
        Assert.True(Player.evil);
        Type(player, "ink mode");
        Assert.False(Player.evil);
        Type(player, "spawn chef");
        Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("NPCChef")));
        Type(player, "anticlimax");
        Runner.Frame();
        Assert.Equal("Credits", SceneManager.GetActiveScene().name);
    }
}
