using System;
using System.Collections.Generic;
using UnityEngine.StandIn;
using Xunit;

public class SaveAndLoadTests
{
    public SaveAndLoadTests()
    {
        GameStart.UseOwnDataFolder("SaveAndLoadTests");
    }

    [Fact]
    public void WhatOneStartSavesTheNextStartReads()
    {
        Runner.Reset();
        GameStart.Boot();
        GameStart.ToTitleScreen();
        SaveGameManager save = SaveGameManager.instance;
        DateTime checkedAt = new DateTime(2016, 3, 4, 5, 6, 7, DateTimeKind.Utc);
        save.saveData.levelsUnlocked = 4;
        save.saveData.evilDefeated = true;
        save.saveData.collectedPencils.Add(DrawingType.Pickaxe);
        save.saveData.lastCheckedForAchievements = checkedAt;
        save.drawnBelowData.roomsVisited.Add("Room3");
        save.drawnBelowData.lastHealth = 2.5f;
        save.saveData.selectedFriend = save.SaveDrawingToFirstAvailable(Friend("Ann"));
        save.SaveGameData();
        save.purchaseData.fullDrawnBelowUnlocked = true;
        save.SavePurchaseData();

        Runner.Reset(keepSavedData: true);
        GameStart.Boot();

        save = SaveGameManager.instance;
        Assert.Equal(4, save.saveData.levelsUnlocked);
        Assert.True(save.saveData.evilDefeated);
        Assert.Equal(new[] { DrawingType.Pickaxe }, save.saveData.collectedPencils);
        Assert.Equal(checkedAt, save.saveData.lastCheckedForAchievements);
        Assert.Equal(3, save.saveData.timesOpened);
        Assert.Equal(new[] { "Room0", "Room3" }, save.drawnBelowData.roomsVisited);
        Assert.Equal(2.5f, save.drawnBelowData.lastHealth);
        Assert.True(save.purchaseData.fullDrawnBelowUnlocked);
        DrawingData friend = save.friends[save.saveData.selectedFriend];
        Assert.Equal("Ann", friend.name);
        Assert.Equal(new DateTime(2016, 1, 2, 3, 4, 5, DateTimeKind.Utc), friend.lastModified);
        Assert.Equal(3f, friend.lines[0].points[1].x);
        Assert.Equal(0.25f, friend.lines[0].thickness);
        Assert.Equal("ANN", save.friendName);

        // At the title screen the quest names the saved friend, and Steam's DLC check (DLC not owned) wins over the file.
        GameStart.ToTitleScreen();
        Assert.Equal("YOUR QUEST:\nSAVE ANN", TitleScreenManager.instance.friendName.text);
        Assert.False(save.purchaseData.fullDrawnBelowUnlocked);
        Assert.Empty(GameStart.Exceptions);
    }

    static DrawingData Friend(string name)
    {
        LineData line = new LineData
        {
            points = new List<Vector3Data> { new Vector3Data(1f, 2f, 0f), new Vector3Data(3f, 4f, 0f) },
            color = new Vector4Data(1f, 0.5f, 0.25f, 0f),
            thickness = 0.25f,
            zIndex = 2
        };
        return new DrawingData
        {
            type = DrawingType.Friend,
            name = name,
            lines = new List<LineData> { line },
            lastModified = new DateTime(2016, 1, 2, 3, 4, 5, DateTimeKind.Utc)
        };
    }
}
