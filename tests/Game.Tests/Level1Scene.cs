using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

// The intro and Level 1 as their scenes hold them, over HudScene's level (player, HUD, drawing objects) and a cutscene
// controller. Cutscene contents are the scene's: here only the instructions the puzzle controllers rely on.
public static class Level1Scene
{
    static void Level(string scene)
    {
        Runner.Reset();
        GameStart.Boot();
        SceneManager.LoadScene(scene);
        Runner.Frame();
        HudScene.Build();
        GameObject controller = new GameObject("CutsceneController");
        controller.SetActive(false);
        controller.AddComponent<AudioSource>();
        StoryScene.cutscenes = controller.AddComponent<CutsceneController>();
        StoryScene.cutscenes.cutscenes = new List<Cutscene>();
        controller.SetActive(true);
    }

    // The intro: the drawing manager in intro mode, the camera's intro animator, the friend with the evil parts it puts
    // on, the cutscenes (name drop-down; nags started; both jump into the book, ink well, shreds, the friend made evil),
    // the book, the blue pencil away from the player, and the puzzle controller.
    public static PuzzleControllerIntro Intro()
    {
        Level("Intro");
        DrawingManager.instance.intro = true;
        MainCamera.instance.gameObject.AddComponent<Animator>();
        EvilFriend friend = DrawingScene.Stickman<EvilFriend>(-10f);
        friend.evilEyeLeft = friend.evilEyeRight = new GameObject("Evil Eye").transform;
        friend.evilHandLeft = friend.evilHandRight = new GameObject("Evil Hand").transform;
        friend.evilBodyBack = new GameObject("Evil Back").transform;
        PuzzleControllerIntro intro = new GameObject("PuzzleController").AddComponent<PuzzleControllerIntro>();
        intro.bookTarget = new GameObject("Book");
        intro.bookTarget.transform.position = new Vector3(0f, 0f, 30f);
        intro.easterEgg = new TextAsset("{\"type\":\"Stickman\",\"name\":\"Derp\",\"lines\":[]}");
        new GameObject("PaperShreds").AddComponent<ParticleGroup>();
        new GameObject("InkSpillGroup").AddComponent<Animator>().enabled = false;
        StoryScene.Cutscene("IntroNameCutscene", false, Call(new EventDelegate(UINameDropDown.instance.Show)));
        StoryScene.Cutscene("IntroLonelyCutscene", false, Call(new EventDelegate(intro, "StartCheckForMovement")));
        StoryScene.Cutscene("IntroFriendJumpCutscene", false, StoryScene.Publish("player", "jump"),
            StoryScene.Publish("friend", "jump"), StoryScene.Publish("toggleactive", "inkwell"),
            StoryScene.Publish("player", "jump2"), StoryScene.Publish("friend", "jump2"),
            StoryScene.Publish("toggleactive", "papershreds"), StoryScene.Publish("friend", "makeevil"));

        GameObject pencil = new GameObject("Blue Pencil");
        pencil.SetActive(false);
        pencil.transform.position = new Vector3(40f, 0f, 0f);
        BoxCollider box = pencil.AddComponent<BoxCollider>();
        box.isTrigger = true;
        GameHost.Scenes.Child<MeshRenderer>("Model", pencil.transform).gameObject.AddComponent<Animator>();
        intro.friendPencil = pencil.AddComponent<CollectPencil>();
        intro.friendPencil.type = DrawingType.Friend;
        intro.friendPencil.cutsceneInfo = new SimpleCutscene();
        pencil.SetActive(true);
        Runner.Run(1.1f);
        return intro;
    }

    static CutsceneInstruction Call(EventDelegate method)
    {
        CutsceneInstruction instruction = StoryScene.Instruction(CutsceneInstructionType.None);
        instruction.callMethods.Add(method);
        return instruction;
    }

    // A stickman (or friend) drawn on the open canvas (its lines shown a frame), then completed with the draw controls.
    public static void DrawOnCanvas(DrawingType type)
    {
        DrawingData data = DrawingScene.StickmanData(2f);
        data.type = type;
        DrawingManager.instance.currentDrawing.LoadDrawing(data, true);
        Runner.Frame();
        UIDrawControls.instance.Complete();
        Runner.Frame();
    }

    // The name typed in the name drop-down, then done.
    public static void Name(string name)
    {
        UINameDropDown.instance.GetComponentInChildren<UIInput>().value = name;
        UINameDropDown.instance.Done();
        Runner.Run(0.5f);
    }

    // What a speech bubble shows (the player's by default), or null when hidden.
    public static string Said(Stickman who = null)
    {
        SpeechBubble bubble = (who ?? HudScene.player).speechBubble;
        return bubble.visible || who ? bubble.GetComponentInChildren<UILabel>().text : null;
    }

