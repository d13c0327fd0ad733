using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class PitRatAndSnakeBossTests
{
    public PitRatAndSnakeBossTests()
    {
        GameStart.UseOwnDataFolder("PitRatAndSnakeBossTests");
    }

    [Fact]
    public void ThePitRatAppearsChasesSlamsReddensAndItsDefeatPlaysItsCutsceneAndEarnsTheAchievement()
    {
        Runner.Reset();
        BossScene.Level();
        Player player = CreatureScene.player;
        EnemyPitRat2 rat = BossScene.PitRat(20f);
        List<string> pitrat = StoryScene.Heard("pitrat");
        // The level's cutscene calls the rat's Appear and tells the NPCs to panic.
        CutsceneInstruction appear = StoryScene.Publish("pitrat", "appear");
        EventDelegate.Add(appear.callMethods, rat.Appear);
        CutsceneController.instance.StartCutscene(StoryScene.Cutscene("PitRatAppears", false, appear));
        Runner.Run(8f);
        Assert.Equal(new[] { "appear" }, pitrat);
        Assert.True(rat.animator.StandInIsTriggerSet("Appear"));
        Assert.True(rat.moodController.gameObject.activeSelf);
        Runner.Run(3.5f);
        Assert.Equal(CreatureAction.Attack1, rat.currentAction);
        Runner.Run(1f);
        Assert.Equal(2f, player.health);
        Renderer sprite = rat.GetComponentInChildren<Renderer>();
        CreatureScene.Slash(rat, 3f);
        Runner.Run(0.6f);
        Assert.Equal(new Color(1f, 0.9f, 0.9f, 1f), sprite.material.color);
        CreatureScene.Slash(rat, 3f);
        Runner.Run(0.6f);
        Assert.Equal(new Color(1f, 0.6f, 0.6f, 1f), sprite.material.color);
        CreatureScene.Slash(rat, 3f);
        Assert.Equal(CreatureAction.Dying, rat.currentAction);
        Assert.False(rat.moodController.gameObject.activeSelf);
        Runner.Run(0.5f);
        Assert.Equal(new[] { "appear", "complete" }, pitrat);
        Assert.Contains(GameAchievement.BeatFirstBoss, SaveGameManager.instance.saveData.collectedAchievements);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ThePitRatThrowsABoltOrARingAfterFiveSecondsOfChaseAndBothHurtWhereTheirSpikesRise()
    {
        Runner.Reset();
        BossScene.Level();
        Player player = CreatureScene.player;
        EnemyPitRat2 rat = BossScene.PitRat(40f);
        rat.SetCurrentAction(CreatureAction.Chasing);
        Runner.Run(5.1f);
        Assert.True(rat.currentAction == CreatureAction.Attack2 || rat.currentAction == CreatureAction.Attack3);
        // The bolt: a line of spikes rising from the rat towards the player, one after another.
        rat.SetCurrentAction(CreatureAction.Attack2);
        Runner.Run(0.5f);
        Assert.True(rat.inkBolt.gameObject.activeSelf);
        Transform spike = rat.inkBolt.transform.GetChild(4);
        player.transform.position = spike.position;
        Runner.Run(0.5f);
        Assert.Equal(2f, player.health);
        Runner.Run(1.6f);
        Assert.False(rat.inkBolt.gameObject.activeSelf);
        // The ring: three rings of spikes around the rat, the outer one 8.5 units out.
        player.transform.position = rat.transform.position + new Vector3(7.5f, 0, 0);
        rat.SetCurrentAction(CreatureAction.Attack3);
        Runner.Run(1.2f);
        Assert.True(rat.inkRing.gameObject.activeSelf);
        Assert.Equal(2f, player.health);
        Runner.Run(0.4f);
        Assert.Equal(1f, player.health);
        Runner.Run(1f);
        Assert.False(rat.inkRing.gameObject.activeSelf);
        Assert.Empty(GameStart.Exceptions);
    }

    // The level's cutscene wakes the snake and sets it moving.
    static void WakeTheSnake(SnakeBoss snake)
    {
        CutsceneInstruction wake = StoryScene.Instruction(CutsceneInstructionType.None);
        EventDelegate.Add(wake.callMethods, snake.StartWakeUp);
        EventDelegate.Add(wake.callMethods, snake.StartMoving);
        CutsceneController.instance.StartCutscene(StoryScene.Cutscene("SnakeWakes", false, wake));
    }

    [Fact]
    public void TheWokenSnakeCrawlsSmashingRocksAndFenceChargesWhenThePlayerRunsAheadAndKillsOnTouch()
    {
        Runner.Reset();
        BossScene.Level();
        Player player = CreatureScene.player;
        player.transform.position = new Vector3(-20, 0, 0);
        SnakeBoss snake = BossScene.Snake(-80f, 0f, -10f);
        SnakeBossRocks rocks = BossScene.Rocks(-34f);
        SnakeBossFence fence = BossScene.Fence(-30f);
        WakeTheSnake(snake);
        Runner.Run(1f);
        Assert.True(snake.animator.StandInIsTriggerSet("WakeUp"));
        Assert.Equal(StickmanVariant.Scared, snake.farmer.defaultVariant);
        Assert.InRange(snake.transform.position.x, -78.2f, -77.8f);
        // The body segments crawl for 1.35 s of every 1.833 s.
        Material segments = snake.snakeParts[0].GetComponent<LineRenderer>().material;
        Runner.Run(0.4f);
        Vector2 offset = segments.mainTextureOffset;
        Runner.Run(0.4f);
        Assert.True(offset.x < 0f && offset == segments.mainTextureOffset);
        Runner.Run(2f);
        Assert.False(rocks.GetComponent<Collider>().enabled);
        Assert.True(rocks.rocks[0] == null && fence.fences[0] == null);
        // The player runs into the charge trigger: the snake hisses, then dashes to 45 units short of it.
        player.transform.position = new Vector3(-10, 0, 0);
        Runner.Run(0.5f);
        float x = snake.transform.position.x;
        Runner.Run(0.5f);
        Assert.True(snake.animator.StandInIsTriggerSet("Charge"));
        Assert.Equal(x, snake.transform.position.x);
        Runner.Run(1.5f);
        Assert.InRange(snake.transform.position.x, -55.5f, -55f);
        Runner.Run(2f);
        Assert.True(snake.animator.StandInIsTriggerSet("FastCharge"));
        Assert.True(player.isDead);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheSnakeLungesAtThePlayerByTheBarrelThenEatsTheBarrelAndDropsThePages()
    {
        Runner.Reset();
        BossScene.Level();
        Player player = CreatureScene.player;
        new GameObject("Music").AddComponent<MusicController>();
        SnakeBoss snake = BossScene.Snake(-65f, 0f, 100f);
        Runner.Frame();
        WakeTheSnake(snake);
        Runner.Run(0.5f);
        Assert.True(snake.animator.StandInIsTriggerSet("Rearup"));
        Assert.True(snake.animator.GetBool("Attack"));
        Runner.Run(1.5f);
        Assert.Equal(-45f, snake.transform.position.x);
        snake.CheckKillZone(); // the lunge's animation event
        Assert.Equal(3f, player.health);
        Runner.Run(1f);
        Assert.Equal(-50f, snake.transform.position.x);
        Assert.True(snake.animator.StandInIsTriggerSet("Eat"));
        // The Eat animation takes the head into the barrel.
        snake.snakeBody.transform.position = snake.barrel.transform.position;
        Runner.Run(0.5f);
        Assert.True(snake.barrel == null);
        player.transform.position = new Vector3(10, 0, 0);
        Runner.Run(2.5f);
        PageFragments pages = Object.FindObjectOfType<PageFragments>();
        Assert.Equal(new Vector3(-2f, -1.4f, 0f), pages.transform.position);
        Runner.Run(1f);
        Assert.Equal(StickmanVariant.Happy, snake.scientist.defaultVariant);
        Assert.False(snake.farmer.speechTrigger.ignore);
        Assert.True(snake.snakeSection.animator.StandInIsTriggerSet("Fade"));
        player.transform.position = pages.transform.position;
        Runner.Frame();
        Assert.True(pages.pickedUp);
        Assert.Empty(GameStart.Exceptions);
    }
}
