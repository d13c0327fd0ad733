using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class SpeechTests
{
    public SpeechTests()
    {
        GameStart.UseOwnDataFolder("SpeechTests");
    }

    [Fact]
    public void SpeechBubblesShowTheirLineWithTheNamesWhileThePlayerIsNear()
    {
        Runner.Reset();
        GameStart.Boot();
        SaveGameManager.instance.SetFriendName("Bob");
        StoryScene.Build();
        GameObject farmer = new GameObject("Farmer");
        farmer.transform.position = new Vector3(30, 0, 0);
        SpeechBubble farmerBubble = StoryScene.SpeechBubble(farmer.transform);
        SpeechTrigger talk = Zone<SpeechTrigger>(farmer.transform.position);
        talk.transform.parent = farmer.transform;
        talk.useIdleText = true;
        talk.idleText.Add("QuestSaveFriend");
        talk.gameObject.SetActive(true);
        PlayerSpeechTrigger thanks = Zone<PlayerSpeechTrigger>(new Vector3(-30, 0, 0));
        thanks.text = "Thanks";
        thanks.gameObject.SetActive(true);
        SpeechBubble playerBubble = StoryScene.player.speechBubble;
        UILabel farmerLine = farmerBubble.GetComponentInChildren<UILabel>();

        Runner.Run(0.5f);
        Assert.False(farmerBubble.visible || playerBubble.visible);

        StoryScene.player.transform.position = farmer.transform.position;
        Runner.Run(0.5f);
        Assert.True(farmerBubble.visible);
        Assert.EndsWith("SAVE BOB", farmerLine.text);

        StoryScene.player.transform.position = thanks.transform.position;
        Runner.Run(0.5f);
        Assert.False(farmerBubble.visible);
        Assert.True(playerBubble.visible);
        Assert.Equal("THANKS, ANN!", playerBubble.GetComponentInChildren<UILabel>().text);

        StoryScene.player.transform.position = Vector3.zero;
        Runner.Run(0.5f);
        Assert.False(playerBubble.visible);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ASpeechAnimationsEndPublishesSpeechCompleteAndTheCutsceneGoesOn()
    {
        Runner.Reset();
        GameStart.Boot();
        StoryScene.Build();
        List<string> log = StoryScene.Heard("log");
        SpeechBubble bubble = StoryScene.player.speechBubble;
        SpeechBubbleAnimation wave = GameHost.Scenes.Child<SpeechBubbleAnimation>("Wave", bubble.transform);
        wave.gameObject.AddComponent<Animator>();
        bubble.speechAnimations.Add(wave);
        CutsceneInstruction say = StoryScene.Instruction(CutsceneInstructionType.Stickman, true);
        say.stickmanInfo.type = StickmanCutsceneAction.Speech;
        say.stickmanInfo.speechInfo.showSpecial = true;
        StoryScene.Cutscene("Wave", false, say, StoryScene.Publish("log", "done"));

        Messenger.instance.Publish("cutscene", new Message(this, "Wave"));
        Runner.Run(1.5f);
        Assert.True(bubble.visible && wave.visible);
        Assert.Empty(log);

        wave.Complete();
        Runner.Run(0.5f);

        Assert.Equal(new[] { "done" }, log);
        Assert.False(wave.visible);
        Assert.Empty(GameStart.Exceptions);
    }

    // A trigger zone, inactive so its fields can be set before it starts.
    static T Zone<T>(Vector3 position) where T : Component
    {
        GameObject zone = new GameObject(typeof(T).Name);
        zone.SetActive(false);
        zone.transform.position = position;
        zone.AddComponent<BoxCollider>().isTrigger = true;
        return zone.AddComponent<T>();
    }
}
