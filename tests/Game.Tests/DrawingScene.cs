using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

// The objects a level scene holds for drawing, as the scene would hold them: the main and canvas cameras, the canvas,
// the menu sounds, the game screen with the draw bar, the draw controls, the inventory bar, the canvas draw UI (colour
// picker, thickness buttons), the sketchbook and the name drop-down, and DrawingManager. The canvas camera is
// orthographic, 10 units above and below the centre of the 1920x1080 screen, looking at the canvas away from the
// level's objects: a screen pixel is 1/54 of a unit.
public static class DrawingScene
{
    public static GameObject Asset(string path)
    {
        return (GameObject)Resources.Load(path);
    }

    static TweenPosition Tween(GameObject go)
    {
        TweenPosition tween = go.AddComponent<TweenPosition>();
        tween.duration = 0.25f;
        return tween;
    }

    static UISketchbookTab Tab(string name, Transform parent)
    {
        UISketchbookTab tab = GameHost.Scenes.Child<UISketchbookTab>(name, parent);
        tab.selectedTab = GameHost.Scenes.Child<UISprite>("Selected", tab.transform);
        tab.deselectedTab = GameHost.Scenes.Child<UISprite>("Deselected", tab.transform);
        return tab;
    }

    // The player (or the friend): a stickman body waiting for its drawing, with its speech bubble.
    public static T Stickman<T>(float x) where T : Stickman
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        go.AddComponent<Rigidbody>();
        go.AddComponent<CapsuleCollider>();
        T player = go.AddComponent<T>();
        SpeechBubble bubble = GameHost.Scenes.Child<SpeechBubble>("Speech Bubble", go.transform);
        bubble.gameObject.AddComponent<TweenScale>();
        bubble.gameObject.AddComponent<TweenPosition>();
        GameHost.Scenes.Child<UILabel>("Text", bubble.transform);
        bubble.spriteContainer = GameHost.Scenes.Child<UIWidget>("Sprites", bubble.transform);
        go.transform.position = new Vector3(x, 0, 0);
        go.SetActive(true);
        return player;
    }

    // addToUI adds what a level's UI holds besides (given the UI root, before it wakes).
    public static DrawingManager Build(bool intro = false, Action<Transform> addToUI = null)
    {
        GameHost.Prefabs.RegisterAll();
        new GameObject("Messenger").AddComponent<Messenger>();

        new GameObject("DLCManager").AddComponent<DLCManager>();
        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<MainCamera>();
        GameObject canvasCamera = new GameObject("Canvas Camera");
        canvasCamera.tag = "CanvasCamera";
        Camera camera = canvasCamera.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 10;
        canvasCamera.transform.position = new Vector3(500, 0, -10);

        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<BoxCollider>().size = new Vector3(36, 20, 0.1f);
        canvas.AddComponent<DrawCanvas>();
        canvas.transform.position = new Vector3(500, 0, 0);

        GameHost.Scenes.MenuSounds();

        GameObject root = new GameObject("UI Root");
        root.SetActive(false);
        Transform ui = root.transform;
        GameHost.Scenes.Child<Camera>("UI Camera", ui).gameObject.AddComponent<AudioListener>();
        GameScreen screen = GameHost.Scenes.Child<GameScreen>("GameScreen", ui);
        screen.menuBackground = new GameObject("Menu Background");
        screen.menuBackground.transform.parent = ui;

        UIDrawBar drawBar = GameHost.Scenes.Child<UIDrawBar>("Draw Bar", screen.transform);
        Tween(drawBar.gameObject);
        GameHost.Scenes.Child<UILabel>("Label", drawBar.transform);
        GameHost.Scenes.Child<UIButton>("Back", drawBar.transform);
        UIDrawControls controls = GameHost.Scenes.Child<UIDrawControls>("Draw Controls", screen.transform);
        Tween(controls.gameObject);

        UIInventoryBar inventory = GameHost.Scenes.Child<UIInventoryBar>("Inventory Bar", screen.transform);
        inventory.pickAxeButton = GameHost.Scenes.Child<UIButton>("Pickaxe", inventory.transform);
        inventory.swordButton = GameHost.Scenes.Child<UIButton>("Sword", inventory.transform);
        inventory.keyButton = GameHost.Scenes.Child<UIButton>("Key", inventory.transform);
        inventory.pickAxeSelected = GameHost.Scenes.Child<UISprite>("Pickaxe Selected", inventory.transform);
        inventory.swordSelected = GameHost.Scenes.Child<UISprite>("Sword Selected", inventory.transform);
        inventory.keySelected = GameHost.Scenes.Child<UISprite>("Key Selected", inventory.transform);

        UICanvasDraw canvasDraw = GameHost.Scenes.Child<UICanvasDraw>("Canvas Draw", ui);
        EventDelegate.Add(Tween(canvasDraw.gameObject).onFinished, canvasDraw.TweenFinished);
        canvasDraw.headerDraw = GameHost.Scenes.Child<UILabel>("Draw", ui);
        canvasDraw.headerA = GameHost.Scenes.Child<UILabel>("A", ui);
        canvasDraw.headerDrawing = GameHost.Scenes.Child<UILabel>("Drawing", ui);
        canvasDraw.keySprite = GameHost.Scenes.Child<UISprite>("Key", ui);
        canvasDraw.pickaxeSprite = GameHost.Scenes.Child<UISprite>("Pickaxe", ui);
        canvasDraw.swordSprite = GameHost.Scenes.Child<UISprite>("Sword", ui);
        canvasDraw.keyGuideSprite = GameHost.Scenes.Child<UISprite>("Key Guide", ui);
        canvasDraw.pickaxeGuideSprite = GameHost.Scenes.Child<UISprite>("Pickaxe Guide", ui);
        canvasDraw.swordGuideSprite = GameHost.Scenes.Child<UISprite>("Sword Guide", ui);
        canvasDraw.backButton = GameHost.Scenes.Child<UIButton>("Back", ui).gameObject;
        canvasDraw.guideButton = GameHost.Scenes.Child<UIButton>("Guide", ui).gameObject;

        ColorPicker picker = GameHost.Scenes.Child<ColorPicker>("Color Picker", canvasDraw.transform);
        picker.gameObject.tag = "ColorPicker";
        picker.gameObject.AddComponent<UIWrapContent>();
        picker.gameObject.AddComponent<UICenterOnChild>();
        picker.center = picker.transform;
        GameObject colorButton = Asset("Prefabs/UIColorButton");
        colorButton.AddComponent<UIWidget>().width = 100;
        colorButton.AddComponent<UIButton>();
        UIColorButton color = colorButton.AddComponent<UIColorButton>();
        color.colorSprite = Asset("Prefabs/UIColorButton/Color").AddComponent<UISprite>();
        color.colorSprite.transform.parent = colorButton.transform;
        color.buddySprite = Asset("Prefabs/UIColorButton/Buddy").AddComponent<UISprite>();
        color.buddySprite.transform.parent = colorButton.transform;
        picker.colorButtonPrefab = colorButton;

        ThicknessButtonPanel thicknesses = GameHost.Scenes.Child<ThicknessButtonPanel>("Thickness", canvasDraw.transform);
        foreach (float thickness in new[] { 0.2f, 0.5f, 1f })
        {
            ThicknessButton button = GameHost.Scenes.Child<ThicknessButton>("Thickness " + thickness, thicknesses.transform);
            button.thickness = thickness;
            button.icon = GameHost.Scenes.Child<UISprite>("Icon", button.transform);
            button.selected = GameHost.Scenes.Child<UISprite>("Selected", button.transform);
            button.selected.gameObject.SetActive(false);
        }

        UISketchbook sketchbook = GameHost.Scenes.Child<UISketchbook>("Sketchbook", ui);
        EventDelegate.Add(Tween(sketchbook.gameObject).onFinished, sketchbook.TweenFinished);
        sketchbook.friendTab = Tab("Friend", sketchbook.transform);
        sketchbook.keyTab = Tab("Key", sketchbook.transform);
        sketchbook.pickaxeTab = Tab("Pickaxe", sketchbook.transform);
        sketchbook.stickmanTab = Tab("Stickman", sketchbook.transform);
        sketchbook.swordTab = Tab("Sword", sketchbook.transform);
        sketchbook.previousButton = GameHost.Scenes.Child<UIButton>("Previous", sketchbook.transform);
        sketchbook.nextButton = GameHost.Scenes.Child<UIButton>("Next", sketchbook.transform);
        sketchbook.doneButton = GameHost.Scenes.Child<UIButton>("Done", sketchbook.transform);
        sketchbook.shareBounce = sketchbook.doneButton.gameObject.AddComponent<TweenScale>();
        sketchbook.toolButtons = new UIButton[0];

        UINameDropDown names = GameHost.Scenes.Child<UINameDropDown>("Name Drop Down", ui);
        EventDelegate.Add(Tween(names.gameObject).onFinished, names.TweenFinished);
        names.background = GameHost.Scenes.Child<UISprite>("Background", ui);
        names.nameYourDrawingText = GameHost.Scenes.Child<UILabel>("Name Your Drawing", names.transform);
        names.backButton = GameHost.Scenes.Child<UIButton>("Back", names.transform).gameObject;
        GameHost.Scenes.Child<UIInput>("Name", names.transform).gameObject.AddComponent<UINameField>();

        DrawingManager manager = GameHost.Scenes.Child<DrawingManager>("DrawingManager", ui);
        manager.intro = intro;
        manager.drawingNoise = GameHost.Scenes.Child<AudioSource>("Drawing Noise", manager.transform);
        manager.lineEndSound = Resources.Load<AudioClip>("Sounds/LineEnd");
        if (addToUI != null)
        {
            addToUI(ui);
        }
        root.SetActive(true);
        return manager;
    }

    // A stroke of the pointer over the canvas: pressed at the first point, moved through the others a frame each,
    // released after the last. Points are in screen pixels.
    public static void Stroke(params Vector2[] points)
    {
        InputState.SetMousePosition(points[0]);
        InputState.PressMouseButton(0);
        Runner.Frame();
        for (int i = 1; i < points.Length; i++)
        {
            InputState.SetMousePosition(points[i]);
            Runner.Frame();
        }
        InputState.ReleaseMouseButton(0);
        Runner.Frame();
    }

    // A straight stroke from one screen point to another in steps of 10 pixels.
    public static void Line(float x1, float y1, float x2, float y2)
    {
        int steps = Math.Max(1, (int)(Vector2.Distance(new Vector2(x1, y1), new Vector2(x2, y2)) / 10));
        Vector2[] points = new Vector2[steps + 1];
        for (int i = 0; i <= steps; i++)
        {
            points[i] = new Vector2(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
        }
        Stroke(points);
    }

    // Saved drawing data: lines of the given colour and thickness through points in the drawing's own units.
    public static LineData LineData(EpicColor color, float thickness, params Vector2[] points)
    {
        Color c = EpicColors.GetColorFromEnum(color);
        return new LineData
        {
            points = points.Select(p => new Vector3Data(p.x, p.y, 0)).ToList(),
            color = new Vector4Data(c.r, c.g, c.b, c.a),
            thickness = thickness
        };
    }

    public static DrawingData Data(DrawingType type, string name, params LineData[] lines)
    {
        return new DrawingData { type = type, name = name, lines = lines.ToList(), lastModified = DateTime.UtcNow };
    }

    // A saved stickman: a round head, a body, arms 3 units wide and legs whose feet are the given distance apart.
    public static DrawingData StickmanData(float feet)
    {
        Vector2[] head = Enumerable.Range(0, 13).Select(i => new Vector2(Mathf.Sin(i * 0.5236f), 3 + Mathf.Cos(i * 0.5236f))).ToArray();
        return Data(DrawingType.Stickman, "Bob",
            LineData(EpicColor.Orange, 0.2f, head),
            LineData(EpicColor.Orange, 0.2f, new Vector2(0, 2), new Vector2(0, -1)),
            LineData(EpicColor.Orange, 0.2f, new Vector2(-1.5f, 1), new Vector2(1.5f, 1)),
            LineData(EpicColor.Orange, 0.2f, new Vector2(-feet / 2, -3), new Vector2(0, -1), new Vector2(feet / 2, -3)));
    }
}
