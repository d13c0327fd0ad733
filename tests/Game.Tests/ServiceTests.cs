using System;
using System.Collections.Generic;
using System.Linq;
using MATSDK.StandIn;
using Steamworks.StandIn;
using UnityEngine;
using UnityEngine.Analytics.StandIn;
using UnityEngine.Purchasing.StandIn;
using UnityEngine.StandIn;
using Xunit;

public class ServiceTests
{
    public ServiceTests()
    {
        GameStart.UseOwnDataFolder("ServiceTests");
    }

    // The save as the game loads it back.
    static SaveGameManager Saved()
    {
        SaveGameManager.instance.LoadFromPlayerPrefs();
        return SaveGameManager.instance;
    }

    // The booted game and a level's DLCManager (saving asks it whether the DLC is played).
    static void BootInALevel()
    {
        Runner.Reset();
        GameStart.Boot();
        new GameObject("DLCManager").AddComponent<DLCManager>();
        Runner.Frame();
    }

    [Fact]
    public void OnSteamAnAchievementIsSetWithSteamAndKeptOnceInTheSave()
    {
        BootInALevel();
        SteamAchievementService steam = new SteamAchievementService();

        steam.EarnAchievement(GameAchievement.BeatFirstBoss);
        steam.EarnAchievement(GameAchievement.BeatFirstBoss);
        Assert.Equal(new[] { "BeatFirstBoss" }, SteamState.Achievements);
        Assert.Equal(new[] { GameAchievement.BeatFirstBoss }, Saved().saveData.collectedAchievements);

        steam.EarnAchievements(new List<GameAchievement> { GameAchievement.SaveFriend, GameAchievement.BeatFirstBoss });
        Assert.Equal(new[] { GameAchievement.BeatFirstBoss, GameAchievement.SaveFriend }, Saved().saveData.collectedAchievements);
        Assert.Contains("SaveFriend", SteamState.Achievements);

        steam.ClearAchievements();
        Assert.Empty(SteamState.Achievements);
        Assert.Empty(Saved().saveData.collectedAchievements);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AchievementsFromTheProgressAreCheckedOnceSignedInAndADeclinedSignInIsRemembered()
    {
        BootInALevel();
        AchievementService service = AchievementService.instance;
        SaveGameManager save = SaveGameManager.instance;
        save.saveData.levelsUnlocked = 2;
        save.saveData.friendSaved = true;

        save.CheckForAllAchievements();
        Assert.Empty(save.saveData.collectedAchievements);

        bool signedIn = false;
        service.SignIn(() => signedIn = true);
        save.CheckForAllAchievements();
        Assert.True(signedIn);
        Assert.Equal(new[] { GameAchievement.BeatFirstBoss, GameAchievement.SaveFriend }, Saved().saveData.collectedAchievements);
        save.saveData.evilDefeated = true;
        save.CheckForAllAchievements();
        Assert.DoesNotContain(GameAchievement.DefeatEvilInk, save.saveData.collectedAchievements);

        service.SignOut(() => { });
        Assert.False(service.isLoggedIn);
        PlayerPrefs.SetString("DeclinedSignIn", "1");
        service.Initialize();
        Assert.True(service.declinedSignIn);
        PlayerPrefs.DeleteKey("DeclinedSignIn");
        service.Initialize();
        Assert.False(service.declinedSignIn);
    }

    [Fact]
    public void ThePcStoreGrantsWhatIsBoughtAtItsPrices()
    {
        BootInALevel();
        PurchaseService store = PurchaseService.instance;
        Assert.Equal("$0.99 $2.99 error", store.GetPrice("drawnbelow") + " " + store.GetPrice("fullgame") + " " + store.GetPrice("x"));
        bool bought = false;

        store.Purchase("drawnbelow", () => bought = true, e => Assert.Fail(e.Message));

        Assert.True(bought);
        Assert.True(Saved().purchaseData.fullDrawnBelowUnlocked);
    }

    [Fact]
    public void TheMobileStoreOwnsNothingUntilAReceiptIsThere()
    {
        BootInALevel();
        UnityPurchaseService store = new UnityPurchaseService();
        store.Initialize();
        Assert.False(SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked);
        Assert.Equal("$0.99", store.GetPrice("drawnbelow"));
        Exception failed = null;
        Exception restoreFailed = null;

        store.Purchase("drawnbelow", () => Assert.Fail("bought"), e => failed = e);
        store.RestorePurchases(() => Assert.Fail("restored"), e => restoreFailed = e);

        Assert.Equal("OnPurchaseFailed: UserCancelled", failed.Message);
        Assert.StartsWith("RestorePurchases FAIL. Not supported", restoreFailed.Message);
        Assert.False(SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked);

        Store.GrantReceipt("drawnbelow");
        new UnityPurchaseService().Initialize();
        Assert.True(Saved().purchaseData.fullDrawnBelowUnlocked);
        bool bought = false;
        store.Purchase("drawnbelow", () => bought = true, e => Assert.Fail(e.Message));
        Assert.True(bought);
        Assert.Equal("drawnbelow", AnalyticsLog.events.Last().data["productId"]);
    }

    [Fact]
    public void TheGameStartLevelsAndPencilsAreReportedWithTheirFields()
    {
        BootInALevel();
        Assert.Equal(0, AnalyticsLog.events.Single(e => e.name == "gameStarted").data["userDrawings"]);

        GameStart.ToTitleScreen();
        SaveGameManager.instance.CollectPencil(DrawingType.Sword);
        AnalyticsService.instance.TrackLevelCompleted();

        Assert.Equal("TitleScreen", AnalyticsLog.events.Last(e => e.name == "missionStarted").data["missionID"]);
        Assert.Equal("Sword", AnalyticsLog.events.Single(e => e.name == "collectPencil").data["drawingType"]);
        Assert.Equal("TitleScreen", AnalyticsLog.events.Single(e => e.name == "missionCompleted").data["missionID"]);
        Assert.Empty(MATCalls.calls);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheComeBackNotificationIsScheduledOnlyOnTheFirstOpen()
    {
        BootInALevel();
        Assert.Equal(2, SaveGameManager.instance.saveData.timesOpened);
        SaveGameManager.instance.SaveGameData();

        Runner.Reset(keepSavedData: true);
        GameStart.Boot();
        Runner.Frame();

        Assert.Equal(3, SaveGameManager.instance.saveData.timesOpened);

        // On an iPhone the service is the iOS one (picked by platform once a process), scheduling Startup's call.
        DateTime date = DateTime.Now.AddDays(7d);
        new iOSLocalNotificationService().CreateNotification(date, Localization.Get("LocalNotification"));
        UnityEngine.iOS.LocalNotification scheduled = ApplicationState.scheduledNotifications.Single();
        Assert.Equal(date, scheduled.fireDate);
        Assert.Equal("Your stickman misses you! Come back and draw.", scheduled.alertBody);
    }
}
