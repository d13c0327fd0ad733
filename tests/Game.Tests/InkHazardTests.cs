using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class InkHazardTests
{
    public InkHazardTests()
    {
        GameStart.UseOwnDataFolder("InkHazardTests");
    }

    [Fact]
    public void AnInkBallHomesOnThePlayerAndBecomesARingOfSpikesOnTheGround()
    {
        Runner.Reset();
        CreatureScene.Build();
        Player player = CreatureScene.player;
        GameObject ground = new GameObject("Ground");
        ground.layer = LayerConstants.Terrain;
        ground.AddComponent<BoxCollider>().size = new Vector3(200, 2, 200);
        ground.transform.position = new Vector3(0, -1.5f, 0);
        GameObject cannon = new GameObject("InkBallShooter");
        cannon.SetActive(false);
        cannon.transform.position = new Vector3(20, 8, 0);
        cannon.AddComponent<AudioSource>();
        InkBallShooter shooter = cannon.AddComponent<InkBallShooter>();
        shooter.inkBallPrefab = CreatureScene.InkBall();
        cannon.SetActive(true);
        shooter.SetDelay(1f);

        Runner.Run(1.2f);
        shooter.Disable();
        InkBall ball = Object.FindObjectOfType<InkBall>();
        Assert.True(ball.gameObject.activeSelf);
        Assert.Equal(new Vector3(20, 8, 0), ball.transform.position);
        Runner.Run(4f);

        Assert.True(ball.spikeRing.gameObject.activeSelf);
        Assert.True(player.health < 3f);
        Assert.InRange(ball.transform.position.x, -4f, 4f);

        Runner.Run(1.5f);
        Assert.False(ball.gameObject.activeSelf);

        shooter.ShootInkBall();
        Runner.Run(1.5f);
        Messenger.instance.Publish("destroy", new Message(this, "inkball"));
        Runner.Frame();
        Assert.False(ball.gameObject.activeSelf);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void InkPuddlesHurtThePlayerAndAGlowingTreesLightHurtsInkEnemiesAndClearsInk()
    {
        Runner.Reset();
        CreatureScene.Build();
        Player player = CreatureScene.player;
        GameObject puddle = new GameObject("InkPuddle");
        puddle.AddComponent<BoxCollider>().isTrigger = true;
        puddle.GetComponent<BoxCollider>().size = new Vector3(6, 2, 6);
        puddle.AddComponent<Animator>().enabled = false;
        puddle.AddComponent<InkTrigger>().damageAmount = 0.5f;
        puddle.transform.position = new Vector3(-20, 0, 0);

        player.transform.position = new Vector3(-20, 0, 0);
        Runner.Run(0.2f);
        Assert.Equal(2.5f, player.health);

        GameObject treeObject = new GameObject("Tree");
        treeObject.SetActive(false);
        treeObject.AddComponent<AudioSource>();
        treeObject.AddComponent<Animator>();
        TreeBehavior tree = treeObject.AddComponent<TreeBehavior>();
        tree.glowing = true;
        tree.glowDamage = 1f;
        SphereCollider light = GameHost.Scenes.Child<SphereCollider>("Light", treeObject.transform);
        light.isTrigger = true;
        light.radius = 6f;
        light.gameObject.tag = "DestroyInk";
        light.gameObject.AddComponent<InkDestroy>();
        treeObject.transform.position = new Vector3(30, 0, 0);
        treeObject.SetActive(true);
        EnemyRat rat = CreatureScene.Rat(32f);
        rat.gameObject.tag = "InkEnemy";
        rat.attidude = CreatureAttitude.Neutral;
        rat.extraVulnerableToTrees = true;
        rat.health = 8f;
        player.transform.position = new Vector3(28, 0, 0);
        Runner.Run(0.2f);

        Assert.Equal(4f, rat.health);
        Assert.True(treeObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Tree_Dead_Zap"));
        Assert.Equal(2.5f, player.health);

        Player.evil = true;
        Runner.Run(0.2f);
        Player.evil = false;
        Assert.Equal(1.5f, player.health);

        treeObject.transform.position = new Vector3(-20, 0, 0);
        Runner.Run(0.5f);
        Assert.True(puddle.GetComponent<Animator>().enabled);
        Runner.Run(1f);
        Assert.True(puddle == null);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ABoltOfSpikesRunsAtThePlayerAndHurtsWhereItReaches()
    {
        Runner.Reset();
        CreatureScene.Build();
        GameObject go = new GameObject("InkSpikeBolt");
        go.AddComponent<AudioSource>();
        InkSpikeBolt bolt = go.AddComponent<InkSpikeBolt>();
        bolt.inkSpike = CreatureScene.InkSpike();
        go.transform.position = new Vector3(-20, 0, 0);
        Runner.Frame();
        Assert.False(go.activeSelf);

        bolt.Attack();
        CreatureScene.player.transform.position = go.transform.GetChild(12).position;
        Runner.Run(0.5f);
        Assert.Equal(3f, CreatureScene.player.health);
        Runner.Run(1f);
        Assert.True(CreatureScene.player.health < 3f);
        Runner.Run(1f);
        Assert.False(go.activeSelf);
        Assert.Empty(GameStart.Exceptions);
    }
}
