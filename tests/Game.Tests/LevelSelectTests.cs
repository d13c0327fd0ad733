using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class LevelSelectTests
{
    public LevelSelectTests()
    {
        GameStart.UseOwnDataFolder("LevelSelectTests");
    }

    // The level select reached from the title screen (whose DLCManager is kept across scenes).
    static LevelManager Open(int levelsUnlocked, int lastLevel, bool evilDefeated = false)
    {
        Runner.Reset();
        GameStart.Boot();
        MenuScene.RegisterScenes();
        SaveData data = SaveGameManager.instance.saveData;
        data.sketchbookCollected = true;
        data.levelsUnlocked = levelsUnlocked;
        data.lastLevel = lastLevel;
        data.evilDefeated = evilDefeated;
        data.friendSaved = evilDefeated;
        new GameObject("DLCManager").AddComponent<DLCManager>();
        SceneManager.LoadScene("LevelSelect");
        Runner.Run(1f);
        return Object.FindObjectOfType<LevelManager>();
    }

    static bool Click(string name)
    {
        bool clicked = UICamera.StandInClick(GameObject.Find(name));
        Runner.Frame();
        return clicked;
    }

    [Fact]
    public void TheBookOpensAtTheLastLevelTurnsUpToTheLastUnlockedAndStartsIt()
    {
        Runner.Reset();
        GameStart.Boot();
        MenuScene.RegisterScenes();
        SaveData data = SaveGameManager.instance.saveData;
        data.sketchbookCollected = true;
        data.levelsUnlocked = 3;
        data.lastLevel = 2;
        data.collectedColorBuddies.Add(Constants.GetColorBuddyFromID(ColorBuddyID.Level3x1));
        data.collectedHeartCrystals.Add(LevelID.Level3);
        GameStart.ToTitleScreen();
        TitleScreenTests.Click("Continue Button");
        Runner.Run(2f);
        Assert.Equal("LevelSelect", SceneManager.GetActiveScene().name);
        LevelManager manager = Object.FindObjectOfType<LevelManager>();
        Assert.Equal(2, manager.selectedPage);
        Assert.False(manager.pages[3].activeSelf);

        Assert.True(Click("Right"));
        Assert.False(Click("Right"));
        Runner.Run(0.6f);
        Assert.Equal(3, manager.selectedPage);
        Material[] beads = manager.bookmarkBeads.Select(b => b.sharedMaterial).ToArray();
        Assert.Equal(1, beads.Count(m => m == manager.colorBuddyActive));
        Assert.Equal(1, beads.Count(m => m == manager.colorBuddyInactive));
        Assert.Equal(manager.heartActive, beads[2]);
        Assert.False(manager.bookmarkBeads[5].enabled);

        Assert.True(Click("Start"));
        Runner.Run(0.3f);
        Assert.Equal(3, SaveGameManager.instance.saveData.lastLevel);
        Assert.Equal("Level 3", TitleScreenTests.Loading());
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AfterTheFinaleTheNinthPageStartsTheCreditsAndPageEightShowsTheFriend()
    {
        LevelManager manager = Open(8, 8, true);
        Assert.True(manager.bookmarkBeads[5].enabled);
        Assert.Equal(manager.stickmanActive, manager.bookmarkBeads[5].sharedMaterial);
        Assert.False(manager.bookmarkBeads[0].enabled);

        Assert.True(Click("Right"));
        Assert.Equal(9, manager.selectedPage);
        Click("Start");
        Runner.Run(0.3f);
        Assert.Equal("Credits", TitleScreenTests.Loading());
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ANewlyUnlockedPageMergesIntoTheBookThenOpens()
    {
        LevelManager.justUnlocked = true;
        LevelManager manager = Open(4, 2);
        Assert.Equal(3, manager.selectedPage);
        Assert.False(GameScreen.instance.gameObject.activeSelf);
        Assert.True(manager.pageMerge.activeSelf);
        Assert.False(manager.pages[3].activeSelf);

        Runner.Run(8f);
        Assert.Equal(4, manager.selectedPage);
        Assert.True(manager.pages[3].activeSelf);
        Assert.False(manager.pageMerge.activeSelf);
        Assert.True(GameScreen.instance.gameObject.activeSelf);
        Assert.False(LevelManager.justUnlocked);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void BackKeepsThePageAndGoesToTheTitleScreen()
    {
        LevelManager manager = Open(5, 4);
        Assert.True(Click("Left"));
        Click("Back");
        Runner.Run(0.6f);
        Assert.Equal(3, SaveGameManager.instance.saveData.lastLevel);
        Assert.Equal("TitleScreen", TitleScreenTests.Loading());
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ALevelShowsItsChapterTitleAndOtherScenesNone()
    {
        Runner.Reset();
        SceneManager.LoadScene("Level 3");
        Runner.Frame();
        LevelTitle title = Title();
        Runner.Frame();
        Assert.Equal("Chapter 3", title.chapter.text);
        Assert.Equal("The Canyon", title.title.text);

        SceneManager.LoadScene("LevelSelect");
        Runner.Frame();
        title = Title();
        Runner.Frame();
        Assert.Equal(string.Empty, title.chapter.text);
        Assert.Empty(GameStart.Exceptions);
    }

    static LevelTitle Title()
    {
        GameObject go = new GameObject("Level Title");
        go.SetActive(false);
        LevelTitle title = go.AddComponent<LevelTitle>();
        title.chapter = GameHost.Scenes.Child<UILabel>("Chapter", go.transform);
        title.title = GameHost.Scenes.Child<UILabel>("Title", go.transform);
        go.SetActive(true);
        return title;
    }
}
