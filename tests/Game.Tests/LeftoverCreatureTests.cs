using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class LeftoverCreatureTests
{
    public LeftoverCreatureTests() => GameStart.UseOwnDataFolder("LeftoverCreatureTests");

    // A level prop left inactive for its fields: its box collider and its model's animator.
    static T Part<T>(string name, float x, float y, Vector3 box, string tag = "Untagged") where T : Component
    {
        GameObject go = WireEggScene.Inactive(name, x, y);
        go.tag = tag;
        go.AddComponent<BoxCollider>().size = box;
        GameHost.Scenes.Child<Animator>("Model", go.transform);
        return go.AddComponent<T>();
    }

    [Fact]
    public void AWireMakerLaysItsWireAndAChoppedWallSpikeFallsOnALauncher()
    {
        WireEggScene.Build();
        WireEggScene.Box<Wireable>("Source", PowerType.Blue, false, -6, 0);
        Wireable input = WireEggScene.Box<Wireable>("Machine Input", PowerType.Blue, true, 6, 0);
        WireMaker maker = WireEggScene.Inactive("WireMaker", 0, 0).AddComponent<WireMaker>();
        foreach (float x in new[] { -6f, 0f, 6f })
            GameHost.Scenes.Child<Transform>("Point", maker.transform).position = new Vector3(x, 0, 0);
        maker.gameObject.SetActive(true);
        Runner.Run(0.5f);
        Assert.True(maker == null && input.activated && DrawingManager.instance.wires.GetComponentInChildren<WireDrawing>().wireState == WireState.Stable);
        ChoppableWallSpike spike = Part<ChoppableWallSpike>("Wall Spike", 0, 4, Vector3.one);
        spike.supportedToolTypes.Add(ToolType.Pickaxe);
        spike.clickBounds = spike.GetComponent<BoxCollider>();
        spike.broken = Part<WallSpikeFalling>("Broken Spike", 0, 4, Vector3.one);
        spike.broken.gameObject.AddComponent<Rigidbody>();
        InteractLauncher launcher = Part<InteractLauncher>("Launcher", 1, 2, new Vector3(2, 2, 4), "Launcher");
        launcher.supportedToolTypes.Add(ToolType.None);
        launcher.powerBoxes = new Wireable[0];
        spike.gameObject.SetActive(true);
        launcher.gameObject.SetActive(true);
        spike.Interact(ToolType.Pickaxe, 3);
        Runner.Frame();
        Animator model = spike.GetComponentInChildren<Animator>();
        Assert.True(model.StandInIsTriggerSet("Hit"));
        spike.Interact(ToolType.Pickaxe, 3);
        Runner.Run(0.1f);
        Assert.True(spike.isDead && !spike.clickBounds.enabled && model.GetBool("IsDead") && model.StandInIsTriggerSet("Fall"));
        Runner.Run(1.2f); // the broken spike comes 0.16 s later and falls onto the launcher
        Assert.True(launcher._anim.StandInIsTriggerSet("Press"));
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AFatBirdHatchesAndFliesOverTheSeesawAndABlueDragonBurnsItsNest()
    {
        DrawingManager manager = WireEggScene.Build();
        DrawingScene.Stickman<Player>(30).tag = "Player";
        StickmanDrawing drawing = new GameObject("Ann").AddComponent<StickmanDrawing>();
        drawing.completed = true;
        Player.instance.SetStickmanDrawing(drawing);
        Letterbox letterbox = new GameObject("Letterbox").AddComponent<Letterbox>(); // the cinematics' bars
        letterbox.black = GameHost.Scenes.Child<UIWidget>("Black", letterbox.transform);
        Seesaw seesaw = Part<Seesaw>("Seesaw", 20, -4, new Vector3(8, 1, 2));
        seesaw.transform.parent = new GameObject("Seesaw Stand").transform;
        seesaw.gameObject.AddComponent<AudioSource>();
        seesaw.birdTarget = seesaw.transform;
        seesaw.gameObject.SetActive(true);
        Nest[] nests = new Nest[2];
        for (int i = 0; i < 2; i++)
        {
            nests[i] = Part<Nest>("Nest", 8 - 16 * i, -2, new Vector3(4, 3, 6), "Nest");
            nests[i].GetComponent<BoxCollider>().isTrigger = true;
            nests[i].hatchType = i == 0 ? HatchType.FatBird : HatchType.BlueDragon;
            nests[i].gameObject.SetActive(true);
            WireEggScene.DrawEgg(new Vector3(8 - 16 * i, 0, 0), 1.5f);
        }
        Runner.Run(7);
        FatBird bird = Object.FindObjectOfType<FatBird>();
        Assert.True(bird.nest == nests[0] && bird.target == seesaw.birdTarget && nests[0].IsEmpty() && !nests[0].occupied);
        Assert.True(GameObject.Find("BlueDragon(Clone)") && nests[1] == null); // it burned its nest
        Runner.Run(5);
        Assert.True(Vector3.Distance(seesaw.transform.position + new Vector3(0, 3, 0), bird.transform.position) < 0.1f);
        Rigidbody body = bird.GetComponent<Rigidbody>();
        Assert.True(!body.isKinematic && body.useGravity && !bird.GetComponent<Animator>().GetBool("Flying") && !seesaw._birdPresent);
        body.velocity = new Vector3(0, -6, 0); // the stand-in has no gravity: the speed its fall would have
        Runner.Run(0.5f);
        Assert.True(seesaw._birdPresent && seesaw._weightPresent);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void PiranhasLeapAtThePlayerAndDieOnIceAndAPitRatRisesWithItsCinematicThenBites()
    {
        Runner.Reset();
        CreatureScene.Build();
        Letterbox letterbox = new GameObject("Letterbox").AddComponent<Letterbox>(); // the cinematics' bars
        letterbox.black = GameHost.Scenes.Child<UIWidget>("Black", letterbox.transform);
        HudScene.Inactive<MusicController>("Music", null, m => { m.tracks = new AudioClip[(int)MusicQueue.End + 1]; m.additiveTracks = new MusicQueue[0]; });
        Player player = CreatureScene.player;
        player.health = 10f;
        MainCamera.instance.zMod = -130; // the level's camera, looking at its pools
        MainCamera.instance.baseOffset = -20;
        MainCamera.instance.Setup();
        Texture2D art = LiquidsScene.Art();
        LiquidsScene.Paint(art, -32, -32, 32, 32, LiquidsScene.Water);
        LiquidsScene.Paint(art, -26, -8, -14, 8, LiquidsScene.Ice);
        LiquidsScene.Patches(art, new LiquidsScene.Patch(typeof(WaterPatch), LiquidType.Water, -32, -32, 32, 32));
        Runner.Run(1.2f);
        EnemyPiranha[] fish = new EnemyPiranha[2]; // each in its pool, circling its first point; leaping at the player, onto ice
        for (int i = 0; i < 2; i++)
        {
            fish[i] = CreatureScene.Enemy<EnemyPiranha>(10 - 20 * i, 30f);
            fish[i].transform.parent = new GameObject("Pool").transform;
            fish[i].targets = new[] { new GameObject("A").transform, new GameObject("B").transform };
            fish[i].targets[0].position = new Vector3(10 - 20 * i, 0, 0);
            fish[i].targets[1].position = new Vector3(-20 * i, 0, 0);
        }
        Runner.Run(1.5f);
        Assert.True(player.health < 10f && fish[1].currentAction == CreatureAction.Dying);
        Messenger.instance.Publish("piranha", new Message(this, "kill"));
        Runner.Run(4.5f);
        Assert.True(fish[0] == null && fish[1] == null); // the first sank with its pool
        EnemyPitRat rat = CreatureScene.Enemy<EnemyPitRat>(3f);
        rat.appearStateName = "Appear";
        rat.head = rat.transform;
        rat.destroyObjectOnDeath = new GameObject("Pit Cover");
        Runner.Run(0.5f);
        Assert.True(rat.animator.GetCurrentAnimatorStateInfo(0).IsName("Appear") && MainCamera.instance.inCutscene && rat.animator.StandInIsTriggerSet("Warning"));
        rat.animator.Play("Default"); // the controller's step out of the appear animation
        Runner.Run(0.5f);
        Assert.True(rat.appeared && !MainCamera.instance.inCutscene);
        float health = player.health;
        Runner.Run(3f);
        Assert.True(player.health < health);
        rat.Hurt(1f, DamageSource.InkDestroy);
        Runner.Frame();
        Assert.True(rat.currentAction == CreatureAction.Dying && rat.destroyObjectOnDeath == null);
        Assert.Empty(GameStart.Exceptions);
    }
}
