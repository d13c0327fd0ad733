using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class CutsceneTests
{
    public CutsceneTests()
    {
        GameStart.UseOwnDataFolder("CutsceneTests");
    }

    [Fact]
    public void ATriggeredCutsceneRunsItsInstructionsInOrderWaitingForEach()
    {
        Runner.Reset();
        GameStart.Boot();
        StoryScene.Build();
        List<string> door = StoryScene.Heard("door");
        GameObject gate = new GameObject("Gate");
        gate.AddComponent<Animator>();
        GameObject bridge = new GameObject("Bridge");
        bridge.SetActive(false);
        GameObject rocks = new GameObject("Rocks");

        CutsceneInstruction look = StoryScene.Camera(CameraCutsceneAction.Start, new Vector3(10, 0, 0));
        CutsceneInstruction walk = StoryScene.Instruction(CutsceneInstructionType.Stickman, true);
        walk.stickmanInfo.walkInfo.walkPosition = new Vector2(4, 0);
        CutsceneInstruction say = StoryScene.Instruction(CutsceneInstructionType.Stickman, true);
        say.stickmanInfo.type = StickmanCutsceneAction.Speech;
        say.stickmanInfo.speechInfo.text = "LetsGo";
        CutsceneInstruction open = StoryScene.Publish("door", "open");
        open.enable.Add(bridge);
        open.disable.Add(rocks);
        CutsceneInstruction anim = StoryScene.Instruction(CutsceneInstructionType.Animator);
        anim.animInfo.target = gate;
        anim.animInfo.animVarName = "Open";
        Cutscene cutscene = StoryScene.Cutscene("Intro", true, look, walk, say, open, anim,
            StoryScene.Camera(CameraCutsceneAction.End, Vector3.zero));
        GameObject triggerObject = new GameObject("IntroTrigger");
        triggerObject.AddComponent<BoxCollider>().isTrigger = true;
        triggerObject.AddComponent<CutsceneTrigger>().cutscene = cutscene;

        Runner.Run(3f);

        Assert.True(StoryScene.camera.inCutscene);
        Assert.False(StoryScene.player.allowMovement);
        Assert.Equal(4f, StoryScene.player.transform.position.x, 1);
        Assert.True(StoryScene.player.speechBubble.visible);
        Assert.Empty(door);
        Assert.False(triggerObject.activeSelf);

        Messenger.instance.Publish("speech", new Message(this, "complete"));
        Runner.Run(1f);

        Assert.Equal(new[] { "open" }, door);
        Assert.True(bridge.activeSelf && !rocks.activeSelf);
        Assert.True(gate.GetComponent<Animator>().StandInIsTriggerSet("Open"));
        Assert.False(StoryScene.cutscenes.cutsceneIsActive);
        Assert.True(StoryScene.player.allowMovement);
        Assert.Contains("Intro", SaveGameManager.instance.saveData.cutscenesSeen);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ACutsceneAskedForWhileAnotherPlaysWaitsThenLoadsTheLevel()
    {
        Runner.Reset();
        GameStart.Boot();
        Runner.RegisterScene("Level 2", () => new GameObject("Level 2 objects"));
        StoryScene.Build();
        GameObject musicObject = new GameObject("Music");
        musicObject.SetActive(false);
        MusicController music = musicObject.AddComponent<MusicController>();
        music.startMusic = MusicQueue.Off;
        music.tracks = new AudioClip[(int)MusicQueue.End + 1];
        music.tracks[(int)MusicQueue.Boss] = Resources.Load<AudioClip>("Music/Boss");
        musicObject.SetActive(true);
        List<string> log = StoryScene.Heard("log");
        CutsceneInstruction fight = StoryScene.Instruction(CutsceneInstructionType.None);
        fight.queueMusic = new[] { MusicQueue.Boss };
        CutsceneInstruction won = StoryScene.Publish("log", "won");
        won.time = 2f;
        won.dequeueMusic = new[] { MusicQueue.Boss };
        StoryScene.Cutscene("Fight", false, fight, won);
        StoryScene.Cutscene("Leave", false, StoryScene.Publish("log", "leaving"), StoryScene.Publish("loadlevel", "Level 2"));
        AudioSource boss = musicObject.GetComponent<AudioSource>();

        Messenger.instance.Publish("cutscene", new Message(this, "Fight"));
        Runner.Run(1f);
        Messenger.instance.Publish("cutscene", new Message(this, "Leave"));
        Messenger.instance.Publish("cutscene", new Message(this, "Fight"));
        Runner.Run(0.5f);

        Assert.True(boss.isPlaying);
        Assert.Empty(log);

        Runner.Run(3f);

        Assert.False(boss != null && boss.isPlaying);
        Assert.Equal(new[] { "won", "leaving" }, log);
        Assert.Equal("Level 2", SceneManager.GetActiveScene().name);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void LevelTriggersPublishForThePlayerOnlyOnceReady()
    {
        Runner.Reset();
        GameStart.Boot();
        StoryScene.Build();
        List<string> gate = StoryScene.Heard("gate");
        MessagePublisher publisher = new GameObject("Publisher").AddComponent<MessagePublisher>();
        publisher.key = "gate";
        publisher.message = "open";
        GameObject delayed = new GameObject("Delayed");
        delayed.AddComponent<BoxCollider>().isTrigger = true;
        EventDelegateTrigger whenReady = delayed.AddComponent<EventDelegateTrigger>();
        whenReady.targetTag = "Player";
        whenReady.persistent = true;
        whenReady.readyDelay = 1f;
        whenReady.callMethods.Add(new EventDelegate(publisher, "PublishMessage"));
        GameObject rock = new GameObject("Rock");
        rock.AddComponent<BoxCollider>();
        rock.transform.position = new Vector3(30, 0, 0);
        GameObject far = new GameObject("Far");
        far.transform.position = new Vector3(30, 0, 0);
        far.AddComponent<BoxCollider>().isTrigger = true;
        PlayerMessengerTrigger farTrigger = far.AddComponent<PlayerMessengerTrigger>();
        farTrigger.key = "gate";
        farTrigger.message = "shut";

        Runner.Run(0.5f);
        Assert.Empty(gate);
        Runner.Run(1f);
        Assert.Equal(new[] { "open" }, gate);
        Assert.False(delayed.activeSelf);

        StoryScene.player.transform.position = new Vector3(30, 0, 0);
        Runner.Run(0.5f);

        Assert.Equal(new[] { "open", "shut" }, gate);
        Assert.False(far.activeSelf);
        Assert.Empty(GameStart.Exceptions);
    }
}
