using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

public class HudTests
{
    public HudTests()
    {
        GameStart.UseOwnDataFolder("HudTests");
    }

    // A booted game with a saved stickman and the pencils given collected, then a level with its HUD, started.
    static GameScreen Level(bool sketchbook, bool dlc, params DrawingType[] pencils)
    {
        Runner.Reset();
        GameStart.Boot();
        SaveGameManager.instance.SaveDrawing(DrawingScene.StickmanData(2), 0);
        SaveGameManager.instance.saveData.collectedPencils.AddRange(pencils);
        SaveGameManager.instance.saveData.sketchbookCollected = sketchbook;
        GameScreen screen = HudScene.Build(dlc);
        Runner.Run(1.1f);
        return screen;
    }

    [Fact]
    public void DrawingWithAPencilSlowsTimeTheCanvasStopsItAndTheGameUIComesBack()
    {
        GameScreen screen = Level(true, false, DrawingType.Leaf, DrawingType.Key);
        UIPencilBar pencils = Object.FindObjectOfType<UIPencilBar>();
        Assert.True(pencils.leafButton.gameObject.activeSelf);
        Assert.False(pencils.wireButton.gameObject.activeSelf);

        HudScene.Click(pencils.leafButton);
        Runner.Run(2f);
        Assert.Equal(0.33f, Time.timeScale, 1);
        Assert.False(screen.heartBar.gameObject.activeSelf);
        Assert.False(screen.sketchbookButton.gameObject.activeSelf);

        HudScene.Click("Draw Bar/Back");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(screen.heartBar.gameObject.activeSelf);
        Assert.True(screen.sketchbookButton.gameObject.activeSelf);

        HudScene.Click(Object.FindObjectOfType<UIInventoryBar>().keyButton);
        Assert.IsType<KeyDrawing>(DrawingManager.instance.currentDrawing);
        Runner.Run(1f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheSketchbookButtonShowsOnceTheSketchbookIsCollectedOrInTheDLC()
    {
        GameScreen screen = Level(false, false);
        Assert.False(screen.sketchbookButton.gameObject.activeSelf);
        screen.ShowGameUI();
        Assert.False(screen.sketchbookButton.gameObject.activeSelf);

        screen = Level(false, true);
        Assert.True(screen.sketchbookButton.gameObject.activeSelf);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ASharedDrawingOrANewSecretStickmanIsOfferedAndKeptInTheSketchbook()
    {
        GameScreen screen = Level(true, false);
        SharingService.instance.drawing = DrawingScene.Data(DrawingType.Key, "Shared",
            DrawingScene.LineData(EpicColor.Orange, 0.5f, new Vector2(0, -3), new Vector2(0, 3)));
        SharingService.instance.recievedDrawing = true;
        Runner.Run(4f);
        UIReceiveDrawingScreen offer = UIReceiveDrawingScreen.instance;
        Assert.True(offer.visible);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("SHARED", offer.nameLabel.text);
        HudScene.Click("Receive Drawing/Keep");
        Runner.Run(1f);
        Assert.Equal("Shared", SaveGameManager.instance.keys[0].name);
        Assert.False(offer.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        SaveGameManager.instance.saveData.collectedSecretStickmen.Add("Dev1");
        screen.GiveSecretStickman(Secret("Dev1"));
        Assert.False(offer.visible);
        screen.GiveSecretStickman(Secret("Dev2"));
        Assert.True(offer.visible);
        HudScene.Click("Receive Drawing/Keep");
        Assert.Contains("Dev2", SaveGameManager.instance.saveData.collectedSecretStickmen);
        Assert.Empty(GameStart.Exceptions);
    }

    static TextAsset Secret(string name)
    {
        return new TextAsset("{\"type\":\"Stickman\",\"name\":\"" + name + "\",\"lines\":[]}");
    }

    [Fact]
    public void TheSkipButtonShowsForASeenCutsceneAndTheHintLinkOpens()
    {
        GameScreen screen = Level(true, false);
        Assert.False(screen.skipCutsceneButton.gameObject.activeSelf);
        screen.ShowSkipCutscenButton(1f);
        Runner.Run(2f);
        Assert.True(screen.skipCutsceneButton.gameObject.activeSelf);
        Assert.Equal("SKIP", screen.skipCutsceneButton.GetComponentInChildren<UILabel>().text);
        HudScene.Click("Skip");
        Assert.False(screen.skipCutsceneButton.gameObject.activeSelf);

        HudScene.Click("Hint");
        Assert.Single(ApplicationState.openedUrls);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ADropDownStopsTheGameUnderTheMenuBackgroundUntilItHasSlidAway()
    {
        GameScreen screen = Level(true, false);
        UIDropDown dropDown = HudScene.Inactive<UIDropDown>("Drop Down", screen.transform.parent, d => { });
        Assert.False(dropDown.gameObject.activeSelf);

        dropDown.Show();
        Runner.Frame();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(screen.menuBackground.activeSelf);
        Assert.False(screen.heartBar.gameObject.activeSelf);
        Assert.Equal("MenuShow", AudioLog.played[AudioLog.played.Count - 1].name);

        Runner.Run(2f);
        int heard = AudioLog.played.Count;
        dropDown.Hide();
        Runner.Run(0.2f);
        Assert.True(dropDown.gameObject.activeSelf);
        Runner.Run(2f);
        Assert.False(dropDown.gameObject.activeSelf);
        Assert.False(screen.menuBackground.activeSelf);
        Assert.True(screen.heartBar.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("MenuHide", AudioLog.played.Skip(heard).Select(clip => clip.name));
        Assert.Empty(GameStart.Exceptions);
    }
}
