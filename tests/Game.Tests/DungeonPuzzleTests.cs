using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using Xunit;

public class DungeonPuzzleTests
{
    public DungeonPuzzleTests()
    {
        GameStart.UseOwnDataFolder("DungeonPuzzleTests");
    }

    [Fact]
    public void PlatesMoveGatesLanternsFallWhenRainedFloorsBreakAndFlameJetsBurn()
    {
        Runner.Reset();
        Room.Build();
        Player player = CreatureScene.player;
        PressurePlate plate = Room.Part<PressurePlate>("PressurePlate", 20, 0);
        plate.gameObject.AddComponent<BoxCollider>().size = new Vector3(4, 1, 4);
        MetalBarGate gate = new GameObject("MetalBarGate").AddComponent<MetalBarGate>();
        plate.activateMethod = new EventTrigger.TriggerEvent();
        plate.deactivateMethod = new EventTrigger.TriggerEvent();
        plate.activateMethod.StandInAddPersistentCall(gate, "Lower");
        plate.deactivateMethod.StandInAddPersistentCall(gate, "Raise");
        plate.gameObject.SetActive(true);
        BoxCollider crate = Room.Box("Crate", new Vector3(20, 1, 0), Vector3.one, false, null);
        Runner.Run(3f);
        Assert.True(plate.activated && gate.transform.position.y <= -11.75f && plate.transform.position.y < -0.2f);
        crate.transform.position = new Vector3(30, 1, 0);
        Runner.Run(3f);
        Assert.False(plate.activated || gate.transform.position.y < 0f || plate.transform.position.y < 0f);

        // Rained on, a lantern calls what its inspector names (a bridge lowered here) and drops after 2 s (the stand-in
        // has no gravity: its fall is given a speed), landing with its sound.
        DLCLantern lantern = Room.Part<DLCLantern>("Lantern", -20, 0);
        lantern.transform.position = new Vector3(-20, 6, 0);
        lantern.gameObject.AddComponent<BoxCollider>();
        lantern.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        lantern.landSound = Resources.Load<AudioClip>("Sounds/LanternLand");
        MechanicalBridge bridge = Room.Part<MechanicalBridge>("Bridge", -40, 0);
        GameObject deck = Room.Box("Collision", new Vector3(-40, 0, 0), Vector3.one, false, bridge.transform).gameObject;
        bridge.gameObject.SetActive(true);
        lantern.callMethods.Add(new EventDelegate(bridge, "On"));
        lantern.gameObject.SetActive(true);
        Room.Box("Rain", new Vector3(-20, 6, 0), new Vector3(3, 3, 3), true, null).gameObject.AddComponent<RainEffect>();
        Runner.Run(1f);
        Assert.True(lantern.GetComponentInChildren<Animator>().StandInIsTriggerSet("Rain") && lantern.rigidbody.isKinematic);
        Assert.False(deck.activeSelf);
        Runner.Run(1.1f);
        Assert.False(lantern.rigidbody.isKinematic);
        lantern.rigidbody.velocity = Vector3.down * 10f;
        Runner.Run(1f);
        Assert.True(lantern.rigidbody.isKinematic);
        Assert.Contains(AudioLog.played, clip => clip.name == "LanternLand");

        // The player walks onto a cracked floor: it breaks into a hole. A flame jet there burns after its first second.
        DestructibleFloor floor = Room.Part<DestructibleFloor>("Floor", 40, 0);
        floor.transform.position = new Vector3(40, 1.5f, 0);
        floor.trigger = floor.gameObject.AddComponent<BoxCollider>();
        floor.trigger.isTrigger = true;
        floor.floorModel = new GameObject("Model");
        floor.holeCollision = Room.Inactive("Hole", Vector3.zero, null);
        floor.particles = Room.Inactive("Dust", Vector3.zero, null);
        floor.gameObject.SetActive(true);
        FlameJet jet = Room.Part<FlameJet>("FlameJet", 40, 0);
        jet.fire = GameHost.Scenes.Child<ParticleSystem>("Fire", jet.transform);
        jet.smoke = GameHost.Scenes.Child<ParticleSystem>("Smoke", jet.transform);
        jet.damageCollider = Room.Box("Flames", new Vector3(40, 0, 0), new Vector3(4, 4, 4), true, jet.transform)
            .gameObject.AddComponent<DamageCreatureTrigger>();
        jet.damageCollider.damage = 1f;
        jet.damageCollider.gameObject.SetActive(false);
        jet.gameObject.SetActive(true);
        player.transform.position = new Vector3(40, 0, 0);
        Runner.Run(0.2f);
        Assert.False(floor.floorModel.activeSelf || floor.trigger.enabled);
        Assert.True(floor.holeCollision.activeSelf && floor.particles.activeSelf);
        jet.Fire();
        Runner.Run(0.9f);
        Assert.Equal(10f, player.health);
        Runner.Run(0.3f);
        Assert.Equal(9f, player.health);
        Runner.Run(4f);
        Assert.False(jet.damageCollider.gameObject.activeSelf || jet.fire.isPlaying);
        Assert.True(jet.smoke.isPlaying && floor.particles == null);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheInkGauntletSpawnsItsRatsOnceTheSwordIsTakenAndEndsWhenTheyDieWithItsReward()
    {
        Runner.Reset();
        Room.Build();
        InkTendrils tendrils = Room.Tendrils();
        GameObject gauntlet = Room.Inactive("Room1InkGauntlet", Vector3.zero, null);
        gauntlet.AddComponent<DestroyIfCompleted>().key = "Room1InkGauntlet";
        Room1InkGauntletController controller = gauntlet.AddComponent<Room1InkGauntletController>();
        controller.inkTendrils = tendrils;
        controller.swordPencil = Room.Inactive("SwordPencil", Vector3.zero, null).AddComponent<CollectPencil>();
        List<Enemy> rats = new List<Enemy> { CreatureScene.Rat(12f), CreatureScene.Rat(16f) };
        controller.spawners = new SpawnFromInk[2];
        for (int i = 0; i < 2; i++)
        {
            controller.spawners[i] = GameHost.Scenes.Child<SpawnFromInk>("Spawner", gauntlet.transform);
            controller.spawners[i].enemy = rats[i];
            controller.spawners[i].ink = new GameObject("Ink").transform;
        }
        GameObject heart = Room.Inactive("HeartCrystal", Vector3.zero, null);
        heart.transform.localScale = Vector3.one * 0.1f;
        SpawnAtLastEnemyLocation reward = gauntlet.AddComponent<SpawnAtLastEnemyLocation>();
        reward.enemies = new List<Enemy>(rats);
        reward.spawningObject = heart.transform;
        reward.spawnPathCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0));
        bool opened = false;
        EnemyDeathPuzzleController deaths = gauntlet.AddComponent<EnemyDeathPuzzleController>();
        deaths.enemies = rats.ToArray();
        deaths.callMethods.Add(new EventDelegate(() => opened = true));
        gauntlet.SetActive(true);
        Runner.Run(2f);
        Assert.False(rats[0].gameObject.activeSelf || MainCamera.instance.inCutscene);

