using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class DungeonBossTests
{
    public DungeonBossTests()
    {
        GameStart.UseOwnDataFolder("DungeonBossTests");
    }

    static List<GameAchievement> Earned
    {
        get { return SaveGameManager.instance.saveData.collectedAchievements; }
    }

    static void Until(System.Func<bool> done)
    {
        for (int frame = 0; frame < 600 && !done(); frame++)
        {
            Runner.Frame();
        }
    }

    // An ink spike ring or bolt: its first spike, the spike prefab it copies, its trigger.
    static T Spikes<T>() where T : MonoBehaviour
    {
        T spikes = Room.Part<T>(typeof(T).Name, 0, 0);
        spikes.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        typeof(T).GetField("inkSpike").SetValue(spikes, CreatureScene.InkSpike());
        spikes.gameObject.SetActive(true);
        return spikes;
    }

    [Fact]
    public void TheBushlingBossAppearsChasesAndSlamsAndFallsWhenThreeRainedBushlingsJoinIt()
    {
        Runner.Reset();
        Room.Build();
        Player player = CreatureScene.player;
        DestroyOneChild puzzle = Room.Part<DestroyOneChild>("Room13Boss", 0, 0);
        puzzle.key = "Room13BushBoss";
        puzzle.IncompleteVersion = puzzle.CompletedVersion = Room.Inactive("Version", Vector3.zero, puzzle.transform);
        EnemyBushlingBoss boss = CreatureScene.Creature<EnemyBushlingBoss>(30f, 35f);
        boss.transform.parent = puzzle.transform;
        boss.currentAction = CreatureAction.Hiding;
        boss.destroyOnDeath = false;
        boss.sightTrigger.gameObject.SetActive(false);
        GameHost.Scenes.Child<Billboard>("Billboard", boss.transform);
        boss.fistSlamPoint = boss.inkBoltPoint = new GameObject("Fist").transform;
        boss.fistSlamPoint.position = new Vector3(34, 0, 0);
        boss.fistSlamPoint.parent = boss.transform;
        boss.inkRing = Spikes<InkSpikeRing>();
        boss.inkBolt1 = boss.inkBolt2 = boss.inkBolt3 = Spikes<InkSpikeBolt>();
        boss.damagePlayerTrigger = Room.Inactive("Damage", Vector3.zero, boss.transform).AddComponent<DamagePlayerTrigger>();
        boss.inkTendrils = Room.Tendrils();
        boss.bushling1 = boss.bushling2 = boss.bushling3 = puzzle.transform;
        List<DLCBushling> bushlings = new List<DLCBushling>();
        for (int i = 0; i < 3; i++)
        {
            DLCBushling bushling = Room.Part<DLCBushling>("DLCBushling", 30, -22 - 2 * i);
            bushling.transform.localScale = Vector3.one * 0.5f;
            bushling.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            bushling.gameObject.AddComponent<Rainable>();
            bushling.boss = boss;
            bushling.frolicPoint = puzzle.transform;
            bushling.worriedClip = bushling.confidentClip = bushling.happyClip = Resources.Load<AudioClip>("Sounds/Bushling");
            bushling.gameObject.SetActive(true);
            bushlings.Add(bushling);
        }
        boss.gameObject.SetActive(true);
        puzzle.gameObject.SetActive(true);
        player.transform.position = new Vector3(8, 0, 0);

        Runner.Run(1.5f);
        Assert.True(boss.currentAction == CreatureAction.Appearing && MainCamera.instance.inCutscene);
        Runner.Run(7f);
        Assert.True(boss.currentAction == CreatureAction.Chasing && boss.animator.StandInIsTriggerSet("Appear"));
        Runner.Run(5f);
        Assert.True(boss.animator.StandInIsTriggerSet("SlamAttack") && player.health < 10f);

        bushlings.ForEach(b => b.GetComponent<Rainable>().OnRain()); // the rain drawn over them
        Runner.Run(12f);
        Assert.True(boss.defeated && boss.animator.StandInIsTriggerSet("Die"));
        Assert.True(bushlings.TrueForAll(b => b.gameObject.activeSelf && b.transform.localScale == Vector3.one));
        Assert.Contains("Room13BushBoss", SaveGameManager.instance.drawnBelowData.completedPuzzles);
        Assert.DoesNotContain(GameAchievement.DrawnBelowBushBossNoDamage, Earned);
        Assert.False(boss.inkTendrils.collision[0].gameObject.activeSelf);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheInkSpiderDropsOntoPlatesAttacksAndDiesAfterSixBurnsWhileFrozenOpeningTheDoor()
    {
        Runner.Reset();
        Room.Build();
        InkSpiderBoss spider = CreatureScene.Creature<InkSpiderBoss>(0f, 1f);
        spider.health = 100f;
        spider.spriteObjects = new GameObject("Sprites");
        spider.spriteObjects.transform.parent = spider.transform;
        spider.inkBallPrefab = CreatureScene.InkBall();
        spider.bossPooPrefab = CreatureScene.Prefab("BossPoo", poo =>
        {
            poo.AddComponent<SphereCollider>().isTrigger = true;
            poo.AddComponent<AudioSource>();
            poo.AddComponent<Animator>();
            poo.AddComponent<BossPoo>();
        }).GetComponent<BossPoo>();
        spider.pressurePlates = new PressurePlate[2];
        for (int i = 0; i < 2; i++)
        {
            spider.pressurePlates[i] = Room.Part<PressurePlate>("Plate", -10 + 20 * i, 20);
            spider.pressurePlates[i].gameObject.AddComponent<BoxCollider>().size = new Vector3(4, 1, 4);
            spider.pressurePlates[i].gameObject.SetActive(true);
        }
        spider.inkTendrils = Room.Tendrils();
        spider.finalDoor = Room.Part<Door>("FinalDoor", 0, 40);
        spider.finalDoor.gameObject.SetActive(true);
        spider.destroyIfCompleted = spider.finalDoor.gameObject.AddComponent<DestroyIfCompleted>();
        spider.destroyIfCompleted.key = "Room17SpiderBoss";

        spider.Appear(); // the room's trigger calls it when the player comes in
        Runner.Run(1.5f);
        Assert.True(MainCamera.instance.inCutscene && spider.animator.StandInIsTriggerSet("Drop"));
        bool pooLanded = false;
        for (int frame = 0; frame < 1200; frame++)
        {
            Runner.Frame();
            BossPoo poo = Object.FindObjectOfType<BossPoo>();
            pooLanded |= poo && poo.transform.position.y == 0f && poo.GetComponent<Animator>().StandInIsTriggerSet("Splat");
        }
        Assert.True(pooLanded && Object.FindObjectOfType<InkBall>());
        for (int burns = 0; burns < 6; burns++)
        {
            Until(() => !spider.collider.enabled);
            Until(() => spider.collider.enabled);
            Assert.Contains(spider.transform.position.x, new[] { -10f, 10f });
            Runner.Run(0.5f);
            spider.OnIced(); // the ice drawn over it
            Assert.Equal(CreatureAction.Frozen, spider.currentAction);
            spider.Hurt(1f, DamageSource.Fire); // a flame jet's trigger
        }
        Runner.Run(10f);
        Assert.True(spider.currentAction == CreatureAction.Dying && !spider.spriteObjects.activeSelf);
        Assert.True(spider.finalDoor.open && !MainCamera.instance.inCutscene);
        Assert.Contains("Room17SpiderBoss", SaveGameManager.instance.drawnBelowData.completedPuzzles);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheDragonSpawnsDodgesTheSwordAndItsDefeatSavesTheRoomAndTheNoDamageAchievement()
    {
        Runner.Reset();
        Room.Build();
        DragonBoss dragon = CreatureScene.Creature<DragonBoss>(40f, 10f);
        dragon.destroyOnDeath = false;
        dragon.head = dragon.transform;
        dragon.tendrils = Room.Tendrils();
        dragon.attackTrigger = CreatureScene.Box<PlayerTrigger>("Attack", dragon.transform, 4f);
        dragon.damageTrigger = CreatureScene.Box<PlayerTriggerPersistent>("Damage", dragon.transform, 4f);
        dragon.attackTrigger.gameObject.SetActive(false);
        dragon.damageTrigger.gameObject.SetActive(false);
        GameHost.Scenes.Child<Billboard>("Billboard", dragon.transform).enabled = false;
        Room.Box("Bounds", new Vector3(40, 0, 0), Vector3.one, false, dragon.transform).gameObject.AddComponent<InteractableBounds>();
        dragon.gameObject.SetActive(true);
        Runner.Frame();

        dragon.Spawn(1f); // its spawner's call
        Runner.Run(1f);
        Assert.True(MainCamera.instance.inCutscene && dragon.animator.StandInIsTriggerSet("Spawn"));
        Assert.True(dragon.tendrils.collision[0].gameObject.activeSelf);
        Runner.Run(1.2f);
        Assert.True(dragon.hasSpawned && dragon.attackTrigger.gameObject.activeSelf);
        Assert.Equal(CreatureAction.Chasing, dragon.currentAction);
        float health = dragon.health;
        Assert.False(dragon.Hurt(1f, DamageSource.Sword));
        Assert.True(dragon.currentAction == CreatureAction.Fleeing && dragon.health == health);

        dragon.health = 1f;
        dragon.Hurt(1f, DamageSource.Generic);
        Assert.Contains("Room9Boss", SaveGameManager.instance.drawnBelowData.completedPuzzles);
        Runner.Run(3.5f);
        Assert.True(dragon == null);
        Assert.Contains(GameAchievement.DrawnBelowDragonBossNoDamage, Earned);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheFinalBossFallsIsHitClonesThreeStickmenWhoseInkFillsTheWellAndTheEndingLoads()
    {
        Runner.Reset();
        Room.Build();
        Player player = CreatureScene.player;
        DrawingData friend = DrawingScene.StickmanData(2);
        friend.type = DrawingType.Friend;
        SaveGameManager.instance.SaveDrawing(friend, 0);
        SaveGameManager.instance.drawnBelowData.isHardCore = true;
        SaveGameManager.instance.drawnBelowData.runStartedOrTimeLastCalculated = System.DateTime.UtcNow;
        player.transform.position = new Vector3(0, 0, 20);
        StoryScene.cutscenes = Room.Part<CutsceneController>("CutsceneController", 0, 0);
        StoryScene.cutscenes.cutscenes = new List<Cutscene>();
        StoryScene.cutscenes.gameObject.SetActive(true);
        Runner.RegisterScene("DLCEnding", () => new GameObject("DLCEnding"));
        GameObject well = Room.Inactive("InkWell", new Vector3(20, 0, 30), null);
        well.AddComponent<Animator>();
        well.AddComponent<AudioSource>();
        FinalBossInkWell inkWell = well.AddComponent<FinalBossInkWell>();
        inkWell.endingCutscene = StoryScene.Cutscene("Ending", false, StoryScene.Publish("ending", "start"));
        inkWell.endingTrigger = CreatureScene.Box<PlayerTrigger>("EndingTrigger", well.transform, 4f);
        inkWell.endingTrigger.transform.position = new Vector3(0, 0, 40);
        well.SetActive(true);

        DLCFinalBoss boss = Room.Part<DLCFinalBoss>("DLCFinalBoss", 0, 20);
        boss.supportedToolTypes.Add(ToolType.Sword);
        boss.renderersParent = boss.transform.Find("Sprite").gameObject;
        GameHost.Scenes.Child<IceableBounds>("Iceable", boss.transform);
        boss.gibbering = GameHost.Scenes.Child<AudioSource>("Gibbering", boss.transform);
        boss.shadow = GameHost.Scenes.Child<SpriteRenderer>("Shadow", boss.transform);
        boss.deathParticles = GameHost.Scenes.Child<ParticleSystem>("Death", boss.transform);
        boss.deathParticles.gameObject.SetActive(false);
        boss.suckerTrigger = CreatureScene.Box<PlayerTriggerPersistent>("Sucker", boss.transform, 4f);
        boss.damageTrigger = GameHost.Scenes.Child<DamagePlayerTrigger>("Damage", boss.transform);
        boss.stickmanClonePrefab = CreatureScene.Prefab("EvilStickmanClone", prefab =>
        {
            prefab.AddComponent<Rigidbody>();
            prefab.AddComponent<CapsuleCollider>();
            prefab.AddComponent<EvilStickmanClone>().damagePlayerTrigger = GameHost.Scenes.Child<CapsuleCollider>("Damage", prefab.transform);
            StoryScene.SpeechBubble(prefab.transform);
        }).GetComponent<EvilStickmanClone>();
        boss.gameObject.SetActive(true);
        Runner.Run(1.8f);
        Assert.True(boss.renderersParent.GetComponent<Animator>().GetBool("Sucking")); // it fell on the player
        Runner.Run(3.2f);
        Assert.Equal(8.5f, player.health);
        player.transform.position = new Vector3(0, 0, 40); // out of reach: it falls at most at z 27
        Until(() => boss.enableInteraction);

        boss.GetComponentInChildren<IceableBounds>().iced = true; // the ice drawn over it: a hit now takes 3 hp
        Runner.Frame();
        Assert.Equal(0f, boss.renderersParent.GetComponent<Animator>().speed);
        for (int round = 0; round < 3; round++)
        {
            Until(() => boss.enableInteraction);
            for (int hit = 0; hit < 6 && !Object.FindObjectOfType<EvilStickmanClone>(); hit++)
            {
                boss.Interact(ToolType.Sword, 1f, EpicColor.None, player);
                Runner.Run(0.03f);
            }
            EvilStickmanClone clone = Object.FindObjectOfType<EvilStickmanClone>();
                Runner.Run(2.5f);
            Assert.True(clone.aware && clone.stickman);
            clone.Hurt(10f, DamageSource.Sword);
            Runner.Run(3.5f);
            Assert.True(clone == null);
        }
        Assert.True(boss.deathParticles.gameObject.activeSelf && !boss.renderersParent.activeSelf && boss.shadow == null);
        Until(() => SceneManager.GetActiveScene().name == "DLCEnding");
        Assert.Equal("DLCEnding", SceneManager.GetActiveScene().name);
        Assert.Contains(GameAchievement.DrawnBelowFinalFinalBoss, Earned);
        Assert.Contains(GameAchievement.DrawnBelowHardcore, Earned);
        Assert.Contains(GameAchievement.DrawnBelowNoHearts, Earned);
        Assert.Contains(GameAchievement.DrawnBelowSpeedRun, Earned);
        Assert.Empty(GameStart.Exceptions);
    }
}
