using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class HealthTests
{
    public HealthTests()
    {
        GameStart.UseOwnDataFolder("HealthTests");
    }

    [Fact]
    public void ThePlayerDiesSeesTheDeathMenuAndRespawnsAtTheLastCheckpoint()
    {
        Runner.Reset();
        CreatureScene.Build();
        Player player = CreatureScene.player;
        Checkpoint ahead = CreatureScene.Checkpoint("Checkpoint", new Vector3(40, 0, 0));
        ahead.levelReload = new GameObject("Cave").AddComponent<AdditiveLevelLoader>();
        ahead.levelReload.levelPrefab = CreatureScene.Prefab("Cave Part", prefab => prefab.AddComponent<BoxCollider>());
        GameObject cave = ahead.levelReload.level = new GameObject("Cave Part (broken)");
        Runner.Frame();
        Assert.Same(CreatureScene.spawn, CreatureScene.respawn.activeCheckpoint);
        player.transform.position = new Vector3(40, 0, 0);
        Runner.Run(0.2f);
        Assert.Same(ahead, CreatureScene.respawn.activeCheckpoint);
        Assert.True(ahead.GetComponentInChildren<Animator>().StandInIsTriggerSet("Activate"));

        player.Hurt(1f, DamageSource.Generic);
        player.Hurt(1f, DamageSource.Generic);
        Assert.Equal(2f, player.health);
        Runner.Run(1f);
        player.Hurt(2f, DamageSource.Rat);
        Runner.Run(3f);

        Assert.True(player.isDead);
        Assert.True(CreatureScene.deathMenu.visible);
        Assert.Equal("BITTEN BY A RAT", CreatureScene.deathMenu.deathMessage.text);

        CreatureScene.deathMenu.Continue();
        Runner.Run(1f);

        Assert.False(player.isDead);
        Assert.Equal(3f, player.health);
        Assert.Equal(new Vector3(40, 7, 0), player.transform.position);
        Assert.True(cave == null);
        Assert.Same(ahead.levelReload.transform, ahead.levelReload.level.transform.parent);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void HeartsDropByTheirRulesAndHealWhenPickedUp()
    {
        Runner.Reset();
        CreatureScene.Build();
        Player player = CreatureScene.player;
        HeartSpawner spawner = new GameObject("Rat").AddComponent<HeartSpawner>();
        spawner.transform.position = new Vector3(30, 0, 0);

        spawner.TrySpawnHeart();
        Assert.Null(Object.FindObjectOfType<HeartCollect>());

        player.Hurt(1.5f, DamageSource.Generic);
        spawner.dropChance = 0f;
        spawner.TrySpawnHeart();
        Assert.Null(Object.FindObjectOfType<HeartCollect>());

        DLCManager.instance.isDLC = true;
        spawner.TrySpawnHeart();
        HeartCollect heart = Object.FindObjectOfType<HeartCollect>();
        Assert.NotNull(heart);
        heart.rigidbody.isKinematic = true;
        Runner.Run(0.3f);
        heart.transform.position = player.transform.position;
        Runner.Run(0.2f);

        Assert.True(heart == null);
        Assert.Equal(2.5f, player.health);
        Assert.Contains(AudioLog.played, clip => clip.name == "HeartCollect");
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheHeartBarShowsHalvesMoreHeartsAndEvilHearts()
    {
        Runner.Reset();
        CreatureScene.Build();
        Player player = CreatureScene.player;
        Runner.Frame();
        UISprite[] hearts = CreatureScene.heartBar.GetComponentsInChildren<UISprite>(true)
            .Where(s => s.name.StartsWith("Heart(")).ToArray();
        Assert.Equal(Constants.maxHearts, hearts.Length);
        Assert.Equal(3, hearts.Count(h => h.enabled));

        player.Hurt(0.5f, DamageSource.Generic);
        player.maxHealth = 4;
        Player.evil = true;
        Runner.Frame();
        Player.evil = false;

        Assert.Equal(new[] { 1f, 1f, 0.5f, 0f }, hearts.Take(4).Select(h => h.fillAmount));
        Assert.Equal(4, hearts.Count(h => h.enabled));
        Assert.Equal("heart_evil", hearts[0].spriteName);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void DyingInAHardcoreDrawnBelowRunClearsTheRun()
    {
        Runner.Reset();
        CreatureScene.Build();
        SaveGameManager.instance.drawnBelowData.collectedPencils.Add(DrawingType.Key);
        DLCManager.instance.isDLC = true;

        CreatureScene.player.Hurt(5f, DamageSource.Ink);

        Assert.True(CreatureScene.player.isDead);
        Assert.Empty(SaveGameManager.instance.drawnBelowData.collectedPencils);
        Assert.True(SaveGameManager.instance.drawnBelowData.isHardCore);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void CheckpointsAnswerTheirMessageAndWithoutOneTheLevelReloads()
    {
        Runner.Reset();
        CreatureScene.Build();
        Checkpoint gate = CreatureScene.Checkpoint("Gate Checkpoint", new Vector3(80, 0, 0));
        gate.messageTrigger = "gate";
        gate.messageOnActivate = "gatereached";
        Runner.Frame();
        var heard = StoryScene.Heard("checkpoint");

        Messenger.instance.Publish("checkpoint", new Message(this, "gate"));

        Assert.True(gate.activated);
        Assert.Same(gate, CreatureScene.respawn.activeCheckpoint);
        Assert.Equal(new[] { "gatereached", "gate" }, heard);

        SaveGameManager.instance.purchaseData.fullGameUnlocked = false;
        Checkpoint locked = CreatureScene.Checkpoint("Locked", new Vector3(120, 0, 0));
        locked.messageTrigger = "cave";
        Runner.Frame();
        Assert.True(locked == null);
        Messenger.instance.Publish("checkpoint", new Message(this, "cave"));
        Assert.Same(gate, CreatureScene.respawn.activeCheckpoint);

        string level = SceneManager.GetActiveScene().name;
        CreatureScene.respawn.activeCheckpoint = null;
        CreatureScene.respawn.Respawn();
        Runner.Run(2f);
        Assert.Equal(level, SceneManager.GetActiveScene().name);
        Assert.True(CreatureScene.player == null);
        Assert.Empty(GameStart.Exceptions);
    }
}
