using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Drawn Below's scenes as they hold the objects the code reads. The booted game and the dungeon's core (PlayerScene's
// Messenger, DLCManager, game screen, drawing manager, player on the ground and main camera; a saved stickman) are kept
// across loads, as CoreLoader keeps DungeonCore's core; DungeonCore itself holds the CoreLoader root, the black
// transition image and the music player with the dungeon's layers. DLCLoadingScreen holds the loading screen (slider,
// labels, Retry and Back). A room is a builder the test registers under its name, with doors made by Door.
public static class DungeonScene
{
    public static DLCLoadingScreen loading;

    public static void Build()
    {
        GameStart.Boot();
        SaveGameManager.instance.SaveDrawing(DrawingScene.StickmanData(2), 0);
        PlayerScene.Build();
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            if (t.parent == null)
            {
                Object.DontDestroyOnLoad(t.gameObject);
            }
        }
        Runner.RegisterScene("DLCLoadingScreen", LoadingScreen);
        Runner.RegisterScene("DungeonCore", Core);
    }

    static void LoadingScreen()
    {
        GameObject go = new GameObject("DLCLoadingScreen");
        go.SetActive(false);
        loading = go.AddComponent<DLCLoadingScreen>();
        loading.slider = GameHost.Scenes.Child<UISlider>("Slider", go.transform);
        loading.bigLabel = GameHost.Scenes.Child<UILabel>("Big Label", go.transform);
        loading.label = GameHost.Scenes.Child<UILabel>("Label", go.transform);
        loading.retryButton = GameHost.Scenes.Button("Retry", go.transform, loading.TryLoad).gameObject.AddComponent<TweenScale>();
        loading.backButton = GameHost.Scenes.Button("Back", go.transform, loading.Back).gameObject.AddComponent<TweenScale>();
        go.SetActive(true);
    }

    static void Core()
    {
        GameObject core = new GameObject("DungeonCore");
        core.AddComponent<CoreLoader>();
        GameHost.Scenes.Child<Image>("TransitionBlack", core.transform).gameObject.AddComponent<TransitionBlack>();
        GameObject music = new GameObject("Music");
        music.SetActive(false);
        MusicController player = music.AddComponent<MusicController>();
        player.keepBetweenScenes = true;
        player.startMusic = MusicQueue.Off;
        player.tracks = new AudioClip[(int)MusicQueue.End + 1];
        foreach (MusicQueue queue in Layers)
        {
            player.tracks[(int)queue] = Resources.Load<AudioClip>("Music/" + queue);
        }
        player.additiveTracks = Layers;
        music.SetActive(true);
    }

    static readonly MusicQueue[] Layers = { MusicQueue.DLCHorrorPad, MusicQueue.DLCTechnoBass, MusicQueue.DLCXylo, MusicQueue.DLCOrgan, MusicQueue.DLCLowStrings };

    // The dungeon's music layers heard now.
    public static IEnumerable<MusicQueue> Heard()
    {
        return Layers.Where(q => MusicController.instance.GetComponents<AudioSource>().Any(s => s.clip && s.clip.name == q.ToString() && s.volume > 0));
    }

    // A door to another room: the trigger the player walks into (its ID, the room and door it leads to), the point the
    // player walks to on arrival (4 units in front), and the door under it (animator, click bounds). With a colour it
    // has a key lock of that colour: the lock box, the lock's renderer, the smoke (hidden until unlocked).
    public static DoorTrigger Door(int id, Vector3 position, string room, int targetID, EpicColor key = EpicColor.None)
    {
        GameObject go = new GameObject("DoorTrigger" + id);
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.GetComponent<BoxCollider>().size = new Vector3(2, 4, 2);
        DoorTrigger trigger = go.AddComponent<DoorTrigger>();
        trigger.ID = id;
        trigger.room = room;
        trigger.targetID = targetID;
        trigger.walkTo = GameHost.Scenes.Child<Transform>("WalkTo", go.transform);
        trigger.walkTo.localPosition = new Vector3(0, 0, -4);
        Door door = GameHost.Scenes.Child<Door>("Door", go.transform);
        door.gameObject.AddComponent<Animator>().gameObject.AddComponent<AudioSource>();
        GameHost.Scenes.Child<InteractableBounds>("ClickBounds", door.transform).gameObject.AddComponent<BoxCollider>();
        door.supportedToolTypes = new List<ToolType> { key == EpicColor.None ? ToolType.None : ToolType.Key };
        door.interactableColor = key;
        if (key != EpicColor.None)
        {
            door.lockBox = GameHost.Scenes.Child<Transform>("Lock Box", door.transform).gameObject;
            MeshRenderer keyLock = GameHost.Scenes.Child<MeshRenderer>("Lock", door.lockBox.transform);
            keyLock.sharedMaterial = new Material(Shader.Find("Unlit/Color"));
            door.keyLocks.Add(keyLock);
            door.lockSmoke = GameHost.Scenes.Child<ParticleSystem>("Lock Smoke", door.transform).gameObject;
            door.lockSmoke.SetActive(false);
        }
        go.SetActive(true);
        return trigger;
    }

    // The room's saved drawings of one kind: a short line (shorter than a tree needs to glow) at a point.
    public static DrawingData Drawing(DrawingType type, float x)
    {
        return DrawingScene.Data(type, type.ToString(),
            DrawingScene.LineData(EpicColor.HunterGreen, 0.5f, new Vector2(x, 0), new Vector2(x + 0.5f, 0)));
    }
}
