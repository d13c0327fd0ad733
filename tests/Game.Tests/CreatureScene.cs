using System;
using UnityEngine;
using UnityEngine.StandIn;

// A level with the player and what hurts, heals and brings it back, as its scene holds them: the Messenger, the player
// (its drawing, its ink-hurt particles), the game screen with the heart bar and the death menu, the main camera, a saved
// stickman to respawn with, the respawn manager and the level's spawn checkpoint; the prefabs of the heart that spawners
// drop and of the ice cube around frozen creatures. Then the level's creatures, built as their prefabs hold them.
public static class CreatureScene
{
    public static Player player;
    public static GameScreen screen;
    public static UIHeartBar heartBar;
    public static UIDeathMenu deathMenu;
    public static RespawnManager respawn;
    public static Checkpoint spawn;

    public static void Build()
    {
        GameStart.Boot();
        SaveGameManager.instance.SaveDrawing(DrawingScene.StickmanData(2), 0);
        new GameObject("Messenger").AddComponent<Messenger>();
        new GameObject("DLCManager").AddComponent<DLCManager>();
        new GameObject("UISoundController").AddComponent<UISoundController>();
        new GameObject("DrawingManager").AddComponent<DrawingManager>().enabled = false;
        GameHost.Prefabs.RegisterAll();

        GameObject ui = new GameObject("GameScreen");
        ui.SetActive(false);
        screen = ui.AddComponent<GameScreen>();
        screen.menuBackground = new GameObject("Menu Background");
        UIDrawBar drawBar = GameHost.Scenes.Child<UIDrawBar>("Draw Bar", ui.transform);
        drawBar.gameObject.AddComponent<TweenPosition>();
        GameHost.Scenes.Child<UILabel>("Label", drawBar.transform);
        GameHost.Scenes.Child<UIButton>("Back", drawBar.transform);
        GameHost.Scenes.Child<UIDrawControls>("Draw Controls", ui.transform).gameObject.AddComponent<TweenPosition>();
        heartBar = GameHost.Scenes.Child<UIHeartBar>("Heart Bar", ui.transform);
        heartBar.heart = GameHost.Scenes.Child<UISprite>("Heart", heartBar.transform);
        heartBar.heart.width = heartBar.heart.height = 24;
        heartBar.heartContainer = GameHost.Scenes.Child<UISprite>("Heart Container", heartBar.transform);
        ui.SetActive(true);

        GameObject playerObject = new GameObject("Player");
        playerObject.SetActive(false);
        playerObject.tag = "Player";
        playerObject.AddComponent<CapsuleCollider>();
        playerObject.AddComponent<Rigidbody>().isKinematic = true;
        player = playerObject.AddComponent<Player>();
        GameHost.Scenes.Child<ParticleSystem>("InkHurt", playerObject.transform);
        GameHost.Scenes.Child<AudioListener>("AudioListener", playerObject.transform);
        StoryScene.SpeechBubble(playerObject.transform);
        playerObject.SetActive(true);

        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<MainCamera>();
        Runner.Frame();
        MainCamera.instance.Setup();
        DrawingManager.instance.iceCubeObject = Resources.Load("Prefabs/IceCube");
        StickmanDrawing drawing = new GameObject("stickman").AddComponent<StickmanDrawing>();
        drawing.LoadDrawing(DrawingScene.StickmanData(2), true);
        player.SetStickmanDrawing(drawing);
        drawing.Complete();

        respawn = new GameObject("RespawnManager").AddComponent<RespawnManager>();
        GameObject menu = new GameObject("DeathMenu");
        menu.SetActive(false);
        menu.transform.parent = screen.transform;
        menu.AddComponent<TweenPosition>();
        deathMenu = menu.AddComponent<UIDeathMenu>();
        deathMenu.deathMessage = GameHost.Scenes.Child<UILabel>("Message", menu.transform);
        menu.SetActive(true);

        spawn = Checkpoint("PlayerSpawn", new Vector3(0, 0, 0));
        spawn.gameObject.tag = "PlayerSpawn";
        Runner.Frame();
    }

    // A checkpoint with its player trigger (a box 10 units wide) and its flag's animator.
    public static Checkpoint Checkpoint(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        Checkpoint checkpoint = go.AddComponent<Checkpoint>();
        checkpoint.queueOnRespawn = new MusicQueue[0];
        checkpoint.dequeueOnRespawn = new MusicQueue[0];
        BoxCollider box = GameHost.Scenes.Child<BoxCollider>("Trigger", go.transform);
        box.isTrigger = true;
        box.size = new Vector3(10, 10, 10);
        box.gameObject.AddComponent<PlayerTrigger>();
        GameHost.Scenes.Child<Animator>("Flag", go.transform);
        go.transform.position = position;
        go.SetActive(true);
        return checkpoint;
    }

    // A prefab that the level's objects name in their fields, built as its asset holds it.
    public static GameObject Prefab(string name, Action<GameObject> build)
    {
        Runner.RegisterPrefab(name, build);
        return Resources.Load<GameObject>(name);
    }

