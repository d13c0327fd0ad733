using GameHost;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class TitleScreenTests
{
    public TitleScreenTests()
    {
        GameStart.UseOwnDataFolder("TitleScreenTests");
    }

    [Fact]
    public void TheStartReachesTheTitleScreenWithTheQuestOfTheSave()
    {
        Runner.Reset();

        Program.Start(3f);

        Assert.Equal("TitleScreen", SceneManager.GetActiveScene().name);
        Assert.Equal("YOUR QUEST:\nSTOP THE ONE WHO TOOK BOB", TitleScreenManager.instance.friendName.text);
        Assert.Empty(GameStart.Exceptions);
    }
}
