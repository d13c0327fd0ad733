using System;
using System.Collections.Generic;
using System.Threading;
using GameHost;
using MATSDK.StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

public class TitleScreenTests
{
    public TitleScreenTests()
    {
        GameStart.UseOwnDataFolder("TitleScreenTests");
    }

    // A click on the title screen's object at that path (its button runs what the scene wires to it).
    public static void Click(string path)
    {
        Assert.True(UICamera.StandInClick(GameObject.Find(path)), "no clickable " + path);
    }

    // The scene the loading screen is loading.
    public static string Loading()
    {
        SceneLoadManager manager = Object.FindObjectOfType<SceneLoadManager>();
        return manager != null ? manager.levelName : null;
    }

    [Fact]
    public void TheStartReachesTheTitleScreenWithTheQuestOfTheSave()
    {
        Runner.Reset();

        Program.Start(3f);

        Assert.Equal("TitleScreen", SceneManager.GetActiveScene().name);
        Assert.Equal("YOUR QUEST:\nSTOP THE ONE WHO TOOK BOB", TitleScreenManager.instance.friendName.text);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ContinueStartsTheFirstLevelThroughTheLoadingScreen()
    {
        Runner.Reset();
        GameStart.Boot();
        GameStart.ToTitleScreen();

        Click("Continue Button");
        Runner.Run(0.3f);
        Assert.Equal("LoadingScreen", SceneManager.GetActiveScene().name);
        Assert.Equal("Level 1", Loading());
        Runner.Run(1.5f);

        Assert.Equal("Level 1", SceneManager.GetActiveScene().name);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ContinueGoesToTheLevelSelectOnlyOnceTheSketchbookIsCollected()
    {
        Runner.Reset();
        GameStart.Boot();
        SaveGameManager.instance.saveData.levelsUnlocked = 3;
        GameStart.ToTitleScreen();
        Click("Continue Button");
        Runner.Run(0.3f);
        Assert.Equal("SketchbookLevel", Loading());

        SaveGameManager.instance.saveData.sketchbookCollected = true;
        GameStart.ToTitleScreen();
        Click("Continue Button");
        Runner.Run(0.3f);
        Assert.Equal("LevelSelect", Loading());
    }

    [Fact]
    public void NewGameFromTheSettingsAsksThenForgetsTheProgressAndPlaysTheIntro()
    {
        Runner.Reset();
        GameStart.Boot();
        SaveGameManager save = SaveGameManager.instance;
        save.saveData.levelsUnlocked = 4;
        GameStart.ToTitleScreen();

        Click("Settings Button");
        Runner.Run(1f);
        Click("Settings Menu/New Game");
        Runner.Run(1f);
        Assert.True(GameObject.Find("New Game Menu") != null);
        Assert.Equal(Localization.Get("NewGameWarning"), GameObject.Find("New Game Menu/Warning").GetComponent<UILabel>().text);
        Assert.False(GameObject.Find("New Game Menu/Hardcore Toggle") != null);
        Assert.Contains(Object.FindObjectOfType<UISoundController>().menuShowSound, AudioLog.played);
        Assert.Equal(4, save.saveData.levelsUnlocked);

        Click("New Game Menu/Yes");
        Runner.Run(0.1f);
        Assert.Equal("Intro", Loading());
        Assert.Equal(0, save.saveData.levelsUnlocked);
        Runner.Run(1.5f);
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void NoOnTheNewGameMenuKeepsTheProgressAndClosesIt()
    {
        Runner.Reset();
        GameStart.Boot();
        SaveGameManager.instance.saveData.levelsUnlocked = 4;
        GameStart.ToTitleScreen();
        Click("Settings Button");
        Runner.Run(1f);
        Click("Settings Menu/New Game");
        Runner.Run(1f);

        Click("New Game Menu/No");
        Runner.Run(1f);

        Assert.True(GameObject.Find("New Game Menu") == null);
        Assert.False(TitleScreenManager.instance.blackBlocker.gameObject.activeSelf);
        Assert.Equal(4, SaveGameManager.instance.saveData.levelsUnlocked);
        Assert.Equal("TitleScreen", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Runner.Reset();
        GameStart.Boot();
        GameStart.ToTitleScreen();

        Click("Quit Button");
        Assert.True(Runner.quitRequested);
    }

    [Fact]
    public void TheQuestTextFollowsTheStory()
    {
        Runner.Reset();
        GameStart.Boot();
        SaveData saveData = SaveGameManager.instance.saveData;
        saveData.evilDefeated = true;
        GameStart.ToTitleScreen();
        TitleScreenManager title = TitleScreenManager.instance;
        Assert.Equal("YOUR QUEST:\nSAVE BOB", title.friendName.text);
        Assert.True(title.evilInk.activeSelf);

        saveData.friendSaved = true;
        GameStart.ToTitleScreen();

        Assert.Equal("THE ADVENTURE CONTINUES", TitleScreenManager.instance.friendName.text);
        Assert.False(TitleScreenManager.instance.evilInk.activeSelf);
    }

    [Fact]
    public void ADrawingSharedThroughALinkIsOfferedAndKept()
    {
        Runner.Reset();
        GameStart.Boot();
        GameStart.ToTitleScreen();
        DrawingData shared = new DrawingData { type = DrawingType.Stickman, name = "Zed", lines = new List<LineData>() };
        Unity.Threading.Task<string> post = new HttpClient().PostDrawing(shared, false);
        string url = post.Wait().Result;
        string id = url.Substring(url.IndexOf("id=", StringComparison.Ordinal) + 3);

        MATCalls.RaiseDeepLink("epic2://" + id);
        for (int i = 0; i < 600 && (UIReceiveDrawingScreen.instance == null || !UIReceiveDrawingScreen.instance.visible); i++)
        {
            Thread.Sleep(5);
            Runner.Frame();
        }

        Assert.True(UIReceiveDrawingScreen.instance.visible);
        Assert.Equal("ZED", UIReceiveDrawingScreen.instance.nameLabel.text);
        Assert.True(TitleScreenManager.instance.blackBlocker.gameObject.activeSelf);
        int stickmen = SaveGameManager.instance.stickmen.Count;
        Click("Receive Drawing Screen/Keep");
        Runner.Run(1f);
        Assert.Equal(stickmen + 1, SaveGameManager.instance.stickmen.Count);
        Assert.False(TitleScreenManager.instance.blackBlocker.gameObject.activeSelf);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ThePlayersStickmanAndTheEvilFriendWalkOnTheTitle()
    {
        Runner.Reset();
        GameStart.Boot();
        SaveGameManager save = SaveGameManager.instance;
        save.saveData.selectedStickman = save.SaveDrawingToFirstAvailable(StickFigure(DrawingType.Stickman));
        save.saveData.selectedFriend = save.SaveDrawingToFirstAvailable(StickFigure(DrawingType.Friend));
        GameStart.ToTitleScreen();

        StickmanDrawing stickman = Object.FindObjectOfType<TitleScreenStickman>().GetComponentInChildren<StickmanDrawing>();
        StickmanDrawing friend = Object.FindObjectOfType<TitleScreenFriend>().GetComponentInChildren<StickmanDrawing>();
        Transform evilEye = GameObject.Find("Evil Eye Left").transform;
        Assert.Equal(friend.leftEyeWorld, evilEye.parent);
        Assert.Equal(friend.centerWorld, GameObject.Find("Evil Body Front").transform.parent);
        Assert.Equal(5, stickman.lines.Count);

        save.saveData.evilDefeated = true;
        GameStart.ToTitleScreen();
        Assert.False(GameObject.Find("Evil Eye Left") != null);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AUnityTextIsLocalisedByItsKeyWhenShown()
    {
        Runner.Reset();
        GameObject go = new GameObject("Title");
        go.SetActive(false);
        UnityEngine.UI.Text text = go.AddComponent<UnityEngine.UI.Text>();
        text.text = "GetDrawnBelow";
        go.AddComponent<UnityLocalize>();

        go.SetActive(true);
        Assert.Equal("Get Drawn Below", text.text);
    }

    // A stick figure: a round head, a body, two arms and two legs.
    static DrawingData StickFigure(DrawingType type)
    {
        List<LineData> lines = new List<LineData>();
        List<Vector3Data> head = new List<Vector3Data>();
        for (int i = 0; i <= 16; i++)
        {
            float a = i * Mathf.PI / 8f;
            head.Add(new Vector3Data(2f * Mathf.Cos(a), 10f + 2f * Mathf.Sin(a), 0f));
        }
        lines.Add(new LineData { points = head, color = new Vector4Data(0f, 0f, 0f, 1f), thickness = 0.3f });
        float[][] strokes =
        {
            new[] { 0f, 8f, 0f, 3f }, new[] { -3f, 6f, 3f, 6f }, new[] { 0f, 3f, -2f, 0f }, new[] { 0f, 3f, 2f, 0f }
        };
        foreach (float[] s in strokes)
        {
            List<Vector3Data> points = new List<Vector3Data>();
            for (int i = 0; i <= 4; i++)
            {
                points.Add(new Vector3Data(s[0] + (s[2] - s[0]) * i / 4f, s[1] + (s[3] - s[1]) * i / 4f, 0f));
            }
            lines.Add(new LineData { points = points, color = new Vector4Data(0f, 0f, 0f, 1f), thickness = 0.3f });
        }
        return new DrawingData { type = type, name = "Stick", lines = lines, lastModified = DateTime.UtcNow };
    }
}