    // The effects manager with its five effect prefabs (alert, bite, claw, hit, slash), as the level holds it.
    public static FXManager Effects()
    {
        GameObject go = new GameObject("FXManager");
        go.SetActive(false);
        FXManager fx = go.AddComponent<FXManager>();
        Transform[] effects = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            FXType type = (FXType)i;
            effects[i] = Prefab("FX/" + type, prefab =>
            {
                prefab.AddComponent<Animator>();
                prefab.AddComponent<FXObject>().fxType = type;
            }).transform;
        }
        fx.alert = effects[0];
        fx.bite = effects[1];
        fx.claw = effects[2];
        fx.hit = effects[3];
        fx.slash = effects[4];
        go.SetActive(true);
        return fx;
    }

    // A creature of type T at x, left inactive for its own parts: its body, its sprite's animator, its sight sphere.
    public static T Creature<T>(float x, float sight) where T : Creature
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        go.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        go.AddComponent<Rigidbody>().isKinematic = true;
        GameHost.Scenes.Child<Animator>("Sprite", go.transform);
        T creature = go.AddComponent<T>();
        creature.hurtSound = new AudioClip[0];
        creature.attidude = CreatureAttitude.Curious;
        SphereCollider eyes = GameHost.Scenes.Child<SphereCollider>("Sight", go.transform);
        eyes.isTrigger = true;
        eyes.radius = sight;
        creature.sightTrigger = eyes.gameObject.AddComponent<PlayerTrigger>();
        go.transform.position = new Vector3(x, 0, 0);
        return creature;
    }

    // An enemy: a creature with an attack box and a damage box in front of it, a sword target and a heart spawner.
    public static T Enemy<T>(float x, float sight = 20f) where T : Enemy
    {
        T enemy = Creature<T>(x, sight);
        enemy.gameObject.AddComponent<HeartSpawner>();
        enemy.knockBack = new KnockBack();
        enemy.damage = 1f;
        enemy.attackTrigger = Box<PlayerTrigger>("Attack", enemy.transform, 6f);
        enemy.damageTrigger = Box<PlayerTriggerPersistent>("Damage", enemy.transform, 6f);
        GameHost.Scenes.Child<SwordableCreature>("Swordable", enemy.transform);
        enemy.gameObject.SetActive(true);
        return enemy;
    }

    // A rat, its lunge trigger off (its attack animation turns it on).
    public static EnemyRat Rat(float x)
    {
        EnemyRat rat = Enemy<EnemyRat>(x);
        rat.lungeTrigger = new GameObject("Lunge");
        rat.lungeTrigger.SetActive(false);
        return rat;
    }

    public static T Box<T>(string name, Transform parent, float size) where T : PlayerTrigger
    {
        BoxCollider box = GameHost.Scenes.Child<BoxCollider>(name, parent);
        box.transform.localPosition = Vector3.zero;
        box.isTrigger = true;
        box.size = new Vector3(size, size, size);
        return box.gameObject.AddComponent<T>();
    }

    // A sword swing of the given power landing on a creature's sword target.
    public static void Slash(Creature creature, float power)
    {
        creature.GetComponentInChildren<InteractableObject>().Interact(ToolType.Sword, power, EpicColor.None, player);
        Runner.Frame();
    }

    // A bushling of type T at x, scaled: its body, its sprite's animator, what rain falls on, its sword target; an evil
    // one has the box in front of it that hurts the player, and the good bushling it turns into (a prefab).
    public static T Bushling<T>(float x, float scale) where T : Bushling
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        BushlingParts(go);
        T bushling = go.AddComponent<T>();
        bushling.hurtSound = new AudioClip[0];
        bushling.isGood = bushling is BushlingGood;
        BushlingEvil evil = bushling as BushlingEvil;
        if (evil)
        {
            evil.damageTrigger = Box<PlayerTrigger>("Damage", go.transform, 4f);
            evil.prefabGoodBushling = Prefab("BushlingGood", prefab =>
            {
                BushlingParts(prefab);
                BushlingGood good = prefab.AddComponent<BushlingGood>();
                good.hurtSound = new AudioClip[0];
                good.isGood = true;
            }).GetComponent<Rigidbody>();
        }
        GameHost.Scenes.Child<SwordableCreature>("Swordable", go.transform);
        go.transform.position = new Vector3(x, 0, 0);
        go.transform.localScale = new Vector3(scale, scale, scale);
        go.SetActive(true);
        return bushling;
    }

    static void BushlingParts(GameObject go)
    {
        go.AddComponent<BoxCollider>().size = new Vector3(3, 3, 3);
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<AudioSource>();
        go.AddComponent<Rainable>();
        GameHost.Scenes.Child<Animator>("Sprite", go.transform);
    }

    // The ink ball prefab: a trigger sphere that meets the terrain, the ball's sprites, its shadow, and the spike ring
    // (the spike prefab's first spike in it) that hurts the player.
    public static InkBall InkBall()
    {
        return Prefab("InkBall", go =>
        {
            SphereCollider body = go.AddComponent<SphereCollider>();
            body.isTrigger = true;
            body.radius = 1f;
            go.AddComponent<Rigidbody>().isKinematic = true;
            InkBall ball = go.AddComponent<InkBall>();
            ball.ballSprites = GameHost.Scenes.Child<Animator>("Sprites", go.transform).gameObject;
            ball.shadow = new GameObject("Shadow");
            ball.shadow.transform.parent = go.transform;
            ball.spikeRing = GameHost.Scenes.Child<InkSpikeRing>("SpikeRing", go.transform);
            ball.spikeRing.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            ball.spikeRing.gameObject.AddComponent<AudioSource>();
            DamagePlayerTrigger hurt = ball.spikeRing.gameObject.AddComponent<DamagePlayerTrigger>();
            hurt.damage = 0.5f;
            hurt.damageSource = DamageSource.Ink;
            ball.spikeRing.inkSpike = InkSpike();
            GameHost.Scenes.Child<Animator>("InkSpike", ball.spikeRing.transform);
        }).GetComponent<InkBall>();
    }

    public static GameObject InkSpike()
    {
        return Prefab("InkSpike", prefab => prefab.AddComponent<Animator>());
    }
}
