using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics.StandIn;
using UnityEngine.StandIn;
using Xunit;

public class SharingTests
{
    public SharingTests()
    {
        GameStart.UseOwnDataFolder("SharingTests");
    }

    static void SelectStickman(string name)
    {
        SaveGameManager save = SaveGameManager.instance;
        save.saveData.selectedStickman = save.SaveDrawingToFirstAvailable(DrawingScene.Data(DrawingType.Stickman, name));
    }

    static AnalyticsLog.RecordedEvent Event(string name)
    {
        return AnalyticsLog.events.LastOrDefault(e => e.name == name);
    }

    [Fact]
    public void TheSelectedDrawingIsPostedToTheSharingServer()
    {
        Runner.Reset();
        GameStart.Boot();
        StoryScene.Build();
        SelectStickman("Zed");
        int stored = GameStart.sharingServer.DrawingCount;
        Exception error = null;

        ShareService.instance.ShareScreenShot(DrawingType.Stickman, e => error = e);
        ServiceScene.WaitFor(() => Event("share") != null);

        Assert.Null(error);
        Assert.Equal(stored + 1, GameStart.sharingServer.DrawingCount);
        Assert.Contains("\"Zed\"", GameStart.sharingServer.GetDrawingJson((stored + 1).ToString()));
        Assert.Equal("shareDrawing", Event("share").data["action"]);
        Assert.Equal("Stickman", Event("share").data["drawingType"]);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheCommunityShareOpensTheGallerySubmitPageAndUploadsOnlyOnce()
    {
        Runner.Reset();
        GameStart.Boot();
        StoryScene.Build();
        SelectStickman("Zed Two");
        int stored = GameStart.sharingServer.DrawingCount;

        ShareService.instance.ShareScreenShotToCommunity(DrawingType.Stickman, null);
        ServiceScene.WaitFor(() => ApplicationState.openedUrls.Count == 1);
        ShareService.instance.ShareScreenShotToCommunity(DrawingType.Stickman, null);
        Runner.Run(0.5f);

        string url = "http://gallery.example/drawings/submit?drawing[title]=Zed%20Two&drawing[api_id]=" + (stored + 1) + "&drawing[type]=Stickman";
        Assert.Equal(new[] { url, url }, ApplicationState.openedUrls);
        Assert.Equal(stored + 1, GameStart.sharingServer.DrawingCount);
        Assert.Equal("shareDrawingCommunity", Event("share").data["action"]);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AShareThatCannotReachTheServerReportsItsErrorAndAnUnknownDrawingIsNotReceived()
    {
        Runner.Reset();
        GameStart.Boot();
        StoryScene.Build();
        string setting = Environment.GetEnvironmentVariable("SHARING_BASE_URL");
        SharingService offline;
        try
        {
            Environment.SetEnvironmentVariable("SHARING_BASE_URL", "http://127.0.0.1:9/api/");
            offline = new AndroidSharingService();
        }
        finally
        {
            Environment.SetEnvironmentVariable("SHARING_BASE_URL", setting);
        }
        Exception error = null;
        bool openFailed = false;
        Application.LogCallback log = (condition, stack, type) => openFailed |= condition.StartsWith("Error Opening Drawing");
        Application.logMessageReceived += log;
        try
        {
            StoryScene.screen.StartCoroutine(offline.Share(DrawingScene.Data(DrawingType.Sword, "Blade"), e => error = e).GetEnumerator());
            ServiceScene.WaitFor(() => error != null);

            GameObject tester = new GameObject("Receive Drawing Tester");
            tester.SetActive(false);
            tester.AddComponent<ReceiveDrawingTester>()._recieveTestDrawing = true;
            tester.SetActive(true);
            ServiceScene.WaitFor(() => openFailed);
        }
        finally
        {
            Application.logMessageReceived -= log;
        }

        Assert.IsAssignableFrom<System.Net.WebException>(error);
        Assert.Null(Event("share"));
        Assert.False(SharingService.instance.recievedDrawing);
    }

    [Fact]
    public void ADrawingFromTheTesterIsReceivedAndUsedByTheLevel()
    {
        Runner.Reset();
        GameStart.Boot();
        string id = ServiceScene.Posted(DrawingScene.Data(DrawingType.Friend, "Pal"));
        StoryScene.Build();

        GameObject tester = new GameObject("Receive Drawing Tester");
        tester.AddComponent<ReceiveDrawingTester>().recieveID = id;
        Runner.Frame();
        tester.GetComponent<ReceiveDrawingTester>()._recieveTestDrawing = true;
        ServiceScene.WaitFor(() => Event("useDrawing") != null);

        Assert.False(SharingService.instance.recievedDrawing);
        Assert.Equal("Pal", SharingService.instance.drawing.name);
        Assert.Equal("Friend", Event("useDrawing").data["drawingType"]);
        Assert.Empty(GameStart.Exceptions);
    }
}
