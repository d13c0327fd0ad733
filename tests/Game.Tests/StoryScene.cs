using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

// A level's story objects as its scene holds them: the Messenger, the game screen with its skip button, draw bar and
// the letterbox, the drawing manager (not drawing), the player (a blank stickman drawing named Ann, a speech bubble,
// the audio listener), the main camera following the player, and the cutscene controller. Cutscene instructions are
// made with every serialized part filled in, as Unity deserializes them.
public static class StoryScene
{
    public static Player player;
    public static MainCamera camera;
    public static CutsceneController cutscenes;
    public static GameScreen screen;

    public static void Build()
    {
        new GameObject("Messenger").AddComponent<Messenger>();
        new GameObject("DLCManager").AddComponent<DLCManager>();

        new GameObject("UISoundController").AddComponent<UISoundController>();
        GameObject ui = new GameObject("GameScreen");
        ui.SetActive(false);
        screen = ui.AddComponent<GameScreen>();
        screen.skipCutsceneButton = GameHost.Scenes.Child<UIWidget>("Skip", ui.transform);
        GameHost.Scenes.Child<UILabel>("Label", screen.skipCutsceneButton.transform);
        EventDelegate.Add(screen.skipCutsceneButton.gameObject.AddComponent<UIButton>().onClick, screen.SkipCutscene);
        UIDrawBar drawBar = GameHost.Scenes.Child<UIDrawBar>("Draw Bar", ui.transform);
        drawBar.gameObject.AddComponent<TweenPosition>();
        GameHost.Scenes.Child<UILabel>("Label", drawBar.transform);
        GameHost.Scenes.Child<UIButton>("Back", drawBar.transform);
        GameHost.Scenes.Child<UIDrawControls>("Draw Controls", ui.transform).gameObject.AddComponent<TweenPosition>();
        Letterbox letterbox = GameHost.Scenes.Child<Letterbox>("Letterbox", ui.transform);
        letterbox.black = GameHost.Scenes.Child<UIWidget>("Black", letterbox.transform);
        ui.SetActive(true);

        new GameObject("DrawingManager").AddComponent<DrawingManager>().enabled = false;

        GameHost.Prefabs.RegisterAll();

        GameObject playerObject = new GameObject("Player");
        playerObject.SetActive(false);
        playerObject.tag = "Player";
        playerObject.AddComponent<CapsuleCollider>();
        playerObject.AddComponent<Rigidbody>().isKinematic = true;
        player = playerObject.AddComponent<Player>();
        GameHost.Scenes.Child<AudioListener>("AudioListener", playerObject.transform);
        SpeechBubble(playerObject.transform);
        playerObject.SetActive(true);
        player.SetStickmanDrawing(new GameObject("Ann").AddComponent<StickmanDrawing>());

        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        camera = cameraObject.AddComponent<MainCamera>();

        GameObject controller = new GameObject("CutsceneController");
        controller.SetActive(false);
        controller.AddComponent<AudioSource>();
        cutscenes = controller.AddComponent<CutsceneController>();
        cutscenes.cutscenes = new List<Cutscene>();
        controller.SetActive(true);

        Runner.Frame();
        camera.Setup();
    }

    // A speech bubble: the bubble sprite, the label, and the container that scales and slides in.
    public static SpeechBubble SpeechBubble(Transform parent)
    {
        GameObject go = new GameObject("SpeechBubble");
        go.SetActive(false);
        go.transform.parent = parent;
        SpeechBubble bubble = go.AddComponent<SpeechBubble>();
        bubble.speechAnimations = new List<SpeechBubbleAnimation>();
        bubble.spriteContainer = GameHost.Scenes.Child<UIWidget>("Container", go.transform);
        TweenScale scale = bubble.spriteContainer.gameObject.AddComponent<TweenScale>();
        EventDelegate.Add(scale.onFinished, bubble.OnTweenFinished);
        bubble.spriteContainer.gameObject.AddComponent<TweenPosition>();
        bubble.bubble = GameHost.Scenes.Child<UISprite>("Bubble", bubble.spriteContainer.transform);
        GameHost.Scenes.Child<UILabel>("Label", bubble.spriteContainer.transform);
        go.SetActive(true);
        return bubble;
    }

    public static Cutscene Cutscene(string name, bool skippable, params CutsceneInstruction[] instructions)
    {
        Cutscene cutscene = GameHost.Scenes.Child<Cutscene>(name, cutscenes.transform);
        cutscene.skippable = skippable;
        cutscene.instructions = new List<CutsceneInstruction>(instructions);
        return cutscene;
    }

    public static CutsceneInstruction Instruction(CutsceneInstructionType type, bool waitForFinish = false)
    {
        CutsceneInstruction instruction = new CutsceneInstruction();
        instruction.instructionType = type;
        instruction.waitForFinish = waitForFinish;
        instruction.queueMusic = new MusicQueue[0];
        instruction.dequeueMusic = new MusicQueue[0];
        instruction.stickmanInfo = new StickmanInstructionInfo();
        instruction.stickmanInfo.walkInfo = new StickmanInstructionWalkInfo();
        instruction.stickmanInfo.actionInfo = new StickmanInstructionActionInfo();
        instruction.stickmanInfo.speechInfo = new StickmanInstructionSpeechInfo();
        instruction.stickmanInfo.drawingInfo = new StickmanInstructionChangeDrawingInfo();
        instruction.animInfo = new AnimatorInstructionInfo();
        instruction.cameraInfo = new CameraInstructionInfo();
        instruction.messengerInfo = new MessengerInfo();
        return instruction;
    }

    public static CutsceneInstruction Camera(CameraCutsceneAction state, Vector3 target)
    {
        CutsceneInstruction instruction = Instruction(CutsceneInstructionType.Camera, true);
        instruction.cameraInfo.state = state;
        instruction.cameraInfo.targetPosition = target;
        return instruction;
    }

    public static CutsceneInstruction Publish(string key, string message)
    {
        CutsceneInstruction instruction = Instruction(CutsceneInstructionType.None);
        instruction.messengerInfo.key = key;
        instruction.messengerInfo.message = message;
        return instruction;
    }

    // The messages a key gets from now on.
    public static List<string> Heard(string key)
    {
        List<string> heard = new List<string>();
        Messenger.instance.Subscribe(key, m => heard.Add(m.message));
        return heard;
    }

    // An NPC as its prefab sits in a level: a capsule, a kinematic body, the placeholder drawing (child 0) that its Start
    // replaces; addParts adds what this NPC holds besides, before it wakes.
    public static NPC Npc(StickmanType type, Vector3 position, System.Action<NPC> addParts = null)
    {
        GameObject root = new GameObject(type.ToString());
        root.SetActive(false);
        root.tag = type.ToString();
        root.transform.position = position;
        root.AddComponent<CapsuleCollider>();
        root.AddComponent<Rigidbody>().isKinematic = true;
        new GameObject("Placeholder").transform.parent = root.transform;
        NPC npc = root.AddComponent<NPC>();
        npc.stickmanType = type;
        if (addParts != null)
        {
            addParts(npc);
        }
        root.SetActive(true);
        return npc;
    }
}
