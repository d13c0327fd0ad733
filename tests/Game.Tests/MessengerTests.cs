using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class MessengerTests
{
    public MessengerTests()
    {
        GameStart.UseOwnDataFolder("MessengerTests");
    }

    [Fact]
    public void PublishReachesTheKeysSubscribersUntilTheyUnsubscribeEvenWhilePublished()
    {
        Runner.Reset();
        Messenger messenger = new GameObject("Messenger").AddComponent<Messenger>();
        List<string> heard = new List<string>();
        System.Action<Message> once = null;
        once = m => { heard.Add("once " + m.message); messenger.Unsubscribe("speech", once); };
        messenger.Subscribe("speech", once);
        messenger.Subscribe("speech", m => heard.Add("always " + m.message));
        messenger.Subscribe("door", m => heard.Add("door " + m.message));

        messenger.Publish("speech", new Message(this, "a"));
        messenger.Publish("speech", new Message(this, "b"));
        messenger.Publish("nobody", new Message(this, "c"));

        Assert.Equal(new[] { "once a", "always a", "always b" }, heard);
    }

    [Fact]
    public void EachSceneHasItsOwnMessenger()
    {
        Runner.Reset();
        List<string> heard = new List<string>();
        Runner.RegisterScene("Level A", () =>
            new GameObject("Messenger").AddComponent<Messenger>().Subscribe("level", m => heard.Add(m.message)));
        Runner.RegisterScene("Level B", () => new GameObject("Messenger").AddComponent<Messenger>());
        SceneManager.LoadScene("Level A");
        Runner.Frame();
        Messenger.instance.Publish("level", new Message(this, "a"));

        SceneManager.LoadScene("Level B");
        Runner.Frame();
        Messenger.instance.Publish("level", new Message(this, "b"));

        Assert.Equal(new[] { "a" }, heard);
        Assert.Empty(GameStart.Exceptions);
    }
}
