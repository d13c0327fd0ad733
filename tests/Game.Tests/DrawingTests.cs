using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class DrawingTests
{
    public DrawingTests()
    {
        GameStart.UseOwnDataFolder("DrawingTests");
    }

    static DrawingManager Scene()
    {
        Runner.Reset();
        GameStart.Boot();
        DrawingManager manager = DrawingScene.Build();
        Runner.Run(1.1f);
        return manager;
    }

    static void OpenSketchbookCanvas(DrawingType type)
    {
        UISketchbook.instance.currentTab = type;
        UISketchbook.instance.StartNewDrawing();
        Runner.Frame();
    }

    [Fact]
    public void ALineDrawnOnTheCanvasIsSavedWhenTheDrawingIsCompletedAndNamed()
    {
        DrawingManager manager = Scene();

        OpenSketchbookCanvas(DrawingType.Pickaxe);
        DrawingScene.Line(860, 540, 1060, 540);
        Drawing drawing = manager.currentDrawing;
        Assert.Single(drawing.lines);
        Assert.Equal(-100 / 54f, drawing.lines[0].abstractPoints.First().x, 2);
        Assert.Equal(100 / 54f, drawing.lines[0].abstractPoints.Last().x, 2);

        UIDrawControls.instance.Complete();
        Runner.Run(0.5f);
        Assert.True(UINameDropDown.instance.visible);
        UINameDropDown.instance.GetComponentInChildren<UIInput>().value = "Digger";
        UINameDropDown.instance.Done();
        Runner.Run(0.5f);

        DrawingData saved = SaveGameManager.instance.pickaxes.Values.Single();
        Assert.Equal("Digger", saved.name);
        Assert.Single(saved.lines);
        Assert.True(drawing == null);
        Assert.False(Object.FindObjectOfType<DrawCanvas>());
        Assert.True(UISketchbook.instance.visible);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ColourAndThicknessApplyToTheNextLineUndoRemovesLinesAndCancelSavesNothing()
    {
        DrawingManager manager = Scene();
        OpenSketchbookCanvas(DrawingType.Sword);
        Drawing drawing = manager.currentDrawing;

        SaveGameManager.instance.SaveDrawing(manager.currentDrawing.GetDrawingData(), 1);
        ThicknessButton thick = Object.FindObjectsOfType<ThicknessButton>().Single(b => b.thickness == 0.5f);
        thick.SetThickness();
        UIColorButton blue = Object.FindObjectsOfType<UIColorButton>().First(b => b.collected && b.color != drawing.lineColor);
        ColorPicker.instance.GetComponent<UICenterOnChild>().CenterOn(blue.transform);
        DrawingScene.Line(860, 540, 1060, 540);
        DrawingScene.Line(960, 440, 960, 640);

        Assert.True(thick.selected.gameObject.activeSelf);
        Assert.All(drawing.lines, line => Assert.Equal(0.5f, line.thickness));
        Assert.All(drawing.lines, line => Assert.Equal(blue.color, line.material.color));
        TweenPosition controls = UIDrawControls.instance.GetComponent<TweenPosition>();
        Runner.Run(0.5f);
        Assert.Equal(1f, controls.tweenFactor);

        UIDrawControls.instance.Undo();
        Runner.Run(0.5f);
        Assert.Single(drawing.lines);
        Assert.Equal(1f, controls.tweenFactor);
        UIDrawControls.instance.Undo();
        Runner.Run(0.5f);
        Assert.Empty(drawing.lines);
        Assert.Equal(0f, controls.tweenFactor);

        DrawingScene.Line(860, 540, 1060, 540);
        UICanvasDraw.instance.Back();
        Runner.Run(0.5f);
        Assert.True(drawing == null);
        Assert.Empty(SaveGameManager.instance.swords.Values.Single().lines);
        Assert.True(UISketchbook.instance.visible);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void BackOnTheFirstCanvasOfAKindClosesItAndKeepsTheSelection()
    {
        DrawingManager manager = Scene();
        OpenSketchbookCanvas(DrawingType.Sword);
        Drawing drawing = manager.currentDrawing;
        short selected = SaveGameManager.instance.saveData.selectedSword;

        UICamera.StandInClick(Object.FindObjectOfType<UIDrawBar>().GetComponentInChildren<UIButton>().gameObject);
        Runner.Run(0.5f);

        Assert.True(drawing == null);
        Assert.True(UISketchbook.instance.visible);
        Assert.Equal(selected, SaveGameManager.instance.saveData.selectedSword);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ADrawingOverTheVertexCapRefusesANewLineWithTheErrorSound()
    {
        DrawingManager manager = Scene();
        LineData line = new LineData { points = new List<Vector3Data>(), color = new Vector4Data(1, 0, 0, 1), thickness = 0.2f, simplified = true };
        for (int i = 0; i < 15100; i++)
        {
            line.points.Add(new Vector3Data(i * 0.001f, i % 2 * 0.5f, 0));
        }
        SaveGameManager.instance.SaveDrawing(new DrawingData { type = DrawingType.Key, name = "Long", lines = new List<LineData> { line } }, 0);

        UISketchbook.instance.currentTab = DrawingType.Key;
        UISketchbook.instance.EditSelection();
        Runner.Frame();
        DrawingScene.Line(860, 540, 1060, 540);

        Assert.Single(manager.currentDrawing.lines);
        Assert.Equal("Error", AudioLog.played.Last().name);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ADrawingSavedWithStraightPointsMergedComesBackWithItsLinesColoursAndThickness()
    {
        DrawingManager manager = Scene();
        OpenSketchbookCanvas(DrawingType.Sword);
        Object.FindObjectsOfType<ThicknessButton>().Single(b => b.thickness == 0.5f).SetThickness();
        UIColorButton blue = Object.FindObjectsOfType<UIColorButton>().First(b => b.collected && b.color != manager.currentDrawing.lineColor);
        ColorPicker.instance.GetComponent<UICenterOnChild>().CenterOn(blue.transform);
        DrawingScene.Line(860, 540, 1160, 540);
        DrawingScene.Stroke(new Vector2(860, 700), new Vector2(900, 800), new Vector2(940, 700));
        UIDrawControls.instance.Complete();
        UINameDropDown.instance.Done();
        Runner.Run(0.5f);

        DrawingData saved = SaveGameManager.instance.swords.Values.Single();
        Assert.Equal(2, saved.lines[0].points.Count);
        Assert.True(saved.lines[1].points.Count >= 3);
        Runner.Reset(keepSavedData: true);
        GameStart.Boot();
        manager = DrawingScene.Build();
        Runner.Run(1.1f);
        UISketchbook.instance.currentTab = DrawingType.Sword;
        UISketchbook.instance.EditSelection();
        Runner.Frame();

        List<Line> lines = manager.currentDrawing.lines;
        Assert.Equal(2, lines.Count);
        Assert.All(lines, line => Assert.Equal(blue.color, line.material.color));
        Assert.All(lines, line => Assert.Equal(0.5f, line.thickness));
        Assert.Equal(300 / 54f, lines[0].abstractPoints.Last().x - lines[0].abstractPoints.First().x, 2);
        Assert.Equal(saved.lines[1].points[1].ToVector3(), lines[1].abstractPoints[1]);
        Assert.True(UIDrawControls.instance.GetComponent<TweenPosition>().tweenFactor > 0);
        Assert.Empty(GameStart.Exceptions);
    }

    // The booted game and a stickman whose body line has four nearly straight points.
    static DrawingData StickmanWithFourPointBody()
    {
        Runner.Reset();
        GameStart.Boot();
        DrawingData stickman = DrawingScene.StickmanData(2);
        stickman.lines[1].points.Insert(1, new Vector3Data(0.001f, 1, 0));
        stickman.lines[1].points.Insert(2, new Vector3Data(0, 0, 0));
        return stickman;
    }

    [Fact]
    public void ShowingASavedStickmanLeavesItsSavedStrokesAsTheyWere()
    {
        SaveGameManager.instance.SaveDrawing(StickmanWithFourPointBody(), 0);

        GameStart.ToTitleScreen();

        LineData body = SaveGameManager.instance.stickmen[0].lines[1];
        Assert.Equal(4, body.points.Count);
        Assert.False(body.simplified);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheDrawingToolsMergeNearlyStraightPointsOfAFileAndLoadAFileIntoASlot()
    {
        DrawingData egg = StickmanWithFourPointBody();
        string folder = System.IO.Path.Combine(Application.dataPath, "EasterEggDrawings");
        System.IO.Directory.CreateDirectory(folder);
        GameObject tools = new GameObject("Tools");
        tools.SetActive(false);
        LineDataSimplifier simplifier = tools.AddComponent<LineDataSimplifier>();
        // The game's own JsonConvert (Json.cs), which the tools use.
        object json = typeof(Drawing).Assembly.GetType("Newtonsoft.Json.JsonConvert").GetMethod("SerializeObject").Invoke(null, new object[] { egg });
        simplifier.drawingsToSimplify = new[] { new TextAsset((string)json) { name = "Egg" } };
        simplifier.ignoreColors = new EpicColor[0];
        ExternalStickmanLoader loader = tools.AddComponent<ExternalStickmanLoader>();
        tools.SetActive(true);
        Runner.Frame();

        string simplified = System.IO.File.ReadAllText(System.IO.Path.Combine(folder, "Egg.json"));
        loader.slot3 = new TextAsset(simplified);
        loader.loadStickmen = true;
        Runner.Frame();

        List<LineData> lines = SaveGameManager.instance.stickmen[2].lines;
        Assert.Equal(2, lines[1].points.Count);
        Assert.Equal(3, lines[3].points.Count);
        Assert.Equal(egg.lines[0].points.Count, lines[0].points.Count);
        Assert.Equal(egg.lines[0].color.w, lines[0].color.w);
        Assert.Empty(GameStart.Exceptions);
    }

    // Three strokes on a plain drawing seen by a camera looking down at 45 degrees: two crossing, one apart.
    static List<Drawing> SplitDrawing(DrawingSplitMode mode)
    {
        Scene();
        Camera camera = Camera.main;
        camera.orthographic = true;
        camera.orthographicSize = 10;
        camera.transform.position = new Vector3(0, 10, -10);
        camera.transform.rotation = Quaternion.Euler(45, 0, 0);
        Drawing drawing = new GameObject("drawing").AddComponent<Drawing>();
        drawing.splitMode = mode;
        Runner.Frame();
        DrawingScene.Line(860, 540, 1060, 540);
        DrawingScene.Line(960, 440, 960, 640);
        DrawingScene.Line(1400, 900, 1600, 950);
        drawing.Complete();
        Runner.Run(0.1f);
        return Object.FindObjectsOfType<Drawing>().Where(d => d.lines.Count > 0).ToList();
    }

    [Fact]
    public void ACompletedDrawingIsSplitAsItsModeSays()
    {
        Assert.Equal(new[] { 1, 1, 1 }, SplitDrawing(DrawingSplitMode.PerLine).Select(d => d.lines.Count).OrderBy(n => n));
        Assert.Equal(new[] { 1, 2 }, SplitDrawing(DrawingSplitMode.LineAABB).Select(d => d.lines.Count).OrderBy(n => n));
        Assert.Equal(new[] { 1, 2 }, SplitDrawing(DrawingSplitMode.ByIntersection).Select(d => d.lines.Count).OrderBy(n => n));
        Assert.Single(SplitDrawing(DrawingSplitMode.None));
        Assert.Empty(GameStart.Exceptions);
    }

    // A stickman 300 pixels high about the screen's centre: a round head, a body, two arms and two legs.
    static void DrawStickman()
    {
        var head = new Vector2[25];
        for (int i = 0; i < head.Length; i++)
        {
            float angle = Mathf.PI * 2 * i / (head.Length - 1);
            head[i] = new Vector2(960 + 40 * Mathf.Sin(angle), 650 + 40 * Mathf.Cos(angle));
        }
        DrawingScene.Stroke(head);
        DrawingScene.Line(935, 660, 935, 668);
        DrawingScene.Line(990, 660, 990, 668);
        DrawingScene.Line(960, 610, 960, 480);
        DrawingScene.Line(880, 560, 1040, 560);
        DrawingScene.Line(960, 480, 900, 350);
        DrawingScene.Line(960, 480, 1020, 350);
    }

    [Fact]
    public void TheFirstStickmanDrawnAndNamedBecomesThePlayerAndIsSaved()
    {
        Runner.Reset();
        GameStart.Boot();
        Player player = DrawingScene.Stickman<Player>(100);
        DrawingManager manager = DrawingScene.Build();
        Runner.Run(1.1f);
        StickmanDrawing stickman = (StickmanDrawing)manager.currentDrawing;
        DrawStickman();
        Assert.Equal(7, stickman.lines.Count);
        UIDrawControls.instance.Complete();
        UINameDropDown.instance.GetComponentInChildren<UIInput>().value = "Bob";
        UINameDropDown.instance.Done();
        Runner.Run(0.5f);

        Assert.Same(stickman, player.stickman);
        Rect head = stickman.head;
        Assert.True(head.Contains(stickman.leftEye.Value) && head.Contains(stickman.rightEye.Value));
        Assert.True(stickman.rightEye.Value.x > -stickman.leftEye.Value.x);
        Assert.True(stickman.leftHand.Value.x < head.xMin && stickman.rightHand.Value.x > head.xMax);
        Assert.True(stickman.leftHand.Value.y < head.yMin && stickman.leftFoot.Value.y < stickman.leftHand.Value.y);
        Assert.True(stickman.leftFoot.Value.x < 0 && stickman.rightFoot.Value.x > 0);
        Assert.Equal("Bob", SaveGameManager.instance.stickmen.Values.Single().name);
        Assert.Equal("Bob", SaveGameManager.instance.playerName);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheFriendDrawnAndNamedInTheIntroCompletesTheIntro()
    {
        Runner.Reset();
        GameStart.Boot();
        Player player = DrawingScene.Stickman<Player>(100);
        EvilFriend friend = DrawingScene.Stickman<EvilFriend>(200);
        DrawingManager manager = DrawingScene.Build(true);
        Runner.Run(1.1f);

        DrawStickman();
        UIDrawControls.instance.Complete();
        Runner.Run(0.5f);
        Assert.True(player.stickman);
        Assert.False(SaveGameManager.instance.saveData.introComplete);

        manager.DrawingForNewPencil(DrawingType.Friend);
        Runner.Frame();
        DrawStickman();
        UIDrawControls.instance.Complete();
        UINameDropDown.instance.GetComponentInChildren<UIInput>().value = "Sam";
        UINameDropDown.instance.Done();
        Runner.Run(0.5f);

        Assert.True(friend.stickman);
        Assert.Equal(DrawingType.Friend, friend.stickman.drawingType);
        Assert.True(SaveGameManager.instance.saveData.introComplete);
        Assert.Equal("Sam", SaveGameManager.instance.friends.Values.Single().name);
        Assert.Equal("Sam", SaveGameManager.instance.friendName);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AStickmanWithFeetFurtherApartRunsSlower()
    {
        Runner.Reset();
        GameStart.Boot();
        SaveGameManager.instance.SaveDrawing(DrawingScene.StickmanData(0.5f), 0);
        Player player = DrawingScene.Stickman<Player>(100);
        DrawingScene.Build();
        Runner.Run(1.1f);
        float narrow = player.runSpeed;

        SaveGameManager.instance.SaveDrawing(DrawingScene.StickmanData(3), 0);
        GameScreen.instance.HideSketchbook();
        Runner.Frame();

        Assert.Equal(1.8f, narrow);
        Assert.True(player.runSpeed < 1.5f);
        Assert.Empty(GameStart.Exceptions);
    }
}
