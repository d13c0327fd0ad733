using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class Level2And4Tests
{
    public Level2And4Tests()
    {
        GameStart.UseOwnDataFolder("Level2And4Tests");
    }

    [Fact]
    public void TheMinerGivenAPickaxeChopsHisWall()
    {
        Runner.Reset();
        PlayerScene.Build();
        NPC miner = Level2And4Scene.Npc(StickmanType.Miner, new Vector3(3f, 0f, 0f));
        miner.gameObject.AddComponent<NPCCheckForPickaxe>();
        MinerPuzzleLevel2 puzzle = miner.gameObject.AddComponent<MinerPuzzleLevel2>();
        puzzle.wall = Level2And4Scene.Rock<InteractableMiner>(new Vector3(20f, 0f, 0f), ToolType.None);
        puzzle.wall.miner = miner;
        puzzle.walkDestination = Level2And4Scene.Point(new Vector3(17f, 0f, 0f));
        Runner.Frame();

        // The player hands over the pickaxe, hand to hand.
        PlayerScene.Equip<PickaxeDrawing>(DrawingType.Pickaxe, EpicColor.Purple, 3);
        miner.GetComponentInChildren<InteractableNPC>().Interact(ToolType.Pickaxe, 1f, EpicColor.Purple, PlayerScene.player);
        Runner.Run(0.1f);
        Assert.Equal(ToolType.Pickaxe, miner.activeTool.toolType);
        Assert.True(miner.speechBubble.currentSpeechAnimation.animator.GetBool("HasPickaxe"));
        Runner.Run(3f);
        Assert.Equal(StickmanAction.Chopping, miner.currentAction);
        miner.stickman.distortion.actionTrigger = true; // the chop animation's event
        Runner.Run(0.2f);
        Assert.True(puzzle.wall.dead);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheScientistsJewelsMakeThePotionTransformTheRocksAndHisGearSendsHimHome()
    {
        Runner.Reset();
        GameStart.Boot();
        PlayerScene.Build();
        Player player = PlayerScene.player;
        player.transform.position = new Vector3(5f, 0f, 0f);
        NPC scientist = Level2And4Scene.Npc(StickmanType.Scientist, new Vector3(5f, 0f, 0f));
        scientist.followPlayer = true;
        CarriedObject flask = GameHost.Scenes.Child<CarriedObject>("Flask", scientist.transform);
        flask.gameObject.AddComponent<Animator>();
        PuzzleRocks rocks = Level2And4Scene.Trigger<PuzzleRocks>(new Vector3(80f, 0f, 30f), 12f);
        rocks.scientist = scientist;
        rocks.scientistSounds = new AudioClip[1];
        rocks.gems = new MeshRenderer[4];
        for (int i = 0; i < 4; i++)
        {
            rocks.gems[i] = GameHost.Scenes.Child<MeshRenderer>("Gem", rocks.transform);
            rocks.gems[i].sharedMaterial = new Material(Shader.Find("Unlit/Color"));
        }
        rocks.grayBrownRocks = new[] { Level2And4Scene.Rock<ChoppableRock>(new Vector3(90f, 0f, 0f), ToolType.Pickaxe) };
        rocks.grayBrownRocks[0].isGrey = true;
        PotionPuzzleController potion = Level2And4Scene.Trigger<PotionPuzzleController>(new Vector3(40f, 0f, 0f), 4f);
        potion.rocks = rocks;
        potion.scientist = scientist;
        potion.smoke = GameHost.Scenes.Child<ParticleSystem>("Smoke", potion.transform);
        rocks.pathJewel1 = rocks.pathJewel2 = rocks.pathJewel3 = rocks.pathJewel4 = new List<Transform> { potion.transform };
        potion.gameObject.SetActive(true);
        rocks.gameObject.SetActive(true);
        for (int i = 0; i < 4; i++)
        {
            RockJewel jewel = Level2And4Scene.Trigger<RockJewel>(new Vector3(15f + 2f * i, 0f, 4f * (i % 2)), 1f);
            jewel.id = i + 1;
            jewel.scientist = scientist;
            jewel.image = new GameObject("JewelImage");
            jewel.gameObject.SetActive(true);
        }
        Runner.Run(6f);

        // The jewels found, the scientist makes the potion behind his smoke and comes out with it once the player is away.
        Assert.Equal(4, rocks.gemsCollected.Count);
        Assert.Equal(Color.white, rocks.gems[3].material.color);
        Assert.True(potion.smoke.isPlaying);
        Runner.Run(5f);
        Assert.True(flask.animator.StandInIsTriggerSet("Appear") && scientist.followPlayer);

        // Both at the rocks: the transform cutscene is asked for, and its message turns the grey rocks brown.
        List<string> cutscenes = StoryScene.Heard("cutscene");
        player.transform.position = new Vector3(80f, 0f, 30f);
        Runner.Run(4f);
        Assert.Equal(new[] { "TransformRocks" }, cutscenes);
        Messenger.instance.Publish("level2", new Message(this, "brownrocks"));
        Runner.Frame();
        Assert.True(rocks.grayBrownRocks[0].enableInteraction);

        // The gear machine switched on with its rocks in place saddens him; the rocks broken, he takes the gear home.
        ScientistGear gear = Level2And4Scene.Trigger<ScientistGear>(new Vector3(60f, 0f, 30f), 4f);
        GameObject gearArt = GameHost.Scenes.Child<Animator>("Gear", gear.transform).gameObject;
        gear.scientist = scientist;
        gear.scientistHouse = Level2And4Scene.Point(new Vector3(40f, 0f, 30f));
        gear.rocks = new[] { Level2And4Scene.Rock<ChoppableRock>(new Vector3(90f, 0f, 60f), ToolType.Pickaxe) };
        gear.gameObject.SetActive(true);
        Runner.Frame();
        Messenger.instance.Publish("scientist", new Message(this, "stopfollow")); // as the rocks' cutscene ends
        Messenger.instance.Publish("scientist", new Message(this, "activated"));
        Assert.Equal(StickmanVariant.Sad, scientist.defaultVariant);
        gear.rocks[0].Interact(ToolType.Pickaxe, 6f, EpicColor.None, player);
        Runner.Run(2f);
        Assert.Equal(StickmanVariant.Happy, scientist.defaultVariant);
        Assert.False(gearArt.activeSelf);
        Runner.Run(3f);
        Assert.True(gear == null);
        Assert.InRange(scientist.transform.position.x, 36f, 44f);

        // The fisherman's cutscene hides the puzzle piece, then shows it at the pond.
        PuzzlePiece piece = Level2And4Scene.Trigger<PuzzlePiece>(new Vector3(0f, 0f, -60f), 1f);
        piece.id = PuzzlePieceID.Level2x2;
        piece.puzzleRenderer = GameHost.Scenes.Child<SpriteRenderer>("Sprite", piece.transform);
        piece.gameObject.SetActive(true);
        PuzzleControllerLevel2 pond = new GameObject("PuzzleControllerLevel2").AddComponent<PuzzleControllerLevel2>();
        pond.pondPuzzlePiece = piece;
        pond.pondPuzzleTarget = Level2And4Scene.Point(new Vector3(-40f, 0f, 0f));
        Messenger.instance.Publish("level2", new Message(this, "hidepuzzle1"));
        Assert.False(piece.puzzleRenderer.enabled);
        Messenger.instance.Publish("level2", new Message(this, "showpuzzle1"));
        Assert.True(piece.puzzleRenderer.enabled && piece.transform.position.x == -40f);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheStewTakesFiveIngredientsAndTheFifthStartsTheBirdCutscene()
    {
        Runner.Reset();
        GameStart.Boot();
        PlayerScene.Build();
        List<string> log = StoryScene.Heard("log");
        Level4Stew stew = Level2And4Scene.Stew(new Vector3(0f, 0f, -30f));
        CutsceneInstruction drop = StoryScene.Publish("toggleactive", "carrot");
        drop.callMethods.Add(new EventDelegate(stew.CheckForFinished));

        // The farmer gives his carrot once his garden is watered: his cutscene shows it, then drops it in the pot.
        NPC farmer = Level2And4Scene.Npc(StickmanType.Farmer, new Vector3(20f, 0f, -30f));
        FarmerPuzzleLevel4 farm = farmer.gameObject.AddComponent<FarmerPuzzleLevel4>();
        GameHost.Scenes.Child<CarriedObject>("Carrot", GameHost.Scenes.Child<Transform>("Basket", farmer.transform));
        farm.fakecarrot = new GameObject("FakeCarrot");
        farm.garden = Level2And4Scene.Trigger<RainableAnimationTrigger>(new Vector3(20f, 0f, -45f), 4f);
        GameHost.Scenes.Child<Animator>("Garden", farm.garden.transform);
        farm.garden.gameObject.SetActive(true);
        farm.stew = stew;
        farm.carrotCutscene = Level2And4Scene.Cutscene(StoryScene.Publish("toggleactive", "carrot"), drop);

        // The miner, at his coal rock after his walk-to-coal cutscene, chops it and his cutscene carries the coal.
        NPC miner = Level2And4Scene.Npc(StickmanType.Miner, new Vector3(-20f, 0f, -30f));
        MinerPuzzleLevel4 mine = miner.gameObject.AddComponent<MinerPuzzleLevel4>();
        mine.coalPile = GameHost.Scenes.Child<CarriedObject>("CoalPile", GameHost.Scenes.Child<Transform>("Sack", miner.transform));
        mine.stew = stew;
        mine.treeHasBeenGrown = true; // as the watered tree's glow sets it
        mine.coalRock = Level2And4Scene.Rock<InteractableMiner>(new Vector3(-30f, 0f, -30f), ToolType.None);
        mine.coalRock.miner = miner;
        mine.walkToCauldronCutscene = Level2And4Scene.Cutscene(StoryScene.Publish("toggleactive", "coal"), StoryScene.Publish("toggleactive", "coal"));
        CutsceneInstruction salt = StoryScene.Publish("log", "salt");
        salt.callMethods.Add(new EventDelegate(stew.AddSalt));
        salt.callMethods.Add(new EventDelegate(stew.CheckForFinished));
        Runner.Frame();

        GameObject rain = Level2And4Scene.Rain(stew.transform.position);
        Runner.Run(0.5f);
        Assert.True(stew.waterAdded && log.Contains("chef"));
        rain.transform.position = farm.garden.transform.position;
        Runner.Run(4f);
        Assert.True(stew.carrotAdded && farm.fakecarrot.activeSelf);
        mine.WalkToCoalFinished(); // the walk-to-coal cutscene's call
        Runner.Frame();
        miner.stickman.distortion.actionTrigger = true; // the chop animation's event
        Runner.Run(1f);
        Assert.True(stew.coalAdded && !mine.coalPile.gameObject.activeSelf);
        Assert.True(stew.bubbleParticles[0].isPlaying);

        // Salt from the fisherman's cutscene: four ingredients, no bird yet; flavour last starts it.
        CutsceneController.instance.StartCutscene(Level2And4Scene.Cutscene(salt));
        Runner.Run(1f);
        Assert.DoesNotContain("bird", log);
        stew.AddFlavor(); // the nugget tossed in (see the flavour machine test), then a cutscene checks the pot
        CutsceneController.instance.StartCutscene(Level2And4Scene.Cutscene(salt));
        Runner.Run(1f);
        Assert.Contains("bird", log);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheLakeRockBrokenDrainsThePondAndTheFishJumpsToTheFisherman()
    {
        Runner.Reset();
        PlayerScene.Build();
        LiquidsScene.Patches(LiquidsScene.Art());
        NPC fisherman = Level2And4Scene.Npc(StickmanType.Fisherman, new Vector3(-10f, 0f, 20f));
        PondDrainZone drain = Level2And4Scene.Trigger<PondDrainZone>(new Vector3(0f, 0f, 30f), 1f);
        drain.pondDrain = Resources.Load<AudioClip>("Sounds/PondDrain");
        drain.gameObject.SetActive(true);
        PondFish fish = Level2And4Scene.Trigger<PondFish>(new Vector3(5f, 0f, 30f), 1f);
        fish.swimPoints = new[] { Level2And4Scene.Point(Vector3.zero), Level2And4Scene.Point(new Vector3(10f, 0f, 30f)) };
        fish.drainPoints = new[] { Level2And4Scene.Point(Vector3.zero), Level2And4Scene.Point(new Vector3(0f, 0f, 30f)) };
        fish.fishSwim = new AudioClip[2];
        fish.spritesAnim = GameHost.Scenes.Child<Animator>("FishSprites", fish.transform);
        fish.sprites = fish.spritesAnim.gameObject;
        fish.actorAnim = fish.gameObject.AddComponent<Animator>();
        fish.trail = new GameObject("Trail");
        fish.fisherman = fisherman;
        fish.fishingLine = GameHost.Scenes.Child<AnchoredLineRenderer>("Line", fisherman.transform);
        fish.fishermanCutsceneTrigger = Level2And4Scene.Trigger<CutsceneTrigger>(new Vector3(-10f, 0f, 20f), 4f);
        fish.gameObject.SetActive(true);
        LakeRock rock = Level2And4Scene.Rock<LakeRock>(new Vector3(20f, 0f, 30f), ToolType.Pickaxe);
        Runner.Run(5f);

        rock.Interact(ToolType.Pickaxe, 6f, EpicColor.None, PlayerScene.player);
        Runner.Run(6f);
        Assert.Equal(drain.targetScale, drain.transform.localScale);
        Assert.Contains(drain.pondDrain, AudioLog.played);
        Assert.Equal(0f, fish.transform.position.x, 1);
        Assert.True(fish.fishermanCutsceneTrigger.gameObject.activeSelf);

        // The fisherman's cutscene: its animation events hook the fish and make it jump into his hand.
        fish.EnableAnimator();
        fish.AttachToLine();
        fish.StartJump();
        Runner.Run(1f);
        Assert.Same(fish, fisherman.activeTool);
        Assert.False(fish.fishingLine.gameObject.activeSelf);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AllBushlingsGrownGiveTheSecretStickman()
    {
        Runner.Reset();
        GameStart.Boot();
        SaveGameManager.instance.SaveDrawing(DrawingScene.StickmanData(2), 0);
        HudScene.Build();
        Level4EasterEgger egger = new GameObject("Level4EasterEgger").AddComponent<Level4EasterEgger>();
        egger.easterEgg = new TextAsset("{\"type\":\"Stickman\",\"name\":\"Bushman\",\"lines\":[]}");
        BushlingGood[] bushlings = { CreatureScene.Bushling<BushlingGood>(40f, 1f), CreatureScene.Bushling<BushlingGood>(60f, 1f) };
        foreach (BushlingGood bushling in bushlings)
        {
            Runner.Run(3.5f);
            Assert.True(egger != null && !UIReceiveDrawingScreen.instance.visible);
            bushling.GetComponent<Rainable>().OnRain(); // as the rain effect does
        }
        Runner.Run(3.5f);
        Assert.True(egger == null && UIReceiveDrawingScreen.instance.visible);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AWateredBucketWiredToTheDynamiteBlowsItAndAPoweredMachineExpelsTheFlavourNugget()
    {
        WireEggScene.Build();
        GameObject controller = new GameObject("CutsceneController");
        controller.AddComponent<AudioSource>();
        controller.AddComponent<CutsceneController>().cutscenes = new List<Cutscene>();
        Level4Stew stew = Level2And4Scene.Stew(new Vector3(0f, -30f, 0f));
        Wireable bucketBox = WireEggScene.Box<Wireable>("Bucket", PowerType.Blue, false, -6f, 0f);
        GameHost.Scenes.Child<Animator>("Miners", bucketBox.transform);
        bucketBox.gameObject.AddComponent<Level4Bucket>();
        Wireable fuse = WireEggScene.Box<Wireable>("Dynamite", PowerType.Blue, true, 6f, 0f);
        fuse.tag = "Dynamite";
        Dynamite dynamite = fuse.gameObject.AddComponent<Dynamite>();
        dynamite.model = new GameObject("Stick");

        WireEggScene.Box<Wireable>("Source", PowerType.Blue, false, -6f, -6f);
        GameObject machineObject = WireEggScene.Inactive("FlavaFlavMachine", 6f, -6f);
        GameHost.Scenes.Child<Animator>("Machine", machineObject.transform);
        FlavaFlavMachine machine = machineObject.AddComponent<FlavaFlavMachine>();
        machine.powerBoxes = new[] { WireEggScene.Box<Wireable>("Machine Box", PowerType.Blue, true, 6f, -6f, machineObject.transform) };
        FlavorNugget nugget = Level2And4Scene.Trigger<FlavorNugget>(new Vector3(6f, -4f, 0f), 1f);
        machine.nugget = nugget;
        nugget.gameObject.AddComponent<Rigidbody>();
        GameHost.Scenes.Child<Animator>("Spin", nugget.transform);
        nugget.scientist = Level2And4Scene.Npc(StickmanType.Scientist, new Vector3(0f, -8f, 0f));
        nugget.flavorContainerPoint = nugget.flavorDroppedPoint = stew.transform;
        nugget.flavorCutscene = Level2And4Scene.Cutscene(StoryScene.Publish("toggleactive", "flavor"));
        Transform floor = Level2And4Scene.Point(new Vector3(4f, -2f, 0f));
        floor.tag = "Terrain";
        floor.gameObject.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
        machineObject.SetActive(true);
        Runner.Frame();

        // Wired before the rain the bucket holds no power; watered, its wire to the dynamite sets it off.
        WireEggScene.DrawWire(new Vector3(-6f, 0f, 0f), new Vector3(6f, 0f, 0f));
        Runner.Run(1f);
        Assert.False(dynamite.exploded);
        Object.Destroy(Level2And4Scene.Rain(bucketBox.transform.position), 0.2f);
        WireEggScene.DrawWire(new Vector3(-6f, 0.5f, 0f), new Vector3(6f, 0.5f, 0f));
        Runner.Run(1f);
        Assert.True(dynamite.exploded && !dynamite.model.activeSelf);

        // The machine powered throws out the nugget; landed, the scientist's cutscene tosses it into the stew.
        WireEggScene.DrawWire(new Vector3(-6f, -6f, 0f), new Vector3(6f, -6f, 0f));
        Runner.Run(4f);
        Assert.True(nugget.landed && stew.flavorAdded && nugget.isToss);
        Assert.Empty(GameStart.Exceptions);
    }
}
