using System;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using Steamworks.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

public class SteamTests
{
    public SteamTests()
    {
        GameStart.UseOwnDataFolder("SteamTests");
    }

    [Fact]
    public void SavesGoToTheSteamCloudWhileSteamRunsElseToPlayerPrefs()
    {
        Runner.Reset();
        GameStart.Boot();
        SteamFileService files = new SteamFileService();
        string save = "{\"name\":\"Zoë\"}";
        List<string> read = new List<string>();

        files.Write("drawingSaveData", save);
        files.Read("drawingSaveData", read.Add);
        Assert.True(SteamRemoteStorage.FileExists("drawingSaveData"));
        Assert.False(PlayerPrefs.HasKey("drawingSaveData"));
        Assert.Equal(new[] { save }, read);
        files.Delete("drawingSaveData");
        Assert.False(SteamRemoteStorage.FileExists("drawingSaveData"));

        Object.DestroyImmediate(GameObject.Find("SteamManager"));
        files.Write("saveData", save);
        Assert.Equal(save, PlayerPrefs.GetString("saveData"));
        Assert.False(SteamRemoteStorage.FileExists("saveData"));

        new GameObject("SteamManager").AddComponent<SteamManager>();
        read.Clear();
        files.Read("saveData", read.Add);
        Assert.Equal(save, read.Last());
    }

    [Fact]
    public void TimeStandsStillWhileTheSteamOverlayIsOpen()
    {
        Runner.Reset();
        GameStart.Boot();
        Time.timeScale = 0.5f;

        SteamState.Raise(new GameOverlayActivated_t { m_bActive = 1 });
        float time = Time.time;
        Runner.Run(1f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(time, Time.time);

        SteamState.Raise(new GameOverlayActivated_t { m_bActive = 0 });
        Assert.Equal(0.5f, Time.timeScale);
        Runner.Run(1f);
        Assert.True(Time.time > time);
    }

    [Fact]
    public void ASharedDrawingListsFriendsToInviteAndAnAcceptedInviteDownloadsIt()
    {
        Runner.Reset();
        GameStart.Boot();
        StoryScene.Build();
        SteamShareCanvas canvas = ServiceScene.ShareCanvas();
        SteamState.AddFriend(new CSteamID(7UL), "Kim");
        SteamSharingService steam = new SteamSharingService();
        int stored = GameStart.sharingServer.DrawingCount;

        StoryScene.screen.StartCoroutine(steam.Share(DrawingScene.Data(DrawingType.Key, "Opener"), null).GetEnumerator());
        ServiceScene.WaitFor(() => canvas.gameObject.activeSelf);
        string id = (stored + 1).ToString();
        SteamUserButton kim = canvas.buttons.Single();
        Assert.Equal("Kim", kim.userName.text);
        Assert.Equal("-epic2://" + id, kim.shareString);
        kim.button.onClick.Invoke();
        Assert.Equal("InviteUserToGame(7, -epic2://" + id + ")", SteamState.OverlayCalls.Single());
        Assert.True(canvas.successPanel.gameObject.activeSelf);

        SteamState.Raise(new GameRichPresenceJoinRequested_t { m_steamIDFriend = new CSteamID(7UL), m_rgchConnect = kim.shareString });
        ServiceScene.WaitFor(() => steam.recievedDrawing);
        Assert.Equal("Opener", steam.drawing.name);

        canvas.ShareLink();
        string baseUrl = Environment.GetEnvironmentVariable("SHARING_BASE_URL").Replace("/api/", string.Empty);
        Assert.StartsWith(baseUrl + "/send?id=" + id + "&url=", ApplicationState.openedUrls.Single());
        Assert.False(canvas.gameObject.activeSelf);
        Assert.Empty(GameStart.Exceptions);
    }
}
