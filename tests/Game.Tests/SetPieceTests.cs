using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class SetPieceTests
{
    public SetPieceTests()
    {
        GameStart.UseOwnDataFolder("SetPieceTests");
    }

    [Fact]
    public void TheSkiLiftCarriesThePlayerAndTheThirdLoopGivesTheSecretStickman()
    {
        Runner.Reset();
        UIReceiveDrawingScreen offer = SetPieceScene.Level();
        LiftZone lift = SetPieceScene.Lift(6, 3, new TextAsset("{\"type\":\"Stickman\",\"name\":\"Lifty\",\"lines\":[]}"));
        Player player = CreatureScene.player;

        Runner.Run(1f);
        Assert.Same(lift.liftCarts[0].transform, player.transform.parent);
        Assert.True(player.transform.position.x > 3f);
        Assert.True(lift.entranceBarriers[0].activeSelf);
        Runner.Run(2f);
        Assert.Null(player.transform.parent);
        Assert.False(lift.entranceBarriers[0].activeSelf);
        Runner.Run(0.5f);
        Assert.True(lift.pipeAnimation.transform.localScale.y > 4f);

        while (lift.timesLoopedAround < 2 && Time.time < 120f)
        {
            Runner.Frame();
        }
        Assert.False(offer.visible);
        while (lift.timesLoopedAround < 3 && Time.time < 120f)
        {
            Runner.Frame();
        }
        Runner.Run(1f);
        Assert.True(offer.visible);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ChoppingTheGlacierRockRidesThePlayerDownOnceTheSwordIsTakenAndWakesTheGoblinks()
    {
        Runner.Reset();
        SetPieceScene.Level();
        Player player = CreatureScene.player;
        EnemyGoblink goblink = CreatureScene.Enemy<EnemyGoblink>(200f);
        Glacier glacier = SetPieceScene.Glacier(goblink);
        ChoppableGlacierRock rock = SetPieceScene.GlacierRock(glacier);
        Runner.Frame();

        rock.Interact(ToolType.Sword, 3f, EpicColor.None, player);
        Runner.Frame();
        Assert.True(rock.animators[0].StandInIsTriggerSet("Hit"));
        Assert.False(rock.dead);
        rock.Interact(ToolType.Sword, 3f, EpicColor.None, player);
        Runner.Run(2f);
        Assert.True(rock.dead);
        Assert.False(player.allowMovement);
        Assert.Null(player.transform.parent);

        // The rock spat its sword pencil out to the player, who takes it: the ice breaks away with the player on it.
        Runner.Run(4f);
        Assert.Contains(DrawingType.Sword, SaveGameManager.instance.saveData.collectedPencils);
        Assert.Same(glacier.transform, player.transform.parent);
        Assert.True(MainCamera.instance.inCutscene);
        Runner.Run(15f);
        Assert.True(glacier.transform.position.z < -39f);
        Assert.Null(player.transform.parent);
        Assert.False(player.rigidbody.isKinematic);
        Assert.False(MainCamera.instance.inCutscene);
        Assert.False(goblink.sleeping);
        Assert.Contains(glacier.crash, AudioLog.played);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheWaterfallSlideCarriesThePlayerUntilItsAnimationLetsGo()
    {
        Runner.Reset();
        SetPieceScene.Level();
        Player player = CreatureScene.player;
        WaterfallSlidePoint slide = new GameObject("Slide Point").AddComponent<WaterfallSlidePoint>();
        slide.transform.position = player.transform.position + new Vector3(2, 0, 0);
        slide.anim = GameHost.Scenes.Child<Animator>("Slide", slide.transform);
        slide.anim.enabled = false;
        Runner.Frame();

        // The slide's animation sets its trigger fields on its keys, and moves the point down the waterfall.
        slide.attachTrigger = slide.animTrigger = true;
        Runner.Frame();
        Assert.Same(slide.transform, player.transform.parent);
        Assert.False(player.collider.enabled);
        Assert.True(slide.anim.enabled);
        slide.transform.position += new Vector3(0, -30, 10);
        Runner.Run(0.5f);
        Assert.True(Vector3.Distance(slide.transform.position + new Vector3(-2, 0, 0), player.transform.position) < 0.01f);

        slide.detachTrigger = true;
        Runner.Run(0.1f);
        Assert.Null(player.transform.parent);
        Assert.True(player.collider.enabled);
        Assert.False(player.rigidbody.isKinematic);
        Assert.False(slide.gameObject.activeSelf);
        Assert.Equal(2f, slide.transform.position.x - player.transform.position.x, 2);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheRibGateOpensAtOnceAndItsRibsBreakOneAfterAnother()
    {
        Runner.Reset();
        SetPieceScene.Level();
        RibGate gate = new GameObject("Rib Gate").AddComponent<RibGate>();
        Animator[] ribs = new Animator[3];
        for (int i = 0; i < ribs.Length; i++)
        {
            ribs[i] = GameHost.Scenes.Child<Animator>("Rib" + i, gate.transform);
            ribs[i].gameObject.AddComponent<BoxCollider>();
        }
        Runner.Frame();

        gate.DestroyRibs();
        Runner.Frame();
        Assert.All(gate.GetComponentsInChildren<Collider>(), c => Assert.False(c.enabled));
        Assert.True(ribs[0].StandInIsTriggerSet("Destroy"));
        Assert.False(ribs[2].StandInIsTriggerSet("Destroy"));
        Runner.Run(1f);
        Assert.True(ribs[2].StandInIsTriggerSet("Destroy"));
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AtALevelsEndThePagesFallDownThePipeOrTheBirdCarriesThemOff()
    {
        Runner.Reset();
        SetPieceScene.Level();
        PageFragments pages = new GameObject("Pages").AddComponent<PageFragments>();
        pages.transform.position = new Vector3(0, 20, 50);
        PipeInside pipe = new GameObject("Pipe Inside").AddComponent<PipeInside>();
        pipe.speed = 5f;
        pipe.timer = 1f;
        pipe.pages = pages;
        Runner.Frame();
        MainCamera.instance.StartCinematic(new Vector3(0, 0, 50));
        Runner.Frame();

        // The level's last cutscene starts the pipe moving.
        pipe.disabled = false;
        Runner.Run(3f);
        Assert.InRange(pipe.transform.position.y, 4f, 6f);
        Assert.Equal(10f, MainCamera.instance.targetVector.y, 1);
        Assert.InRange(pages.transform.position.y, 9f, 11f);

        // Another level ends with the bird instead.
        Object.Destroy(pipe.gameObject);
        GameObject birdObject = new GameObject("Small Bird");
        GameHost.Scenes.Child<Animator>("Sprite", birdObject.transform);
        StoryScene.SpeechBubble(birdObject.transform);
        SmallBird bird = birdObject.AddComponent<SmallBird>();
        bird.cutscenePoints = new[] { new GameObject("Point").transform };
        bird.cutscenePoints[0].position = new Vector3(20, 0, 0);
        bird.pagePoint2 = new GameObject("Page Point").transform;
        bird.pagePoint2.position = new Vector3(30, 0, 0);
        Runner.Frame();
        // The bird's cutscene calls these.
        bird.MoveToNextPoint();
        bird.PickUpPages();
        Runner.Run(5f);
        Assert.Equal(new Vector3(20, 0, 0), bird.transform.position);
        Assert.True(bird.GetComponentInChildren<Animator>().GetBool("Pages"));
        Assert.False(pages.gameObject.activeSelf);
        Assert.Equal(bird.pagePoint2.position, pages.transform.position);
        bird.DropOffPages();
        Runner.Run(2f);
        Assert.True(pages.gameObject.activeSelf);

        // The ending is skipped (the skip button): the bird's next moves and the pages' hiding happen at once.
        MainCamera.instance.SkipCutscene();
        Runner.Run(0.3f);
        bird.MoveToPoint(Vector3.zero);
        bird.PickUpPages();
        Runner.Frame();
        Assert.Equal(Vector3.zero, bird.transform.position);
        Assert.True(bird.transform.localScale.x < 0);
        Assert.False(pages.gameObject.activeSelf);
        Assert.Empty(GameStart.Exceptions);
    }
}

// The set pieces as their scenes hold them, over CreatureScene's level (player, camera, game screen).
public static class SetPieceScene
{
    // CreatureScene's level with the game screen's letterbox, the liquids, and the screen that offers a secret stickman.
    public static UIReceiveDrawingScreen Level()
    {
        CreatureScene.Build();
        HudScene.Inactive<Letterbox>("Letterbox", CreatureScene.screen.transform,
            l => l.black = GameHost.Scenes.Child<UIWidget>("Black", l.transform));
        new GameObject("Liquids").AddComponent<Liquids>();
        return HudScene.Inactive<UIReceiveDrawingScreen>("Receive Drawing", null, s =>
        {
            s.preview = GameHost.Scenes.Child<UIDrawing>("Preview", s.transform);
            s.nameLabel = GameHost.Scenes.Child<UILabel>("Name", s.transform);
        });
    }

    // A ski lift: its points 10 apart along x from the player's spot, its carts on every other point (each with the
    // wall that closes it and the trigger that sees the player in it), an entrance barrier, the pulley sound's source
    // and the pipe that punctures while the lift stands (scaled
    // as the scene holds it).
    public static LiftZone Lift(int points, int carts, TextAsset reward)
    {
        GameObject go = new GameObject("LiftZone");
        go.SetActive(false);
        go.AddComponent<AudioSource>();
        LiftZone lift = go.AddComponent<LiftZone>();
        lift.rewardDrawing = reward;
        lift.entranceBarriers = new[] { new GameObject("Barrier") };
        lift.pipeAnimation = GameHost.Scenes.Child<PipePunctureAnimation>("Pipe", go.transform);
        lift.pipeAnimation.gameObject.AddComponent<AudioSource>();
        lift.pipeAnimation.transform.localScale = new Vector3(1, 1.2f, 1);
        lift.pipeAnimation.soundExtend = lift.pipeAnimation.soundRetract = new AudioClip[2];
        lift.liftPoints = new Transform[points];
        for (int i = 0; i < points; i++)
        {
            lift.liftPoints[i] = new GameObject("Point" + i).transform;
            lift.liftPoints[i].parent = go.transform;
            lift.liftPoints[i].position = new Vector3(10 * i, 0, 0);
        }
        for (int i = 0; i < carts; i++)
        {
            LiftCart cart = GameHost.Scenes.Child<LiftCart>("Cart" + i, go.transform);
            cart.transform.position = lift.liftPoints[2 * i].position;
            cart.wallCollider = GameHost.Scenes.Child<BoxCollider>("Wall", cart.transform).gameObject;
            CreatureScene.Box<PlayerTrigger>("Seat", cart.transform, 4f);
        }
        go.SetActive(true);
        return lift;
    }

    // A glacier on a path down the mountain (the path's own point first, then two below it), its sounds, the goblinks
    // it wakes when it crashes.
    public static Glacier Glacier(params EnemyGoblink[] goblinks)
    {
        GameObject go = new GameObject("Glacier");
        go.SetActive(false);
        go.AddComponent<AudioSource>();
        Glacier glacier = go.AddComponent<Glacier>();
        glacier.goblinks = goblinks;
        glacier.breakAway = Resources.Load<AudioClip>("Sounds/BreakAway");
        glacier.crash = Resources.Load<AudioClip>("Sounds/Crash");
        glacier.impacts = new[] { Resources.Load<AudioClip>("Sounds/Impact") };
        glacier.path = new GameObject("Path").transform;
        for (int i = 1; i <= 2; i++)
        {
            Transform point = new GameObject("Point" + i).transform;
            point.parent = glacier.path;
            point.position = new Vector3(0, -10 * i, -20 * i);
        }
        go.SetActive(true);
        return glacier;
    }

    // The rock holding the glacier back: a sword target beside the player with the animator of its cracks and the sword
    // pencil stuck in it.
    public static ChoppableGlacierRock GlacierRock(Glacier glacier)
    {
        ChoppableGlacierRock rock = PlayerScene.Prop<ChoppableGlacierRock>(new Vector3(3, 0, 0), 3f, ToolType.Sword);
        rock.glacier = glacier;
        rock.animators = new[] { GameHost.Scenes.Child<Animator>("Cracks", rock.transform) };
        GameObject sword = new GameObject("Sword Pencil");
        sword.SetActive(false);
        sword.transform.position = rock.transform.position;
        sword.AddComponent<BoxCollider>().isTrigger = true;
        GameHost.Scenes.Child<MeshRenderer>("Model", sword.transform);
        rock.swordPencil = sword.AddComponent<CollectPencil>();
        rock.swordPencil.type = DrawingType.Sword;
        rock.swordPencil.cutsceneInfo = new SimpleCutscene();
        sword.SetActive(true);
        rock.gameObject.SetActive(true);
        return rock;
    }
}
