using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class SaveGameRulesTests
{
    public SaveGameRulesTests()
    {
        GameStart.UseOwnDataFolder("SaveGameRulesTests");
    }

    static SaveGameManager AtTitleScreen()
    {
        GameStart.Boot();
        GameStart.ToTitleScreen();
        return SaveGameManager.instance;
    }

    [Fact]
    public void DrawingSlotsFillTheFirstEmptyCopyToFreeSlotsAndKeepTheLastDrawing()
    {
        Runner.Reset();
        SaveGameManager save = AtTitleScreen();

        Assert.Equal(0, save.SaveDrawingToFirstAvailable(Stickman("A")));
        Assert.Equal(1, save.SaveDrawingToFirstAvailable(Stickman("B")));
        Assert.True(save.CopyDrawing(DrawingType.Stickman, 0, 5));
        Assert.False(save.CopyDrawing(DrawingType.Stickman, 1, 5));
        Assert.Equal("A", save.stickmen[5].name);
        Assert.Equal(2, save.GetFirstEmptySlot(DrawingType.Stickman));

        save.saveData.selectedStickman = 0;
        Assert.True(save.DeleteDrawing(DrawingType.Stickman, 0));
        Assert.Equal(1, save.saveData.selectedStickman);
        Assert.Equal(0, save.GetFirstEmptySlot(DrawingType.Stickman));
        Assert.True(save.DeleteDrawing(DrawingType.Stickman, 5));
        Assert.False(save.DeleteDrawing(DrawingType.Stickman, 1));
        Assert.Equal("B", Assert.Single(save.stickmen).Value.name);
    }

    [Fact]
    public void CollectingTwiceKeepsOneAndHeartsRaiseMaxHealthOfTheGamePlayed()
    {
        Runner.Reset();
        SaveGameManager save = AtTitleScreen();

        for (int i = 0; i < 2; i++)
        {
            save.CollectPencil(DrawingType.Sword);
            save.CollectHeartCrystal(LevelID.Level2);
            save.CollectPuzzlePiece(PuzzlePieceID.Level1x2);
            save.CollectColorBuddy(EpicColor.Purple);
        }

        Assert.Single(save.saveData.collectedPencils);
        Assert.Single(save.saveData.collectedHeartCrystals);
        Assert.Single(save.saveData.collectedPuzzlePieces);
        Assert.Single(save.saveData.collectedColorBuddies);
        Assert.Equal(4, save.GetPlayerMaxHealth());

        DLCManager.instance.isDLC = true;
        save.CollectHeartCrystal(LevelID.Level3);
        save.CollectHeartCrystal(LevelID.Level4);
        Assert.Equal(5, save.GetPlayerMaxHealth());
        Assert.Single(save.saveData.collectedHeartCrystals);
        DLCManager.instance.isDLC = false;
        Assert.Equal(4, save.GetPlayerMaxHealth());
    }

    [Fact]
    public void NewGameForgetsProgressButKeepsAchievements()
    {
        Runner.Reset();
        SaveGameManager save = AtTitleScreen();
        save.EarnAchievement(GameAchievement.BeatFirstBoss);
        save.saveData.levelsUnlocked = 5;
        save.CollectPencil(DrawingType.Key);

        save.NewGame();
        Runner.Reset(keepSavedData: true);
        GameStart.Boot();

        save = SaveGameManager.instance;
        Assert.Equal(0, save.saveData.levelsUnlocked);
        Assert.Empty(save.saveData.collectedPencils);
        Assert.Equal(new List<GameAchievement> { GameAchievement.BeatFirstBoss }, save.saveData.collectedAchievements);
    }

    [Fact]
    public void CollectionsCompleteOnceWithAllBuddiesPiecesAndHearts()
    {
        Runner.Reset();
        SaveGameManager save = AtTitleScreen();
        foreach (PuzzlePieceID piece in Enum.GetValues(typeof(PuzzlePieceID)))
        {
            save.CollectPuzzlePiece(piece);
        }
        for (int level = 1; level <= 7; level++)
        {
            save.CollectHeartCrystal((LevelID)level);
        }
        for (int color = 1; color <= 13; color++)
        {
            save.CollectColorBuddy((EpicColor)color);
        }
        Assert.False(save.CheckCollectionsJustCompleted());

        save.CollectColorBuddy((EpicColor)14);
        Assert.True(save.CheckCollectionsJustCompleted());
        save.saveData.collectionsComplete = true;
        Assert.False(save.CheckCollectionsJustCompleted());
    }

    [Fact]
    public void DrawnBelowProgressIsKeptAsideForTheTrialAndRestoredAfterPurchase()
    {
        Runner.Reset();
        SaveGameManager save = AtTitleScreen();
        save.drawnBelowData.roomsVisited.Add("Room5");
        save.drawnBelowData.lastHealth = 4f;

        save.BackupAndClearDrawnBelowData();
        Assert.True(save.drawnBelowData.isHardCore);
        Assert.DoesNotContain("Room5", save.drawnBelowData.roomsVisited);

        save.RestoreDrawnBelowDataPostPurchase();
        Assert.False(save.drawnBelowData.isHardCore);
        Assert.Contains("Room5", save.drawnBelowData.roomsVisited);
        Assert.Equal(4f, save.drawnBelowData.lastHealth);
    }

    [Fact]
    public void BrokenSavedJsonStartsAFreshSave()
    {
        Runner.Reset();
        PlayerPrefs.SetString(SaveGameManager.saveDataKey, "{\"levelsUnlocked\": 3, \"evilDefeated\": tr");
        PlayerPrefs.SetString(SaveGameManager.drawingSaveDataKey, "not json");

        GameStart.Boot();

        SaveGameManager save = SaveGameManager.instance;
        Assert.True(save.triedToLoadSaveData);
        Assert.Equal(0, save.saveData.levelsUnlocked);
        Assert.False(save.saveData.evilDefeated);
        Assert.Empty(save.stickmen);
        Assert.Equal("BOB", save.friendName);
        Assert.Empty(GameStart.Exceptions);
    }

    static DrawingData Stickman(string name)
    {
        return new DrawingData { type = DrawingType.Stickman, name = name, lines = new List<LineData>() };
    }
}
