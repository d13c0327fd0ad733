using Steamworks;
using Steamworks.StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class DrawnBelowTitleTests
{
    public DrawnBelowTitleTests()
    {
        GameStart.UseOwnDataFolder("DrawnBelowTitleTests");
    }

    static void ToDrawnBelowMenu()
    {
        TitleScreenTests.Click("Drawn Below Button");
        Runner.Run(2.5f);
    }

    [Fact]
    public void TheDrawnBelowMenuOpensAndClosesFromTheTitle()
    {
        Runner.Reset();
        GameStart.Boot();
        GameStart.ToTitleScreen();
        TitleScreenManager title = TitleScreenManager.instance;
        Assert.True(title.drawnBelowBounce.enabled);

        TitleScreenTests.Click("Drawn Below Button");
        Assert.True(title.animator.StandInIsTriggerSet("ToDLC"));
        Runner.Run(2.5f);

        Assert.True(DLCManager.instance.isDLC);
        Assert.True(SaveGameManager.instance.drawnBelowVisited);
        Assert.False(title.drawnBelowBounce.enabled);
        Assert.True(title.drawnBelowMenu.gameObject.activeSelf);
        Assert.Equal(1f, title.drawnBelowMenu.alpha);
        Assert.False(title.friendName.gameObject.activeSelf);
        Assert.Equal("GET DRAWN BELOW", title.drawnBelowNewGameText.text);
        Assert.False(title.drawnBelowContinue.activeSelf);

        TitleScreenTests.Click("Main Game Button");
        Runner.Run(2.5f);
        Assert.True(title.animator.StandInIsTriggerSet("FromDLC"));
        Assert.False(DLCManager.instance.isDLC);
        Assert.False(title.drawnBelowMenu.gameObject.activeSelf);
        Assert.Equal("YOUR QUEST:\nSTOP THE ONE WHO TOOK BOB", title.friendName.text);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void GetOpensTheSteamStoreAndABuyDuringTheOverlayUnlocksNewGame()
    {
        Runner.Reset();
        GameStart.Boot();
        GameStart.ToTitleScreen();
        ToDrawnBelowMenu();

        TitleScreenTests.Click("Drawn Below New Game");
        Assert.Equal(new[] { "ActivateGameOverlayToStore(487320, k_EOverlayToStoreFlag_AddToCartAndShow)" }, SteamState.OverlayCalls);
        Assert.False(SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked);

        SteamState.OwnDlc(DLCManager.drawnBelowDLCAppID);
        SteamState.Raise(new DlcInstalled_t { m_nAppID = DLCManager.drawnBelowDLCAppID });

        Assert.True(SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked);
        Assert.Equal("NEW GAME", TitleScreenManager.instance.drawnBelowNewGameText.text);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheFreeRunIsHardcoreAndStartsAfresh()
    {
        Runner.Reset();
        GameStart.Boot();
        SaveGameManager.instance.drawnBelowData.completedPuzzles.Add("Room2");
        GameStart.ToTitleScreen();
        ToDrawnBelowMenu();
        TitleScreenManager title = TitleScreenManager.instance;
        Assert.False(title.drawnBelowContinue.activeSelf);

        TitleScreenTests.Click("Drawn Below Free Run");
        Runner.Run(1f);
        Assert.True(title.drawnBelowFreeMenu.visible);
        Assert.Equal("GET THE FULL DRAWN BELOW FOR $0.99 TO CONTINUE", title.drawnBelowFreeMenu.text.text);
        TitleScreenTests.Click("Drawn Below Free Menu/Continue");
        Runner.Frame();

        Assert.Equal("DLCLoadingScreen", SceneManager.GetActiveScene().name);
        Assert.True(SaveGameManager.instance.drawnBelowData.isHardCore);
        Assert.Empty(SaveGameManager.instance.drawnBelowData.completedPuzzles);
        Assert.Contains("\"isHardcore\":true", PlayerPrefs.GetString(SaveGameManager.drawnBelowDataKey));
        Assert.True(DLCManager.instance.isHardcore);
    }

    [Fact]
    public void WhenOwnedTheMainGameWarningComesFirstAndANewRunMayBeHardcore()
    {
        Runner.Reset();
        SteamState.OwnDlc(DLCManager.drawnBelowDLCAppID);
        GameStart.Boot();
        SaveGameManager.instance.drawnBelowData.completedPuzzles.Add("Room2");
        GameStart.ToTitleScreen();
        ToDrawnBelowMenu();
        TitleScreenManager title = TitleScreenManager.instance;
        Assert.True(SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked);
        Assert.True(title.drawnBelowContinue.activeSelf);

        TitleScreenTests.Click("Drawn Below New Game");
        Runner.Run(1f);
        Assert.True(title.drawnBelowMainGameWarning.visible);
        TitleScreenTests.Click("Drawn Below Main Game Warning/Continue");
        Runner.Run(1f);
        Assert.False(title.drawnBelowMainGameWarning.visible);
        Assert.Equal(Localization.Get("DLCNewGameWarning").ToUpperInvariant(), title.newGameMenu.newGameWarning.text);
        TitleScreenTests.Click("New Game Menu/Hardcore Toggle");
        Assert.True(title.newGameMenu.hardCoreToggleCheck.activeSelf);
        TitleScreenTests.Click("New Game Menu/Yes");
        Runner.Frame();

        Assert.Equal("DLCLoadingScreen", SceneManager.GetActiveScene().name);
        Assert.True(SaveGameManager.instance.drawnBelowData.isHardCore);
        Assert.Empty(SaveGameManager.instance.drawnBelowData.completedPuzzles);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheReminderComesOnceTwoStartsAfterTheFirstAndLeadsToDrawnBelow()
    {
        Runner.Reset();
        for (int start = 1; start <= 2; start++)
        {
            Runner.Reset(keepSavedData: true);
            GameStart.Boot();
            GameStart.ToTitleScreen();
            Runner.Run(5f);
            Assert.False(TitleScreenManager.instance.drawnBelowReminder.visible);
            SaveGameManager.instance.SaveGameData();
        }

        Runner.Reset(keepSavedData: true);
        GameStart.Boot();
        GameStart.ToTitleScreen();
        Runner.Run(5f);
        Assert.True(TitleScreenManager.instance.drawnBelowReminder.visible);
        TitleScreenTests.Click("Drawn Below Reminder/Go");
        Runner.Run(1.5f);
        Assert.True(DLCManager.instance.isDLC);
        Assert.True(TitleScreenManager.instance.drawnBelowMenu.gameObject.activeSelf);

        Runner.Reset(keepSavedData: true);
        GameStart.Boot();
        GameStart.ToTitleScreen();
        Runner.Run(5f);
        Assert.False(TitleScreenManager.instance.drawnBelowReminder.visible);
        Assert.Empty(GameStart.Exceptions);
    }
}
