using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class SketchbookTests
{
    public SketchbookTests()
    {
        GameStart.UseOwnDataFolder("SketchbookTests");
    }

    // A level with the sketchbook collected and two stickmen saved, Bob (selected) and Sam.
    static UISketchbook Open(System.Action<SaveGameManager> saves = null, string scene = null)
    {
        Runner.Reset();
        GameStart.Boot();
        if (scene != null)
        {
            MenuScene.RegisterScenes();
            SceneManager.LoadScene(scene);
            Runner.Frame();
        }
        SaveGameManager save = SaveGameManager.instance;
        save.saveData.sketchbookCollected = true;
        save.saveData.sketchbookTutorialShown = true;
        save.saveData.levelsUnlocked = 2;
        save.SaveDrawing(DrawingScene.StickmanData(1), 0);
        DrawingData sam = DrawingScene.StickmanData(2);
        sam.name = "Sam";
        save.SaveDrawing(sam, 1);
        if (saves != null)
        {
            saves(save);
        }
        UISketchbook book = MenuScene.Sketchbook();
        Runner.Run(1.1f);
        GameScreen.instance.ShowSketchbook();
        Runner.Run(0.5f);
        return book;
    }

    [Fact]
    public void TheSketchbookShowsTheSavedStickmenAndDoneClosesItOnTheOneSelected()
    {
        UISketchbook book = Open();
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new[] { "Bob", "Sam" }, book.entries.Take(2).Select(e => e.drawingName.text));
        Assert.True(MenuScene.Entry(2).newLabel.gameObject.activeSelf);
        Assert.False(book.nextButton.gameObject.activeSelf);

        HudScene.Click(MenuScene.Entry(1).GetComponentInChildren<UIButton>());
        HudScene.Click(book.doneButton);
        Runner.Run(0.5f);

        Assert.Equal(1, SaveGameManager.instance.saveData.selectedStickman);
        Assert.True(MenuScene.Entry(1).selected.gameObject.activeSelf);
        Assert.False(book.visible);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheFirstSketchbookOfLevelOneIsATutorialOnce()
    {
        UISketchbook book = Open(save =>
        {
            save.saveData.sketchbookTutorialShown = false;
            save.saveData.levelsUnlocked = 1;
        });
        Assert.True(book.tutorialUI[0].activeSelf);
        Assert.False(book.realUI[0].activeSelf);
        Assert.True(SaveGameManager.instance.saveData.sketchbookTutorialShown);

        book.EndTutorial();
        Assert.True(book.realUI[0].activeSelf);
        Assert.False(book.tutorialUI[0].activeSelf);
        Assert.Equal("Bob", MenuScene.Entry(0).drawingName.text);
        GameScreen.instance.HideSketchbook();
        Runner.Run(0.5f);
        GameScreen.instance.ShowSketchbook();
        Assert.True(book.realUI[0].activeSelf);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void DoneInTheSketchbookLevelGoesToTheLevelSelect()
    {
        UISketchbook book = Open(null, "SketchbookLevel");
        HudScene.Click(book.doneButton);
        Runner.Run(1.5f);
        Assert.Equal("LevelSelect", TitleScreenTests.Loading());
        Runner.Run(1.5f);
        Assert.NotNull(Object.FindObjectOfType<LevelManager>());
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ToolTabsShowOnlyWithDrawingsOrTheirPencilAndStayLockedUntilThePencil()
    {
        UISketchbook book = Open(save => save.SaveDrawing(DrawingScene.Data(DrawingType.Pickaxe, "Pick"), 0));
        Assert.False(book.keyTab.gameObject.activeSelf);
        Assert.True(book.pickaxeTab.gameObject.activeSelf);
        Assert.Equal(0.45f, book.pickaxeTab.selectedTab.alpha);

        book.SelectPickaxe();
        Runner.Frame();
        Assert.Equal("Pick", MenuScene.Entry(0).drawingName.text);
        Assert.False(MenuScene.Entry(1).newLabel.gameObject.activeSelf);
        MenuScene.Entry(1).Clicked();
        Assert.Equal(0, SaveGameManager.instance.saveData.selectedPickaxe);
        Assert.Null(DrawingManager.instance.currentDrawing);

        SaveGameManager.instance.CollectPencil(DrawingType.Pickaxe);
        GameScreen.instance.ShowSketchbook();
        Runner.Frame();
        Assert.Equal(1f, book.pickaxeTab.selectedTab.alpha);
        MenuScene.Entry(1).Clicked();
        Runner.Frame();
        Assert.Equal(1, SaveGameManager.instance.saveData.selectedPickaxe);
        Assert.True(DrawingManager.instance.currentDrawing is PickaxeDrawing);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void PagesOfEightGoOnWhileTheLastPageIsFull()
    {
        UISketchbook book = Open(save =>
        {
            for (short i = 2; i < 8; i++)
            {
                save.SaveDrawing(DrawingScene.StickmanData(1), i);
            }
        });
        Assert.True(book.nextButton.gameObject.activeSelf);
        Assert.False(book.previousButton.gameObject.activeSelf);

        book.NextPage();
        Assert.Equal(8, MenuScene.Entry(0).index);
        Assert.True(MenuScene.Entry(0).newLabel.gameObject.activeSelf);
        Assert.False(book.nextButton.gameObject.activeSelf);
        Assert.True(book.previousButton.gameObject.activeSelf);

        MenuScene.Entry(0).Clicked();
        Runner.Frame();
        Assert.Equal(8, SaveGameManager.instance.saveData.selectedStickman);
        Assert.True(DrawingManager.instance.currentDrawing is StickmanDrawing);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void CopyGoesOnlyIntoAnEmptySlotAndDeleteAsksFirstButNeverTakesTheLast()
    {
        UISketchbook book = Open();
        SaveGameManager save = SaveGameManager.instance;
        book.CopyMode();
        MenuScene.Entry(1).Clicked();
        Assert.Equal(2, save.stickmen.Count);
        Assert.Equal(book.deleteFail, AudioLog.played.Last());
        book.CopyMode();
        MenuScene.Entry(2).Clicked();
        Assert.Equal("Bob", save.stickmen[2].name);
        Assert.Equal("Bob", MenuScene.Entry(2).drawingName.text);
        MenuScene.Entry(2).Clicked();

        book.ShowDeleteConfirm();
        Runner.Run(0.5f);
        UIConfirmDeleteDropDown confirm = book.GetComponentInChildren<UIConfirmDeleteDropDown>();
        Assert.True(confirm.visible);
        Assert.Contains("BOB", confirm.GetComponentInChildren<UILabel>().text);
        book.DeleteConfirm();
        Runner.Run(0.5f);
        Assert.False(confirm.gameObject.activeSelf);
        Assert.False(save.stickmen.ContainsKey(2));
        Assert.Contains(book.deleteSuccess, AudioLog.played);
        Assert.True(MenuScene.Entry(2).newLabel.gameObject.activeSelf);

        book.DeleteSelection();
        MenuScene.Entry(0).Clicked();
        book.ShowDeleteConfirm();
        Runner.Run(0.5f);
        Assert.False(confirm.visible);
        Assert.Single(save.stickmen);
        Assert.Equal(book.deleteFail, AudioLog.played.Last());
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ShareSendsTheSelectedDrawingWithAScreenshotAndEarnsTheAchievement()
    {
        UISketchbook book = Open();
        int shared = GameStart.sharingServer.DrawingCount;
        book.ShareClicked();
        Runner.Run(0.5f);
        Assert.True(book.shareDropDown.gameObject.activeSelf);

        book.ShareSelection();
        for (int i = 0; i < 500 && GameStart.sharingServer.DrawingCount == shared; i++)
        {
            System.Threading.Thread.Sleep(10);
            Runner.Frame();
        }
        Assert.Equal(shared + 1, GameStart.sharingServer.DrawingCount);
        Assert.NotNull(ShareService.instance.screenShot);
        Assert.Contains(GameAchievement.ShareADrawing, SaveGameManager.instance.saveData.collectedAchievements);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheSharingTutorialExplainsOnceThenOpensTheSketchbookAtThePickaxe()
    {
        UISketchbook book = Open();
        GameScreen.instance.HideSketchbook();
        Runner.Run(0.5f);
        Player player = DrawingScene.Stickman<Player>(0);
        player.gameObject.tag = "Player";
        GameObject trigger = new GameObject("Sharing Tutorial");
        trigger.AddComponent<BoxCollider>().isTrigger = true;
        trigger.AddComponent<SharingTutorialTrigger>();
        Runner.Run(1f);

        Assert.True(trigger == null);
        Assert.True(SaveGameManager.instance.saveData.sharingExplained);
        UIExplainShareDropDown explain = GameScreen.instance.explainShareDropDown;
        Assert.True(explain.gameObject.activeSelf);
        explain.Hide();
        Runner.Run(0.5f);
        Assert.True(book.visible);
        Assert.Equal(DrawingType.Pickaxe, book.currentTab);

        GameObject again = new GameObject("Sharing Tutorial");
        again.AddComponent<SharingTutorialTrigger>();
        Runner.Frame();
        Assert.True(again == null);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void CompletingEveryCollectionSavesTheFourRewardDrawingsToFreeSlotsOnce()
    {
        Runner.Reset();
        GameStart.Boot();
        SaveData data = SaveGameManager.instance.saveData;
        for (int i = 0; i < 14; i++)
        {
            data.collectedColorBuddies.Add((EpicColor)i);
            data.collectedPuzzlePieces.Add((PuzzlePieceID)i);
            data.collectedHeartCrystals.Add((LevelID)(i % 7 + 1));
        }
        SaveGameManager.instance.SaveDrawing(DrawingScene.StickmanData(1), 0);
        HudScene.Build();
        UIFinalReward reward = MenuScene.FinalReward();
        Runner.Run(3.5f);
        Assert.False(HudScene.screen.gameUIVisible);
        Runner.Run(2f);

        SaveGameManager save = SaveGameManager.instance;
        Assert.Equal("RewardStickman", save.stickmen[1].name);
        Assert.Equal("RewardPickaxe", save.pickaxes[0].name);
        Assert.Equal("RewardSword", save.swords[0].name);
        Assert.Equal("RewardKey", save.keys[0].name);
        Assert.Single(reward.keyDrawing.lines);
        Assert.True(data.collectionsComplete);
        Assert.Contains(GameAchievement.CollectionComplete, data.collectedAchievements);
        Assert.True(reward.gameObject.activeSelf);
        Assert.Equal("COLLECTIONS COMPLETE", reward.GetComponentInChildren<UILabel>().text);

        reward.Hide();
        Runner.Run(0.5f);
        Assert.False(reward.gameObject.activeSelf);
        Assert.True(HudScene.screen.gameUIVisible);
        reward = MenuScene.FinalReward();
        Runner.Frame();
        Assert.True(reward == null);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ALevelsDevStickmanIsOfferedOnceThenGone()
    {
        Runner.Reset();
        GameStart.Boot();
        SaveGameManager.instance.SaveDrawing(DrawingScene.StickmanData(1), 0);
        for (int visit = 0; visit < 2; visit++)
        {
            HudScene.Build();
            GameObject trigger = new GameObject("Dev Stickman");
            trigger.transform.position = new Vector3(30, 0, 0);
            trigger.AddComponent<BoxCollider>().isTrigger = true;
            trigger.AddComponent<DevStickmanShareTrigger>().levelID = LevelID.Level2;
            Runner.Frame();
            HudScene.player.transform.position = new Vector3(30, 0, 0);
            Runner.Run(1.5f);

            Assert.True(trigger == null);
            Assert.Equal(visit == 0, UIReceiveDrawingScreen.instance.visible);
            Assert.Equal(visit == 0, UIReceiveDrawingScreen.instance.nameLabel.text.StartsWith("DEV"));
        }
        Assert.Equal(new[] { LevelID.Level2 }, SaveGameManager.instance.saveData.collectedDevStickmenLevels);
        Assert.Empty(GameStart.Exceptions);
    }
}
