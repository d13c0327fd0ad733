using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class CreditsTests
{
    public CreditsTests()
    {
        GameStart.UseOwnDataFolder("CreditsTests");
    }

    // The game after the finale: Bob drawn, the friend Sam drawn and (or not) saved.
    static void Finale(bool friendSaved)
    {
        Runner.Reset();
        GameStart.Boot();
        MenuScene.RegisterScenes();
        SaveGameManager save = SaveGameManager.instance;
        save.SaveDrawing(DrawingScene.StickmanData(1), 0);
        DrawingData sam = DrawingScene.StickmanData(2);
        sam.type = DrawingType.Friend;
        sam.name = "Sam";
        save.SaveDrawing(sam, 0);
        save.saveData.friendSaved = friendSaved;
    }

    static StickmanDrawing Drawn(CreditsScene page)
    {
        return page.GetComponentInChildren<CreditsStickman>(true).GetComponentInChildren<StickmanDrawing>(true);
    }

    [Fact]
    public void ThePagesPlayOnTheirTimersWithBothStickmenThenTheTextScrollsAndTheTitleScreenReturns()
    {
        Finale(true);
        SceneManager.LoadScene("Credits");
        Runner.Run(0.5f);
        CreditsController credits = CreditsController.instance;
        Assert.False(credits.scenes[0].gameObject.activeSelf);

        Runner.Run(1f);
        Assert.True(credits.scenes[0].gameObject.activeSelf);
        Assert.Equal("Bob", Drawn(credits.scenes[0]).name);
        Runner.Run(2f);
        Assert.True(credits.scenes[1].gameObject.activeSelf);
        Assert.Equal("Sam", Drawn(credits.scenes[1]).name);
        Assert.True(credits.bookAnim.StandInIsTriggerSet("Next"));
        Runner.Run(3f);
        Assert.False(credits.scenes[0].gameObject.activeSelf);
        Assert.True(credits.creditsContainer.activeSelf);

        Runner.Run(2f);
        Assert.False(credits.theEnd.activeSelf);
        Runner.Run(5f);
        Assert.True(credits.theEnd.activeSelf);
        Runner.Run(2.5f);
        Assert.Equal("TitleScreen", TitleScreenTests.Loading());
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void WithoutTheFriendSavedOnlyThePlayerAppearsAndMessagesAdvanceThePages()
    {
        Finale(false);
        Runner.RegisterScene("Credits", () => MenuScene.Credits(true));
        SceneManager.LoadScene("Credits");
        Runner.Run(5f);
        CreditsController credits = CreditsController.instance;
        Assert.True(Drawn(credits.scenes[0]));
        Assert.False(credits.scenes[1].gameObject.activeSelf);

        Messenger.instance.Publish("credits", new Message(this, "advance"));
        Runner.Run(2f);
        Assert.True(credits.scenes[1].gameObject.activeSelf);
        Assert.Null(credits.scenes[1].GetComponentInChildren<CreditsStickman>(true));
        Assert.Equal(20f, Camera.main.transform.position.x, 2);
        Messenger.instance.Publish("credits", new Message(this, "advance"));
        Runner.Frame();
        Assert.True(credits.creditsContainer.activeSelf);

        Messenger.instance.Publish("credits", new Message(this, "finished"));
        Runner.Run(0.5f);
        Assert.Equal("TitleScreen", TitleScreenTests.Loading());
        Assert.Empty(GameStart.Exceptions);
    }
}
