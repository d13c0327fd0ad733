using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class EnemyTests
{
    public EnemyTests()
    {
        GameStart.UseOwnDataFolder("EnemyTests");
    }

    [Fact]
    public void ARatChasesBitesAndDiesToTheSwordDroppingAHeart()
    {
        Runner.Reset();
        CreatureScene.Build();
        FXManager fx = CreatureScene.Effects();
        Player player = CreatureScene.player;
        EnemyRat rat = CreatureScene.Rat(15f);
        List<string> rats = StoryScene.Heard("rat");

        Runner.Run(3f);

        Assert.Equal(CreatureAction.Chasing, rat.currentAction);
        Assert.InRange(rat.transform.position.x, 1f, 6f);
        Assert.True(rat.animator.StandInIsTriggerSet("Attack"));
        Assert.Equal(2f, player.health);

        float before = rat.transform.position.x;
        CreatureScene.Slash(rat, 1f);
        CreatureScene.Slash(rat, 1f);
        Assert.Equal(1f, rat.health);
        Assert.True(fx.transform.Find("Slash").gameObject.activeSelf);
        Runner.Run(0.6f);
        Assert.True(rat.transform.position.x > before + 2f);
        CreatureScene.Slash(rat, 1f);

        Assert.Equal(CreatureAction.Dying, rat.currentAction);
        Assert.Equal(new[] { "killed" }, rats);
        Assert.NotNull(Object.FindObjectOfType<HeartCollect>());
        Runner.Run(2.5f);
        Assert.True(rat == null);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AFrozenEnemyStopsInItsIceCubeAndThawsAfterItsTime()
    {
        Runner.Reset();
        CreatureScene.Build();
        CreatureScene.Effects();
        EnemyRat rat = CreatureScene.Rat(15f);
        rat.thawTime = 2f;
        Runner.Run(0.5f);

        rat.OnIced();
        float x = rat.transform.position.x;
        CreatureScene.Slash(rat, 1f);
        Runner.Run(1f);

        Assert.Equal(CreatureAction.Frozen, rat.currentAction);
        Assert.Equal(x, rat.transform.position.x);
        Assert.Equal(1f, rat.health);
        Assert.Equal(0f, rat.animator.speed);
        Animator ice = rat.transform.Find("IceCube(Clone)").GetComponentInChildren<Animator>();

        Runner.Run(1.5f);

        Assert.Equal(CreatureAction.Chasing, rat.currentAction);
        Assert.Equal(1f, rat.animator.speed);
        Assert.True(ice.GetCurrentAnimatorStateInfo(0).IsName("Melt"));
        Assert.True(rat.transform.position.x < x);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void APatrollingEnemyWalksItsPointsInOrder()
    {
        Runner.Reset();
        CreatureScene.Build();
        GameObject route = new GameObject("Route");
        foreach (Vector3 point in new[] { new Vector3(110, 0, 0), new Vector3(110, 0, 10), new Vector3(100, 0, 10) })
        {
            Transform stop = new GameObject("Point").transform;
            stop.position = point;
            stop.parent = route.transform;
        }
        EnemyMoving guard = CreatureScene.Enemy<EnemyMoving>(100f, 5f);
        guard.patrolPointGroup = route.AddComponent<PatrolPointGroup>();
        guard.currentAction = CreatureAction.Patroling;

        Runner.Run(3f);
        Assert.InRange(guard.transform.position.x, 109f, 111f);
        Assert.InRange(guard.transform.position.z, 3f, 7f);
        Runner.Run(2f);
        Assert.InRange(guard.transform.position.x, 103f, 107f);
        Assert.InRange(guard.transform.position.z, 9f, 11f);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AFlameRockChargesThenBurnsThePlayerInItsFlamesThenCoolsDown()
    {
        Runner.Reset();
        CreatureScene.Build();
        EnemyFlameRock rock = CreatureScene.Creature<EnemyFlameRock>(3f, 20f);
        GameObject go = rock.gameObject;
        go.AddComponent<InteractableDestructable>().supportedToolTypes.Add(ToolType.Pickaxe);
        rock.attackTrigger = CreatureScene.Box<FlamerockAttackTrigger>("Flames", go.transform, 6f);
        go.SetActive(true);
        Player player = CreatureScene.player;
        player.maxHealth = 10;
        player.health = 10f;

        Runner.Run(1f);
        Assert.True(rock.charging);
        Assert.Equal(10f, player.health);
        Runner.Run(1f);
        Assert.True(rock.attacking);
        Assert.True(player.health < 10f);
        Runner.Run(5f);
        Assert.False(rock.attacking || rock.canAttack);
        float health = player.health;
        Runner.Run(2f);
        Assert.Equal(health, player.health);

        for (int i = 0; i < 2; i++)
        {
            go.GetComponent<InteractableDestructable>().Interact(ToolType.Pickaxe, 1f, EpicColor.None, player);
            Runner.Run(0.2f);
        }
        Assert.Equal(CreatureAction.Dying, rock.currentAction);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ABatTakesOffAtThePlayerAndChargesThroughIt()
    {
        Runner.Reset();
        CreatureScene.Build();
        CreatureScene.Effects();
        EnemyBat bat = CreatureScene.Enemy<EnemyBat>(12f);
        GameHost.Scenes.Child<Billboard>("Billboard", bat.transform);
        GameHost.Scenes.Child<IceableCreatureBounds>("Iceable", bat.transform);
        bat.damageOnTime = 0.2f;
        Runner.Frame();
        Assert.True(bat.animator.GetCurrentAnimatorStateInfo(0).IsName("InkEnemy_Bat_Hanging"));

        Runner.Run(2f);
        Assert.True(bat.animator.GetBool("Attacking"));
        float x = bat.transform.position.x;
        bat.animator.Play("InkEnemy_Bat_Attack");
        Runner.Run(1f);

        Assert.True(bat.transform.position.x < x - 10f);
        Assert.Equal(2f, CreatureScene.player.health);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AMimicChestWakesAtAKeyBitesOnTouchAndIsHurtBySwords()
    {
        Runner.Reset();
        CreatureScene.Build();
        CreatureScene.Effects();
        EnemyMimicChest mimic = CreatureScene.Enemy<EnemyMimicChest>(4f);
        mimic.gameObject.SetActive(false);
        mimic.gameObject.AddComponent<EnemyMimicChestInteractable>();
        DamagePlayerTrigger bite = CreatureScene.Box<PlayerTrigger>("Bite", mimic.transform, 8f).gameObject.AddComponent<DamagePlayerTrigger>();
        bite.gameObject.SetActive(false);
        mimic.damagePlayerTrigger = bite;
        mimic.gameObject.SetActive(true);
        Player player = CreatureScene.player;
        EnemyMimicChestInteractable chest = mimic.GetComponent<EnemyMimicChestInteractable>();
        Runner.Frame();

        chest.Interact(ToolType.Key, 0f, EpicColor.None, player);
        Runner.Run(0.5f);
        Assert.True(mimic.unlocked);
        Assert.Equal(2f, mimic.health);
        Assert.Equal(3f, player.health);

        Runner.Run(1f);
        Assert.True(mimic.animator.StandInIsTriggerSet("Appear"));
        Assert.True(bite.gameObject.activeSelf);
        Assert.True(player.health < 3f);

        chest.Interact(ToolType.Sword, 1f, EpicColor.None, player);
        Runner.Frame();
        Assert.Equal(1f, mimic.health);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ASnakeSlithersBetweenItsFlippersAndBitesOnlyAPlayerAtItsHead()
    {
        Runner.Reset();
        CreatureScene.Build();
        CreatureScene.Effects();
        Player player = CreatureScene.player;
        player.transform.position = new Vector3(0, 0, 100);
        EnemySnake snake = CreatureScene.Enemy<EnemySnake>(50f, 8f);
        snake.gameObject.SetActive(false);
        snake.gameObject.tag = "Snake";
        snake.wanderRange = 30f;
        CreatureScene.Box<PlayerTrigger>("Head", snake.transform, 3f).gameObject.AddComponent<SnakeBiteTrigger>().snake = snake;
        snake.gameObject.SetActive(true);
        foreach (float x in new[] { 40f, 60f })
        {
            GameObject flipper = new GameObject("Flipper");
            flipper.AddComponent<BoxCollider>().isTrigger = true;
            flipper.AddComponent<SnakeFlipperTrigger>();
            flipper.transform.position = new Vector3(x, 0, 0);
        }

        float min = 50f, max = 50f;
        for (int i = 0; i < 600; i++)
        {
            Runner.Frame();
            min = Mathf.Min(min, snake.transform.position.x);
            max = Mathf.Max(max, snake.transform.position.x);
        }
        Assert.InRange(min, 38f, 42f);
        Assert.InRange(max, 58f, 62f);

        player.transform.position = snake.transform.position + new Vector3(4f, 0, 0);
        Runner.Run(1.5f);
        Assert.True(snake.animator.StandInIsTriggerSet("Attack"));
        Assert.Equal(3f, player.health);

        player.transform.position = snake.transform.position;
        Runner.Run(3f);
        Assert.True(player.health < 3f);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ACockroachFleesThePlayerAndDiesUnderfootSendingItsDeathMessage()
    {
        Runner.Reset();
        CreatureScene.Build();
        Cockroach cockroach = CreatureScene.Creature<Cockroach>(6f, 30f);
        GameObject go = cockroach.gameObject;
        GameHost.Scenes.Child<ParticleSystem>("InkHurt", go.transform);
        CreatureMessageOnDeath message = go.AddComponent<CreatureMessageOnDeath>();
        message.key = "cockroach";
        message.message = "squashed";
        cockroach.speed = 2f;
        go.SetActive(true);
        List<string> heard = StoryScene.Heard("cockroach");

        Runner.Run(1f);
        Assert.Equal(CreatureAction.Fleeing, cockroach.currentAction);
        Assert.True(cockroach.transform.position.x > 12f);

        CreatureScene.player.transform.position = cockroach.transform.position;
        Runner.Frame();
        Assert.Equal(CreatureAction.Dying, cockroach.currentAction);
        Assert.Equal(new[] { "squashed" }, heard);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheLauncherRollsTheNearestTumbleweedUntilItHitsSomething()
    {
        Runner.Reset();
        CreatureScene.Build();
        Tumbleweed[] weeds = new Tumbleweed[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject go = new GameObject("Tumbleweed");
            go.AddComponent<SphereCollider>().isTrigger = true;
            go.AddComponent<Rigidbody>().isKinematic = true;
            GameHost.Scenes.Child<Animator>("Sprite", go.transform);
            weeds[i] = go.AddComponent<Tumbleweed>();
            go.transform.position = new Vector3(40 + 60 * i, 0, 0);
        }
        GameObject rock = new GameObject("Rock");
        rock.AddComponent<BoxCollider>().size = new Vector3(2, 4, 4);
        rock.transform.position = new Vector3(20, 0, 0);
        new GameObject("TumbleweedLauncher").AddComponent<TumbleweedLauncher>();

        Runner.Run(1f);
        Assert.True(weeds[0].tumbling && !weeds[1].tumbling);
        Assert.InRange(weeds[0].transform.position.x, 29f, 31f);
        Runner.Run(1f);
        Assert.False(weeds[0].tumbling);
        Assert.True(weeds[0].GetComponentInChildren<Animator>().StandInIsTriggerSet("Die"));
        Runner.Run(1f);
        Assert.Equal(300f, weeds[0].transform.position.x);
        Assert.Empty(GameStart.Exceptions);
    }
}