        Object.Destroy(controller.swordPencil.gameObject);
        Runner.Run(2f);
        Assert.True(MainCamera.instance.inCutscene && rats[0].gameObject.activeSelf && rats[1].gameObject.activeSelf);
        Assert.True(tendrils.collision[0].gameObject.activeSelf);
        Runner.Run(4f);
        Assert.False(MainCamera.instance.inCutscene);
        CreatureScene.Slash(rats[0], 3f);
        Runner.Run(3f);
        Assert.DoesNotContain("Room1InkGauntlet", SaveGameManager.instance.drawnBelowData.completedPuzzles);
        rats[1].transform.position = new Vector3(15, 0, 0);
        CreatureScene.Slash(rats[1], 3f);
        Runner.Run(1f);
        float deadX = rats[1].transform.position.x;
        Runner.Run(3f);
        Assert.Contains("Room1InkGauntlet", SaveGameManager.instance.drawnBelowData.completedPuzzles);
        Assert.True(opened && heart.activeSelf && heart.transform.localScale == Vector3.one);
        Assert.InRange(heart.transform.position.x, deadX - 6.1f, deadX - 5.9f); // 6 units towards the player
        Runner.Run(3f);
        Assert.True(gauntlet == null && !tendrils.collision[0].gameObject.activeSelf);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ALockboxDropsItsCageAndEnemiesAndMimicDoorsHeartFountainsAndTheLeafGateDoAsTheirRoomsSay()
    {
        Runner.Reset();
        Room.Build();
        Player player = CreatureScene.player;
        Room9PuzzleController leafGate = Room.Part<Room9PuzzleController>("Room9", 0, 0);
        leafGate.triggers = new Collider[] { Room.Box("LeafTrigger", new Vector3(0, 50, 0), Vector3.one, true, null) };
        leafGate.gameObject.SetActive(true);
        GameObject group = Room.Inactive("EnemyGroup", Vector3.zero, null);
        EnemyRat rat = CreatureScene.Rat(20f);
        rat.transform.parent = group.transform;
        LockboxEnemies gauntlet = new GameObject("LockboxEnemies").AddComponent<LockboxEnemies>();
        gauntlet.enemyGroups = new List<Transform> { group.transform };
        DLCLockbox lockbox = Room.Part<DLCLockbox>("Lockbox", -20, 0);
        lockbox.gameObject.AddComponent<BoxCollider>();
        lockbox.supportedToolTypes.AddRange(new[] { ToolType.Key, ToolType.Sword });
        lockbox.interactableColor = EpicColor.Orange;
        lockbox.boxColor = GameHost.Scenes.Child<MeshRenderer>("Box", lockbox.transform);
        lockbox.boxColor.sharedMaterial = new Material(Shader.Find("Standard"));
        lockbox.chain = Object.Instantiate(lockbox.boxColor.gameObject);
        lockbox.cage = Room.Part<LockboxCage>("Cage", -20, 0);
        lockbox.cage.cageBody = lockbox.cage.bottomPoint = lockbox.cage.anchoredChain = lockbox.cage.shadow = new GameObject("Body");
        lockbox.cage.cageBody.transform.position = new Vector3(-20, 5, 0);
        lockbox.cage.gameObject.SetActive(true);
        lockbox.gameObject.SetActive(true);
        Runner.Frame();
        Assert.False(leafGate.triggers[0].enabled);

        lockbox.Interact(ToolType.Sword, 1f, EpicColor.None, player); // a sword of any colour breaks the lock
        Runner.Run(2f);
        Assert.True(lockbox.unlocked && lockbox.cage.GetComponentInChildren<Animator>().StandInIsTriggerSet("Break"));
        Assert.InRange(lockbox.cage.cageBody.transform.position.y, -0.6f, -0.4f);
        gauntlet.DropEnemyGroup(); // the scene's call when the cage breaks
        Runner.Frame();
        Assert.True(group.activeSelf && group.transform.position == new Vector3(-20, 30, 0));
        CreatureScene.Slash(rat, 3f);
        Runner.Run(4f);
        Assert.Contains(GameAchievement.DrawnBelowGauntlet, SaveGameManager.instance.saveData.collectedAchievements);

        // A mimic door shows its tendrils when opened and hides them, closing, once the player has left them.
        MimicDoor door = Room.Part<MimicDoor>("MimicDoor", 0, 0);
        Room.Box("Bounds", Vector3.zero, Vector3.one, false, door.transform).gameObject.AddComponent<InteractableBounds>();
        door.supportedToolTypes.Add(ToolType.None);
        door.mimicTendrils = GameHost.Scenes.Child<Animator>("Tendrils", door.transform);
        door.tendrilTrigger = CreatureScene.Box<PlayerTrigger>("TendrilTrigger", door.transform, 6f);
        door.tendrilDamage = GameHost.Scenes.Child<DamagePlayerTrigger>("TendrilDamage", door.transform);
        door.gameObject.SetActive(true);
        Runner.Frame();
        door.Interact();
        Runner.Run(6f);
        Assert.True(door.open && door.mimicTendrils.gameObject.activeSelf && door.mimicTendrils.StandInIsTriggerSet("Show"));
        player.transform.position = new Vector3(0, 0, 30);
        Runner.Run(2f);
        Assert.False(door.open || door.mimicTendrils.gameObject.activeSelf || door.tendrilDamage.gameObject.activeSelf);

        // A heart fountain breaks under the pickaxe, saves its puzzle, and its heart crystal rises.
        HeartFountain fountain = Room.Part<HeartFountain>("HeartFountain", 0, -30);
        GameHost.Scenes.Child<DestroyIfCompleted>("Puzzle", fountain.transform).key = "Room5HeartFountain";
        fountain.supportedToolTypes.Add(ToolType.Pickaxe);
        fountain.heartCrystal = Room.Inactive("HeartCrystal", Vector3.zero, fountain.transform);
        fountain.gameObject.SetActive(true);
        for (int i = 0; i < 4; i++)
        {
            Runner.Frame();
            fountain.Interact(ToolType.Pickaxe, 2f, EpicColor.None, player);
        }
        Runner.Run(1f);
        Assert.True(fountain.dead && fountain.GetComponentInChildren<Animator>().GetBool("Dead"));
        Assert.Equal(4.44f, fountain.heartCrystal.transform.localPosition.y, 2);
        Assert.Contains("Room5HeartFountain", SaveGameManager.instance.drawnBelowData.completedPuzzles);

        SaveGameManager.instance.drawnBelowData.collectedPencils.Add(DrawingType.Leaf);
        leafGate = Object.Instantiate(leafGate);
        Runner.Frame();
        Assert.True(leafGate.triggers[0].enabled);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheRockSnakeFollowsThePlayerThenEatsADrawnEggAndItsPuzzleIsDone()
    {
        Runner.Reset();
        WireEggScene.Build();
        Player player = DrawingScene.Stickman<Player>(30);
        player.tag = "Player";
        StickmanDrawing drawing = new GameObject("Ann").AddComponent<StickmanDrawing>();
        drawing.completed = true;
        player.SetStickmanDrawing(drawing);
        Room.Letterbox(null);
        RockSnake snake = Room.Part<RockSnake>("RockSnake", 0, 0);
        snake.gameObject.AddComponent<DestroyIfCompleted>().key = "Room12RockSnake";
        snake.realSnake = new GameObject("Snake");
        snake.realSnake.transform.parent = snake.transform;
        snake.dummySnake = Room.Inactive("Dummy", Vector3.zero, null);
        snake.leadSegment = snake.neckAnchor = snake.realSnake.transform;
        snake.head = GameHost.Scenes.Child<Animator>("Head", snake.leadSegment);
        snake.mouthPoint = snake.head.transform;
        snake.physicsObjects = new Transform[0];
        snake.gameObject.SetActive(true);
        Runner.Run(1f);
        Assert.InRange(snake.leadSegment.position.x, 5f, 13f);

        EggDrawing egg = WireEggScene.DrawEgg(new Vector3(-8, 0, 0), 1.5f);
        Runner.Run(2f);
        Assert.True(snake._eatingEgg && egg.inSnakeZone);
        Runner.Run(3f);
        Assert.True(snake.head.StandInIsTriggerSet("Swallow") && egg.state == EggState.Eatting);
        Runner.Run(3f);
        Assert.True(snake == null && snake.dummySnake.activeSelf);
        Assert.Contains("Room12RockSnake", SaveGameManager.instance.drawnBelowData.completedPuzzles);
        Assert.Empty(GameStart.Exceptions);
    }
}

// The rooms of Drawn Below as their scenes hold what the puzzles and bosses read.
public static class Room
{
    // A room over the creatures' level (CreatureScene, the player with 10 hearts): its floor, the effects, the
    // letterbox of cinematics, the liquids, the music.
    public static void Build()
    {
        CreatureScene.Build();
        CreatureScene.Effects();
        CreatureScene.player.maxHealth = 10;
        CreatureScene.player.health = 10f;
        Box("Ground", new Vector3(0, -1, 0), new Vector3(400, 1, 400), false, null);
        Letterbox(CreatureScene.screen.transform);
        new GameObject("Liquids").AddComponent<Liquids>();
        MusicController music = Part<MusicController>("Music", 0, 0);
        music.tracks = new AudioClip[(int)MusicQueue.End + 1];
        music.additiveTracks = new MusicQueue[0];
        music.gameObject.SetActive(true);
    }

