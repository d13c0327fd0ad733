using System.Collections.Generic;
using UnityEngine;

// Level 1's bosses as the scene holds them, on CreatureScene with the liquids and the cutscene controller.
public static class BossScene
{
    public static void Level()
    {
        CreatureScene.Build();
        CreatureScene.Effects();
        new GameObject("Liquids").AddComponent<Liquids>();
        GameObject controller = new GameObject("CutsceneController");
        controller.SetActive(false);
        controller.AddComponent<AudioSource>();
        StoryScene.cutscenes = controller.AddComponent<CutsceneController>(); // StoryScene.Cutscene's parent
        StoryScene.cutscenes.cutscenes = new List<Cutscene>();
        controller.SetActive(true);
    }

    // The pit rat at x, hiding until the level's cutscene calls Appear: its fist 4 units ahead, ink bolt and ring, the
    // mood trigger that panics the NPCs, its defeat cutscene.
    public static EnemyPitRat2 PitRat(float x)
    {
        EnemyPitRat2 rat = CreatureScene.Creature<EnemyPitRat2>(x, 30f);
        rat.maxHealth = rat.health = 8f;
        rat.damage = 1f;
        rat.fistSlamDamage = 1f;
        rat.currentAction = CreatureAction.Hiding;
        rat.transform.Find("Sprite").gameObject.AddComponent<SpriteRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
        GameHost.Scenes.Child<SwordableCreature>("Swordable", rat.transform);
        rat.fistSlamPoint = Point("FistSlam", rat.transform, new Vector3(4, -1, 0));
        rat.inkBoltSpawn = rat.inkRingSpawn = Point("Spawn", rat.transform, new Vector3(0, -1, 0));
        rat.inkBolt = GameHost.Scenes.Child<InkSpikeBolt>("InkBolt", rat.transform);
        rat.inkBolt.gameObject.AddComponent<AudioSource>();
        rat.inkBolt.inkSpike = CreatureScene.InkSpike();
        GameObject ring = new GameObject("InkRing");
        ring.SetActive(false);
        ring.transform.parent = rat.transform;
        ring.AddComponent<SphereCollider>().isTrigger = true;
        ring.AddComponent<AudioSource>();
        ring.AddComponent<DamagePlayerTrigger>();
        rat.inkRing = ring.AddComponent<InkSpikeRing>();
        rat.inkRing.inkSpike = CreatureScene.InkSpike();
        GameHost.Scenes.Child<Animator>("InkSpike", ring.transform);
        ring.SetActive(true);
        GameObject panic = new GameObject("Panic");
        panic.SetActive(false);
        rat.moodController = panic.AddComponent<NPCMoodProximity>();
        rat.defeatCutscene = StoryScene.Cutscene("PitRatDefeated", false, StoryScene.Publish("pitrat", "complete"));
        rat.gameObject.SetActive(true);
        return rat;
    }

