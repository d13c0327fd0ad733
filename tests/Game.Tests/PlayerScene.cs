using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

// A level's ground and walking objects as its scene holds them, over StoryScene (player, main camera, Messenger): the
// walk target marker with its sound, the terrain the clicks land on, and the main camera at its first preset, above
// and behind the player looking down. The player's stickman is a saved drawing, set as Player.Respawn sets it. Props are built the way the scene holds interactables: the prop, a click-bounds
// collider on the Default layer (the player's interactable mask) and a player trigger around it.
public static class PlayerScene
{
    public static Player player;
    public static WalkTarget walkTarget;

    public static void Build()
    {
        GameObject marker = new GameObject("WalkTarget");
        walkTarget = marker.AddComponent<WalkTarget>();
        walkTarget.sound = Resources.Load<AudioClip>("Sounds/WalkTarget");
        StoryScene.Build();
        player = StoryScene.player;
        StickmanDrawing drawing = new GameObject("Bob").AddComponent<StickmanDrawing>();
        drawing.LoadDrawing(DrawingScene.StickmanData(2), true);
        player.SetStickmanDrawing(drawing);
        drawing.Complete();
        player.interactable = LayerMaskConstants.Default;

        GameObject ground = new GameObject("Ground");
        ground.layer = LayerConstants.Terrain;
        ground.tag = "Terrain";
        ground.AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);
        ground.transform.position = new Vector3(0, -0.5f, 0);

        StoryScene.camera.zMod = -130;
        StoryScene.camera.baseOffset = -20;
        StoryScene.camera.SetPreset(1);
        Runner.Frame();
    }

    // The pointer pressed on a world point (as the main camera sees it) for a few frames, then released.
    public static void Click(Vector3 world)
    {
        InputState.SetMousePosition(MainCamera.instance.camera.WorldToScreenPoint(world));
        InputState.PressMouseButton(0);
        Runner.Run(0.05f);
        InputState.ReleaseMouseButton(0);
        Runner.Frame();
    }

    // A prop at a point: the component under an inactive object (so Awake sees the fields the caller sets), its click
    // bounds and a player trigger reaching the given distance around it. The caller activates it.
    public static T Prop<T>(Vector3 position, float reach, params ToolType[] tools) where T : InteractableObject
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        go.AddComponent<AudioSource>();
        T prop = go.AddComponent<T>();
        prop.supportedToolTypes = new List<ToolType>(tools);
        GameHost.Scenes.Child<BoxCollider>("ClickBounds", go.transform).size = new Vector3(2, 2, 2);
        go.transform.Find("ClickBounds").gameObject.AddComponent<InteractableBounds>();
        BoxCollider trigger = GameHost.Scenes.Child<BoxCollider>("PlayerTrigger", go.transform);
        trigger.isTrigger = true;
        trigger.size = new Vector3(reach * 2, 4, reach * 2);
        trigger.gameObject.layer = LayerConstants.IgnoreRaycast;
        trigger.gameObject.AddComponent<PlayerTrigger>();
        go.transform.position = position;
        return prop;
    }

    // A drawn tool of one colour and the length of its handle, equipped by the player.
    public static T Equip<T>(DrawingType type, EpicColor color, float length) where T : ToolDrawing
    {
        T tool = new GameObject(type.ToString()).AddComponent<T>();
        tool.LoadDrawing(DrawingScene.Data(type, type.ToString(),
            DrawingScene.LineData(color, 0.5f, new Vector2(0, 0), new Vector2(0, length)),
            DrawingScene.LineData(color, 0.5f, new Vector2(-1, length), new Vector2(1, length))));
        player.Equip(tool);
        return tool;
    }

    // The stickman's swing lands: the animation event of the action sets the distortion's action trigger.
    public static void Swing()
    {
        player.stickman.distortion.actionTrigger = true;
        Runner.Run(0.1f);
    }
}