    public static void Letterbox(Transform screen)
    {
        GameObject letterbox = Inactive("Letterbox", Vector3.zero, screen);
        letterbox.AddComponent<Letterbox>().black = GameHost.Scenes.Child<UIWidget>("Black", letterbox.transform);
        letterbox.SetActive(true);
    }

    // A part of the room left inactive for its fields: T with an audio source and a sprite's animator.
    public static T Part<T>(string name, float x, float z) where T : Component
    {
        GameObject go = Inactive(name, new Vector3(x, 0, z), null);
        go.AddComponent<AudioSource>();
        GameHost.Scenes.Child<Animator>("Sprite", go.transform);
        return go.AddComponent<T>();
    }

    public static GameObject Inactive(string name, Vector3 position, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    public static BoxCollider Box(string name, Vector3 position, Vector3 size, bool trigger, Transform parent)
    {
        BoxCollider box = new GameObject(name).AddComponent<BoxCollider>();
        box.transform.parent = parent;
        box.transform.position = position;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    // Ink tendrils, hidden at first: one tendril and its collision.
    public static InkTendrils Tendrils()
    {
        InkTendrils tendrils = Part<InkTendrils>("InkTendrils", 0, 60);
        tendrils.startHidden = true;
        tendrils.tendrils = new[] { new GameObject("Tendril").transform };
        tendrils.collision = new Collider[] { Box("Collision", Vector3.zero, Vector3.one, false, tendrils.transform) };
        tendrils.gameObject.SetActive(true);
        return tendrils;
    }
}