    // The giant snake: its root creeping along x, its head 40 units ahead (tag SnakeBoss: smashes, kills), crawling
    // segments, its section, the swallowed pages; the kill zone where its lunge lands, the barrel (a battery it eats)
    // at barrelX in the final-charge trigger, a charge trigger at chargeX, a bushling, the farmer and the scientist.
    public static SnakeBoss Snake(float x, float barrelX, float chargeX)
    {
        GameObject root = new GameObject("SnakeBoss");
        root.SetActive(false);
        root.transform.position = new Vector3(x, 0, 0);
        root.AddComponent<AudioSource>();
        GameHost.Scenes.Child<Animator>("Sprite", root.transform);
        SnakeBoss snake = root.AddComponent<SnakeBoss>();
        snake.hurtSound = new AudioClip[0];
        snake.segmentsLoop1 = Resources.Load<AudioClip>("Sounds/SnakeSegments");
        snake.target = Point("Target", null, new Vector3(x + 500, 0, 0));
        snake.snakeBody = Box("Head", root.transform, new Vector3(x + 40, 0, 0), 4f, false);
        snake.snakeBody.tag = "SnakeBoss";
        snake.snakeBody.AddComponent<Rigidbody>();
        snake.snakeBody.AddComponent<AudioSource>();
        SnakeBossBody body = snake.snakeBody.AddComponent<SnakeBossBody>();
        body.snakeBoss = snake;
        body.impactRock = body.impactFence = new[] { Resources.Load<AudioClip>("Sounds/Impact1"), Resources.Load<AudioClip>("Sounds/Impact2") };
        LineRenderer line = GameHost.Scenes.Child<LineRenderer>("Segments", root.transform);
        line.sharedMaterial = new Material(Shader.Find("Snake"));
        snake.snakeParts = new[] { line.gameObject.AddComponent<MovingTileLineRenderer>() };
        snake.snakeSection = GameHost.Scenes.Child<SnakeSection>("Section", root.transform);
        snake.snakeSection.gameObject.AddComponent<Animator>();
        Box("Pages", root.transform, new Vector3(x + 20, 0, 0), 1f, true).AddComponent<PageFragments>().cutsceneInfo = new SimpleCutscene();
        snake.killZone = Box("KillZone", null, new Vector3(barrelX - 6, 0, 0), 6f, true).AddComponent<SnakeBossKillZone>();
        GameObject barrel = Box("Barrel", null, new Vector3(barrelX, 0, 0), 4f, true);
        snake.barrel = barrel.AddComponent<PlayerTrigger>();
        barrel.AddComponent<SnakeBossBattery>().battery = barrel;
        snake.triggers = new[] { Box("Charge", null, new Vector3(chargeX, 0, 0), 6f, true), Box("Final", null, barrel.transform.position, 10f, true) };
        snake.triggers[0].AddComponent<SnakeBossCharge>().snakeBoss = snake;
        snake.triggers[1].AddComponent<SnakeBossTrigger>().snakeBoss = snake;
        snake.evilBushlings = new[] { new GameObject("BushlingEvil") };
        snake.farmer = Npc(StickmanType.Farmer, new Vector3(barrelX + 20, 0, 10));
        snake.scientist = Npc(StickmanType.Scientist, new Vector3(barrelX + 25, 0, 10));
        root.SetActive(true);
        return snake;
    }

    // Rocks (tag SnakeRock) and a fence (tag SnakeFence, its planks loose on rigidbodies) across the snake's way at x, as wide as its sway.
    public static SnakeBossRocks Rocks(float x)
    {
        SnakeBossRocks rocks = Box("SnakeRock", null, new Vector3(x, 0, 0), 3f, false).AddComponent<SnakeBossRocks>();
        rocks.tag = "SnakeRock";
        rocks.GetComponent<BoxCollider>().size = new Vector3(3, 3, 30);
        rocks.rocks = new[] { new GameObject("Rock") };
        rocks.particleSmoke = rocks.particleRocks1 = rocks.particleRocks2 = GameHost.Scenes.Child<ParticleSystem>("Dust", rocks.transform).gameObject;
        return rocks;
    }

    public static SnakeBossFence Fence(float x)
    {
        SnakeBossFence fence = Box("SnakeFence", null, new Vector3(x, 0, 0), 3f, false).AddComponent<SnakeBossFence>();
        fence.tag = "SnakeFence";
        fence.GetComponent<BoxCollider>().size = new Vector3(3, 3, 30);
        fence.fences = new[] { new GameObject("Plank") };
        fence.fences[0].AddComponent<Rigidbody>().isKinematic = true;
        return fence;
    }

    static NPC Npc(StickmanType type, Vector3 position)
    {
        return StoryScene.Npc(type, position, npc => GameHost.Scenes.Child<SpeechTrigger>("SpeechTrigger", npc.transform).ignore = true);
    }

    static GameObject Box(string name, Transform parent, Vector3 position, float size, bool trigger)
    {
        BoxCollider box = new GameObject(name).AddComponent<BoxCollider>();
        box.transform.parent = parent;
        box.transform.position = position;
        box.size = new Vector3(size, size, size);
        box.isTrigger = trigger;
        return box.gameObject;
    }

    public static Transform Point(string name, Transform parent, Vector3 local)
    {
        Transform point = new GameObject(name).transform;
        point.parent = parent;
        point.localPosition = local;
        return point;
    }
}
