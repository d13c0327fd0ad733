using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class DrawingToolTests
{
    public DrawingToolTests()
    {
        GameStart.UseOwnDataFolder("DrawingToolTests");
    }

    // A saved stickman and a saved pickaxe, the pickaxe and sword pencils collected, then a level with the player.
    static Player Level(string pickaxeName)
    {
        SaveGameManager save = SaveGameManager.instance;
        save.SaveDrawing(DrawingScene.StickmanData(2), 0);
        save.SaveDrawing(DrawingScene.Data(DrawingType.Pickaxe, pickaxeName,
            DrawingScene.LineData(EpicColor.DarkRed, 0.5f, new Vector2(0, -3), new Vector2(0, 3)),
            DrawingScene.LineData(EpicColor.Purple, 0.5f, new Vector2(-2, 3), new Vector2(2, 3))), 0);
        save.saveData.collectedPencils.Add(DrawingType.Pickaxe);
        save.saveData.collectedPencils.Add(DrawingType.Sword);
        save.saveData.sketchbookCollected = true;
        Player player = DrawingScene.Stickman<Player>(100);
        DrawingScene.Build();
        Runner.Run(1.1f);
        return player;
    }

    [Fact]
    public void TheInventoryBarEquipsACollectedToolAndOpensTheCanvasForAnEmptySlot()
    {
        Runner.Reset();
        GameStart.Boot();
        Player player = Level("Pick");
        UIInventoryBar bar = Object.FindObjectOfType<UIInventoryBar>();
        Assert.True(player.stickman);
        Assert.False(bar.keyButton.gameObject.activeSelf);

        UICamera.StandInClick(bar.pickAxeButton.gameObject);
        Runner.Frame();
        PickaxeDrawing pickaxe = Assert.IsType<PickaxeDrawing>(player.activeTool);
        Assert.Equal("Pick", pickaxe.name);
        Assert.Equal(ToolType.Pickaxe, SaveGameManager.instance.saveData.selectedTool);
        Assert.True(bar.pickAxeSelected.gameObject.activeSelf);

        UICamera.StandInClick(bar.swordButton.gameObject);
        Runner.Frame();
        Assert.Null(player.activeTool);
        Assert.IsType<SwordDrawing>(DrawingManager.instance.currentDrawing);
        Assert.True(Object.FindObjectOfType<DrawCanvas>());
        Assert.Equal(DrawingType.Sword, UISketchbook.instance.currentTab);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AToolsPowerSpeedAndColourFollowItsDrawingAndTheSelectionIsKeptForTheNextStart()
    {
        Runner.Reset();
        GameStart.Boot();
        Player player = Level("Master Pick");
        UICamera.StandInClick(Object.FindObjectOfType<UIInventoryBar>().pickAxeButton.gameObject);
        Runner.Frame();
        PickaxeDrawing master = (PickaxeDrawing)player.activeTool;
        Assert.True(master.masterTool);
        Assert.Equal(EpicColor.DarkRed, master.toolColor);

        PickaxeDrawing plain = new GameObject().AddComponent<PickaxeDrawing>();
        plain.LoadDrawing(DrawingScene.Data(DrawingType.Pickaxe, "Pick", SaveGameManager.instance.pickaxes[0].lines.ToArray()));
        PickaxeDrawing small = new GameObject().AddComponent<PickaxeDrawing>();
        small.LoadDrawing(DrawingScene.Data(DrawingType.Pickaxe, "Small",
            DrawingScene.LineData(EpicColor.Purple, 0.5f, new Vector2(0, 0), new Vector2(0, 1)),
            DrawingScene.LineData(EpicColor.DarkRed, 0.5f, new Vector2(-1, 1), new Vector2(1, 1))));
        Assert.False(plain.masterTool);
        Assert.Equal(2 * plain.toolPower, master.toolPower, 3);
        Assert.True(small.toolPower < plain.toolPower);
        Assert.True(small.toolSpeed > plain.toolSpeed);

        Runner.Reset(keepSavedData: true);
        GameStart.Boot();
        player = DrawingScene.Stickman<Player>(100);
        DrawingScene.Build();
        Runner.Run(1.1f);
        Assert.Equal("Master Pick", Assert.IsType<PickaxeDrawing>(player.activeTool).name);
        Assert.Empty(GameStart.Exceptions);
    }
}
