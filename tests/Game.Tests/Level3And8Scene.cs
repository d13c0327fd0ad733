using UnityEngine;

// Level 3's lower lab on StoryScene's level (player far off): the evil friend with its lever and button spots, the
// control panel, ink vat, elevator and gear box, the puzzle controller with the vat rat and bat prefabs; the drill's tracks and wall.
public static class Level3And8Scene
{
    public static EvilFriend friend;
    public static Elevator elevator;

    public static PuzzleControllerLevel3Bottom Lab()
    {
        GameStart.Boot();
        StoryScene.Build();
        StoryScene.player.transform.position = new Vector3(-200f, 0f, 0f);

        friend = DrawingScene.Stickman<EvilFriend>(0f);
        StickmanDrawing drawing = new GameObject("Friend").AddComponent<StickmanDrawing>();
        drawing.LoadDrawing(DrawingScene.StickmanData(2), true);
        friend.SetStickmanDrawing(drawing);
        drawing.Complete();
        GameObject lab = new GameObject("Bottom");
        GameObject go = Inactive("PuzzleController", 0f, 0f);
        go.transform.parent = lab.transform;
        PuzzleControllerLevel3Bottom puzzle = go.AddComponent<PuzzleControllerLevel3Bottom>();
        puzzle.evilFriend = friend;
        puzzle.controlPanel = GameHost.Scenes.Child<Animator>("ControlPanel", lab.transform);
        puzzle.inkHand = GameHost.Scenes.Child<Animator>("InkHand", lab.transform);
        puzzle.monitors = GameHost.Scenes.Child<Animator>("Monitors", lab.transform);
        puzzle.friendWalkDefault = Point("Default", 0f, 0f);
        puzzle.friendWalkLever1 = Point("Lever1", 2f, 0f);
        puzzle.friendWalkButton = Point("Button", 4f, 0f);
        puzzle.friendWalkLever2 = Point("Lever2", -2f, 0f);
        // Spawns drop 7 units above the vat's mouth; with no gravity here, the vat sits 7 below the floor.
        puzzle.vat = Point("Vat", 20f, -7f);
        GameObject lift = Inactive("Elevator", 30f, 3f);
        elevator = lift.AddComponent<Elevator>();
        elevator.gearBox = GameHost.Scenes.Child<ElevatorGearBox>("GearBox", lab.transform);
        lift.SetActive(true);
        puzzle.elevator = elevator;
        puzzle.vatRat = CreatureScene.Prefab("VatRat", p =>
        {
            EnemyRat rat = EnemyParts<EnemyRat>(p);
            rat.lungeTrigger = new GameObject("Lunge");
            rat.lungeTrigger.transform.parent = p.transform;
            rat.lungeTrigger.SetActive(false);
            p.AddComponent<EnemyVatRat>();
        }).transform;
        puzzle.vatBat = CreatureScene.Prefab("VatBat", p =>
        {
            EnemyParts<EnemyBat>(p);
            GameHost.Scenes.Child<Billboard>("Billboard", p.transform);
            GameHost.Scenes.Child<IceableCreatureBounds>("Iceable", p.transform);
            p.AddComponent<EnemyVatBat>();
        }).transform;
        go.SetActive(true);
        return puzzle;
    }

    static Transform Point(string name, float x, float y)
    {
        Transform point = new GameObject(name).transform;
        point.position = new Vector3(x, y, 0f);
        return point;
    }

    // An inactive object at x, with a trigger box of the given size when size > 0.
    static GameObject Inactive(string name, float x, float size)
    {
        GameObject go = Point(name, x, 0f).gameObject;
        go.SetActive(false);
        if (size > 0f)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(size, size, size);
        }
        return go;
    }

    // An enemy prefab's parts, as CreatureScene.Enemy builds them in a scene.
    static T EnemyParts<T>(GameObject p) where T : Enemy
    {
        p.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        p.AddComponent<Rigidbody>().isKinematic = true;
        GameHost.Scenes.Child<Animator>("Sprite", p.transform);
        p.AddComponent<HeartSpawner>();
        T enemy = p.AddComponent<T>();
        enemy.hurtSound = new AudioClip[0];
        enemy.attidude = CreatureAttitude.Curious;
        enemy.knockBack = new KnockBack();
        SphereCollider eyes = GameHost.Scenes.Child<SphereCollider>("Sight", p.transform);
        eyes.isTrigger = true;
        eyes.radius = 20f;
        enemy.sightTrigger = eyes.gameObject.AddComponent<PlayerTrigger>();
        enemy.attackTrigger = CreatureScene.Box<PlayerTrigger>("Attack", p.transform, 6f);
        enemy.damageTrigger = CreatureScene.Box<PlayerTriggerPersistent>("Damage", p.transform, 6f);
        GameHost.Scenes.Child<SwordableCreature>("Swordable", p.transform);
        return enemy;
    }

    // Straight track pieces along x, each joined to its neighbours, and the drill cart on the first (its animator,
    // drill particles, sound).
    public static DrillCart Drill(params float[] xs)
    {
        TrackPiece[] pieces = new TrackPiece[xs.Length];
        for (int i = 0; i < xs.Length; i++)
        {
            pieces[i] = new GameObject("Track" + i).AddComponent<TrackPiece>();
            pieces[i].transform.position = new Vector3(xs[i], 0f, 0f);
        }
        for (int i = 0; i < xs.Length; i++)
        {
            pieces[i].connectedTracks = new[] { i > 0 ? pieces[i - 1] : null, i < xs.Length - 1 ? pieces[i + 1] : null };
        }
        GameObject go = Inactive("DrillCart", xs[0], 0f);
        go.tag = "Drill";
        go.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
        go.AddComponent<AudioSource>();
        GameHost.Scenes.Child<Animator>("Sprite", go.transform);
        new GameObject("DrillParticles").transform.parent = go.transform;
        DrillCart cart = go.AddComponent<DrillCart>();
        go.SetActive(true);
        return cart;
    }

    // The wall the drill breaks: its trigger zone, whole form and rubble, and the cutscene it plays (publishing "drill").
    public static DrillDestroyZone Wall(float x)
    {
        GameObject go = Inactive("DrillDestroyZone", x, 2f);
        go.AddComponent<AudioSource>();
        DrillDestroyZone zone = go.AddComponent<DrillDestroyZone>();
        zone.wall = new GameObject("Wall");
        new GameObject("Whole").transform.parent = zone.wall.transform;
        Transform rubble = new GameObject("Rubble").transform;
        rubble.parent = zone.wall.transform;
        rubble.gameObject.SetActive(false);
        zone.particleContainers = new GameObject[0];
        zone.playOnEnter = StoryScene.Cutscene("DrillBreak", false, StoryScene.Publish("drill", "wall"));
        go.SetActive(true);
        return zone;
    }
}
