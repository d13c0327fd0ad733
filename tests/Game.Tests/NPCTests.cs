using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class NPCTests
{
    public NPCTests()
    {
        GameStart.UseOwnDataFolder("NPCTests");
    }

    static void Publish(string key, string message)
    {
        MessagePublisher publisher = new GameObject("Publisher").AddComponent<MessagePublisher>();
        publisher.key = key;
        publisher.message = message;
        publisher.PublishMessage();
    }

    static void Level()
    {
        StoryScene.Build();
    }

    [Fact]
    public void AnNPCWearsItsBuiltInDrawingAndObeysItsMessages()
    {
        Runner.Reset();
        Level();
        NPC miner = StoryScene.Npc(StickmanType.Miner, new Vector3(0f, 0f, 0f));
        Runner.Frame();

        Assert.Equal("NPC Miner", miner.stickman.name);
        Assert.Equal(4, miner.stickman.lines.Count);
        Assert.All(miner.stickman.lines, line => Assert.Equal(Color.black, line.material.color)); // its file's 0s and 1s read as written
        Assert.Null(miner.transform.Find("Placeholder"));

        Publish("npc", "followplayer");
        Assert.True(miner.followPlayer);
        Publish("farmer", "stopfollow");
        Assert.True(miner.followPlayer);
        Publish("miner", "stopfollow");
        Assert.False(miner.followPlayer);

        // Gone from the level, it obeys no more.
        Object.Destroy(miner.gameObject);
        Runner.Frame();
        Publish("npc", "followplayer");
        Assert.False(miner.followPlayer);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AFollowingNPCCatchesUpWithThePlayerAndKeepsItsDistance()
    {
        Runner.Reset();
        Level();
        NPC farmer = StoryScene.Npc(StickmanType.Farmer, new Vector3(0f, 0f, 0f));
        farmer.followPlayer = true;
        Runner.Frame();

        // Near the player it stays where it is; once the player is twice its distance away, it walks after them.
        StoryScene.player.transform.position = new Vector3(10f, 0f, 0f);
        Runner.Run(2f);
        Assert.Equal(0f, farmer.transform.position.x);
        StoryScene.player.transform.position = new Vector3(30f, 0f, 0f);
        Runner.Run(5f);
        Assert.InRange(farmer.transform.position.x, 22f, 23.1f);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AMoodBoxChangesThePassingNPCsFaceAndGivesItBack()
    {
        Runner.Reset();
        Level();
        Material happy = new Material(Shader.Find("Unlit/Transparent"));
        happy.mainTexture = new Texture2D(64, 128);
        NPC chef = StoryScene.Npc(StickmanType.Chef, new Vector3(0f, 0f, 0f), n => n.happyMaterial = happy);
        NPC fisherman = StoryScene.Npc(StickmanType.Fisherman, new Vector3(0f, 0f, 50f), n => n.happyMaterial = happy);
        GameObject box = new GameObject("MoodBox");
        box.transform.position = new Vector3(20f, 0f, 0f);
        box.AddComponent<BoxCollider>().isTrigger = true;
        box.AddComponent<NPCMoodProximity>().mood = StickmanVariant.Happy;
        Runner.Frame();

        // The chef walks through: the happy face inside, its own drawing again once out.
        chef.transform.position = new Vector3(20f, 0f, 0f);
        Runner.Run(0.1f);
        Assert.Equal(StickmanVariant.Happy, chef.currentVariant);
        Assert.True(chef.stickman.useImage);
        Assert.Empty(chef.stickman.lines);
        chef.transform.position = new Vector3(0f, 0f, 0f);
        Runner.Run(0.1f);
        Assert.Equal(4, chef.stickman.lines.Count);

        // The box removed (by a cutscene) while the fisherman is inside gives him his own face back.
        fisherman.transform.position = new Vector3(20f, 0f, 0f);
        Runner.Run(0.1f);
        Assert.Empty(fisherman.stickman.lines);
        Object.Destroy(box);
        Runner.Frame();
        Assert.Equal(4, fisherman.stickman.lines.Count);
        Assert.Empty(GameStart.Exceptions);
    }
}
