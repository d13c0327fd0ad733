using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class Level3TopTests
{
    public Level3TopTests() => GameStart.UseOwnDataFolder("Level3TopTests");

    static string[] Played() => AudioLog.played.Select(c => c.name).ToArray();

    [Fact]
    public void TheSeesawTipsUnderThePlayerAndTheFatBirdLandingLaunchesHim()
    {
        Runner.Reset();
        GameStart.Boot();
        StoryScene.Build();
        Player player = StoryScene.player;
        player.transform.position = new Vector3(0f, 20f, 0f); // off the plank until he steps on
        GameObject go = new GameObject("Seesaw");
        go.SetActive(false);
        go.transform.parent = new GameObject("Seesaw Stand").transform;
        go.transform.localRotation = Quaternion.Euler(0f, 0f, 10f); // left end down, as it rests
        go.AddComponent<BoxCollider>().size = new Vector3(8f, 0.5f, 2f);
        go.AddComponent<AudioSource>();
        Seesaw seesaw = go.AddComponent<Seesaw>();
        seesaw.soundSqueak = Resources.Load<AudioClip>("Squeak");
        seesaw.soundWhoosh = Resources.Load<AudioClip>("Whoosh");
        seesaw.soundFatBird = Resources.Load<AudioClip>("FatBird");
        seesaw.launchTarget = new GameObject("Launch Target").transform;
        seesaw.launchTarget.position = new Vector3(-20f, 0f, 0f);
        go.SetActive(true);
        Runner.Frame();

        // The player steps on the right half: the plank tips his way, squeaking; back on the left half, it tips back.
        player.transform.position = new Vector3(2f, 1.5f, 0f);
        Runner.Run(1f);
        Assert.True(Quaternion.Angle(go.transform.localRotation, Quaternion.Euler(0f, 0f, -10f)) < 0.1f);
        Assert.Contains("Squeak", Played());
        player.transform.position = new Vector3(-2f, 1.5f, 0f);
        Runner.Run(1f);
        Assert.True(Quaternion.Angle(go.transform.localRotation, Quaternion.Euler(0f, 0f, 10f)) < 0.1f);
        Assert.True(player.allowMovement && !seesaw._birdPresent);

        // The fat bird drops onto the right end, where it lies as the plank tips (the stand-in has no gravity and no
        // collision response: it reaches the plank with the speed its fall would have, then the plank would hold it).
        GameObject bird = new GameObject("FatBird");
        bird.tag = "FatBird";
        bird.transform.position = new Vector3(3f, 1.2f, 0f);
        bird.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
        Rigidbody body = bird.AddComponent<Rigidbody>();
        body.velocity = new Vector3(0f, -6f, 0f);
        Runner.Frame();
        body.velocity = Vector3.zero;
        Assert.True(seesaw._birdPresent && seesaw._weightPresent);

        // The player on the raised end is thrown in an arc to the launch target (Seesaw moves him itself), without control.
        Runner.Run(0.9f);
        Assert.False(player.allowMovement);
        Assert.True(player.rigidbody.isKinematic);
        Assert.True(player.transform.position.y > 12f);
        Runner.Run(1f);
        Assert.True(Vector3.Distance(new Vector3(-20f, 0f, 0f), player.transform.position) < 0.5f); // the arc's last frame overshoots
        Assert.True(player.allowMovement && !player.rigidbody.isKinematic);
        Assert.Equal(new[] { "FatBird", "Whoosh" }, Played().Where(n => n != "Squeak").ToArray());
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheControlPanelIsWorkedUntilCrushedAndLevel3TopHidesTheLowerPartsOnceAwake()
    {
        Runner.Reset();
        new GameObject("Messenger").AddComponent<Messenger>();
        GameObject middle = new GameObject("Middle");
        GameObject bottom = new GameObject("Bottom");
        Animator anim = GameHost.Scenes.Child<Animator>("ControlPanel", bottom.transform);
        ControlPanel panel = anim.gameObject.AddComponent<ControlPanel>();
        Level3Top top = new GameObject("Level3Top").AddComponent<Level3Top>();
        top.middle = middle;
        top.bottom = bottom;
        Runner.Frame();

        // Its inspector switches work the panel; a "Crush" message (as a cutscene publishes it) crushes it for good.
        panel.switch1Trigger = true;
        Runner.Frame();
        Assert.True(anim.StandInIsTriggerSet("Switch1"));
        Messenger.instance.Publish("ControlPanel", new Message(this, "Crush"));
        panel.buttonTrigger = true;
        Runner.Frame();
        Assert.True(anim.StandInIsTriggerSet("Crush") && anim.GetBool("IsCrushed"));
        Assert.False(anim.StandInIsTriggerSet("Button"));

        // Level3Top waits 60 frames (the lower parts wake first), then hides the middle and bottom.
        while (top.startDelay < 60)
        {
            Assert.True(middle.activeSelf && bottom.activeSelf);
            Runner.Frame();
        }
        Runner.Frame();
        Assert.True(top.started && !middle.activeSelf && !bottom.activeSelf);
        Assert.Empty(GameStart.Exceptions);
    }
}