    // Level 1 over a saved stickman: the letterbox, liquids, effects, the five NPCs (their speech triggers silent until
    // the level is safe), two trees, a cloud, the tinted ground, two rats far away, the final checkpoint (reloading the
    // pit rat's part) and the puzzle controller.
    public static PuzzleControllerLevel1 Level1()
    {
        Level("Level 1");
        SaveGameManager.instance.SaveDrawing(DrawingScene.StickmanData(2f), 0);
        HudScene.Inactive<Letterbox>("Letterbox", HudScene.screen.transform, l => l.black = GameHost.Scenes.Child<UIWidget>("Black", l.transform));
        LiquidsScene.Patches(LiquidsScene.Art());
        CreatureScene.Effects();
        PuzzleControllerLevel1 level = new GameObject("PuzzleController").AddComponent<PuzzleControllerLevel1>();
        level.scientist = Npc(StickmanType.Scientist, 20f);
        level.chef = Npc(StickmanType.Chef, 30f);
        level.miner = Npc(StickmanType.Miner, 40f);
        level.farmer = Npc(StickmanType.Farmer, 50f);
        level.fisherman = Npc(StickmanType.Fisherman, 60f);
        level.evilGroundColor = Color.black;
        level.goodGroundColor = Color.green;
        MeshRenderer ground = new GameObject("Ground").AddComponent<MeshRenderer>();
        ground.sharedMaterial = new Material(Shader.Find("Standard"));
        level.tintableGround = new Renderer[] { ground };
        level.treeRewardStickman = new TextAsset("{\"type\":\"Stickman\",\"name\":\"Treebeard\",\"lines\":[]}");
        level.chefHeartCutscene = StoryScene.Cutscene("ChefHeartCutscene", false, StoryScene.Publish("chef", "hearts"));
        StoryScene.Cutscene("Level1SafeCutscene", false, StoryScene.Instruction(CutsceneInstructionType.None));
        level.finalCheckPoint = CreatureScene.Checkpoint("Final Checkpoint", new Vector3(-50f, 0f, 0f));
        level.finalCheckPoint.levelReload = new GameObject("Pit Rat Area").AddComponent<AdditiveLevelLoader>();
        Tree(-20f);
        Tree(-30f);
        new GameObject("Cloud").AddComponent<SpriteRenderer>().gameObject.AddComponent<Cloud>().bounds = new Rect(-1e3f, -1e3f, 2e3f, 2e3f);
        CreatureScene.Rat(200f);
        CreatureScene.Rat(230f);
        Runner.Run(1.1f);
        return level;
    }

    static NPC Npc(StickmanType type, float x)
    {
        return StoryScene.Npc(type, new Vector3(x, 0f, 20f), npc =>
        {
            StoryScene.SpeechBubble(npc.transform);
            CreatureScene.Box<SpeechTrigger>("Speech Trigger", npc.transform, 8f).ignore = true;
        });
    }

    // A dead tree: its body (DeadTree) holding the trunk (TreeBehavior, animator, sound) and the glow under it.
    static TreeBehavior Tree(float x)
    {
        GameObject body = new GameObject("Tree");
        body.SetActive(false);
        body.transform.position = new Vector3(x, 0f, 0f);
        body.AddComponent<DeadTree>();
        TreeBehavior tree = GameHost.Scenes.Child<Animator>("Trunk", body.transform).gameObject.AddComponent<TreeBehavior>();
        tree.gameObject.AddComponent<AudioSource>();
        tree.glowComponent = GameHost.Scenes.Child<TreeGlow>("Glow", body.transform);
        tree.glowComponent.gameObject.SetActive(false);
        body.SetActive(true);
        return tree;
    }

    // Leaves drawn on a tree's trunk, long enough to light it (what the leaf drawing hands the tree).
    public static void Leaves(TreeBehavior tree)
    {
        tree.leavesOnTrunk = true;
        tree.leafLength = 8f;
        tree.CheckForGlow();
        Runner.Frame();
    }

    // The farmer's tree: a dead tree with the trigger the farmer walks into, its ink-destroying glow, where he goes next.
    public static FarmerTree FarmerTree(NPC farmer)
    {
        GameObject body = Tree(-80f).transform.parent.gameObject;
        body.SetActive(false);
        body.AddComponent<BoxCollider>().isTrigger = true;
        FarmerTree tree = body.AddComponent<FarmerTree>();
        tree.farmer = farmer;
        tree.farmerTarget2 = new GameObject("Farmer Target 2").transform;
        tree.inkDestroy = GameHost.Scenes.Child<InkDestroy>("Ink Destroy", body.transform);
        body.SetActive(true);
        return tree;
    }
}
