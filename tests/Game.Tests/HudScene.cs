using System;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

// A level's HUD as its game screen holds it, over DrawingScene's drawing objects and a player: the pencil bar, the
// heart bar, the pause button, the sketchbook and skip buttons and the spinner (children of the game screen, found by
// it when it wakes), then beside it under the UI root the pause menu with the settings menu, the death
// menu, the receive-drawing screen, the first-collect popups and the chapter-complete drop-down. Buttons call what the
// scene wires to them. The level's own objects (quality manager, respawn manager...) are made before Build.
public static class HudScene
{
    public static GameScreen screen;
    public static Player player;
    public static UISettingsMenu settings;

    public static GameScreen Build(bool dlc = false, bool drawnBelowFree = false)
    {
        player = Player();
        DrawingManager manager = DrawingScene.Build(false, ui => GameScreenParts(ui.Find("GameScreen").GetComponent<GameScreen>()));
        DLCManager.instance.isDLC = dlc;
        manager.leafParticles = new GameObject("Leaf Particles");

        Transform root = screen.transform.parent;
        UIPauseMenu pause = DrawingScene.Child<UIPauseMenu>("Pause Menu", root);
        pause.settingsMenu = settings = SettingsMenu(root);
        Button("Resume", pause.transform, pause.Resume);
        Button("Settings", pause.transform, pause.Settings);
        Button("Title Screen", pause.transform, pause.TitleScreen);
        Button("Level Select", pause.transform, pause.LevelSelect);
        DeathMenu(root, drawnBelowFree);
        ReceiveDrawingScreen(root);
        foreach (CollectibleType type in new[] { CollectibleType.Pencil, CollectibleType.HeartPiece, CollectibleType.PuzzlePiece, CollectibleType.ColorBuddy })
        {
            Inactive<UIFirstCollectDropDown>("First " + type, root, p => p.type = type);
        }
        UIChapterCompleteDropDown chapter = Inactive<UIChapterCompleteDropDown>("Chapter Complete", root, c =>
        {
            c.puzzleSprite = DrawingScene.Child<UISprite>("Puzzle", c.transform);
            c.puzzleLabel = DrawingScene.Child<UILabel>("Puzzle Count", c.transform);
            c.colorBuddySprite = DrawingScene.Child<UISprite>("Buddy", c.transform);
            c.colorBuddyLabel = DrawingScene.Child<UILabel>("Buddy Count", c.transform);
            c.heartSprite = DrawingScene.Child<UISprite>("Heart", c.transform);
            c.heartLabel = DrawingScene.Child<UILabel>("Heart Count", c.transform);
        });
        Button("Continue", chapter.transform, chapter.Continue);
        return screen;
    }

    // The HUD parts a level's game screen holds (it finds the bars among its children when it wakes).
    static void GameScreenParts(GameScreen gameScreen)
    {
        Transform t = gameScreen.transform;
        UIPencilBar pencils = DrawingScene.Child<UIPencilBar>("Pencil Bar", t);
        pencils.leafButton = Button("Leaf", pencils.transform, null);
        pencils.wireButton = Button("Wire", pencils.transform, null);
        UIHeartBar hearts = DrawingScene.Child<UIHeartBar>("Heart Bar", t);
        hearts.heart = DrawingScene.Child<UISprite>("Heart", hearts.transform);
        hearts.heartContainer = DrawingScene.Child<UISprite>("Heart Container", hearts.transform);
        screen = gameScreen;
        screen.pauseButton = Button("Pause", t, screen.ShowPauseMenu).gameObject.AddComponent<TweenPosition>();
        screen.sketchbookButton = Button("Sketchbook", t, () => screen.ShowSketchbook());
        screen.skipCutsceneButton = Button("Skip", t, screen.SkipCutscene).GetComponent<UIWidget>();
        DrawingScene.Child<UILabel>("Label", screen.skipCutsceneButton.transform);
        Button("Hint", t, screen.Hint);
        screen.spinner = DrawingScene.Child<UIWidget>("Spinner", t).gameObject;
    }

    // The player as DrawingScene.Stickman makes it, with the ink particles its prefab holds.
    static Player Player()
    {
        GameObject go = new GameObject("Player");
        go.SetActive(false);
        go.tag = "Player";
        go.AddComponent<Rigidbody>();
        go.AddComponent<CapsuleCollider>();
        Player player = go.AddComponent<Player>();
        DrawingScene.Child<ParticleSystem>("Ink Particles", go.transform);
        SpeechBubble bubble = DrawingScene.Child<SpeechBubble>("Speech Bubble", go.transform);
        bubble.speechAnimations = new System.Collections.Generic.List<SpeechBubbleAnimation>();
        bubble.gameObject.AddComponent<TweenScale>();
        bubble.gameObject.AddComponent<TweenPosition>();
        DrawingScene.Child<UILabel>("Text", bubble.transform);
        bubble.spriteContainer = DrawingScene.Child<UIWidget>("Sprites", bubble.transform);
        go.SetActive(true);
        return player;
    }

    // Active in the level (off screen until shown), so the pause menu and the quality manager are found when it wakes.
    static UISettingsMenu SettingsMenu(Transform root)
    {
        UISettingsMenu menu = Inactive<UISettingsMenu>("Settings Menu", root, m =>
        {
            EventDelegate.Add(m.GetComponent<TweenPosition>().onFinished, m.TweenFinished);
            m.sfxSlider = DrawingScene.Child<UISlider>("Sound Slider", m.transform);
            m.musicSlider = DrawingScene.Child<UISlider>("Music Slider", m.transform);
            m.resolutionLabel = DrawingScene.Child<UILabel>("Resolution", m.transform);
            m.fullScreenX = DrawingScene.Child<UIWidget>("Full Screen X", m.transform).gameObject;
            m.graphicsLeft = Button("Graphics Left", m.transform, m.DecreaseGraphicsSetting).gameObject;
            m.graphicsRight = Button("Graphics Right", m.transform, m.IncreaseGraphicsSetting).gameObject;
        });
        Button("Back", menu.transform, () => menu.Hide());
        return menu;
    }

    static void DeathMenu(Transform root, bool drawnBelowFree)
    {
        UIDeathMenu menu = Inactive<UIDeathMenu>("Death Menu", root, m =>
        {
            m.drawnBelowFree = drawnBelowFree;
            m.deathMessage = DrawingScene.Child<UILabel>("Message", m.transform);
            m.salesPitch = drawnBelowFree ? DrawingScene.Child<UILabel>("Sales Pitch", m.transform) : null;
            EventDelegate.Add(m.GetComponent<TweenPosition>().onFinished, m.TweenFinished);
        });
        Button("Continue", menu.transform, menu.Continue);
        Button("Title Screen", menu.transform, menu.TitleScreen);
        Button("Buy", menu.transform, menu.PurchaseDrawnBelow);
    }

    static void ReceiveDrawingScreen(Transform root)
    {
        UIReceiveDrawingScreen screen = Inactive<UIReceiveDrawingScreen>("Receive Drawing", root, s =>
        {
            s.preview = DrawingScene.Child<UIDrawing>("Preview", s.transform);
            s.nameLabel = DrawingScene.Child<UILabel>("Name", s.transform);
        });
        Button("Keep", screen.transform, screen.Keep);
    }

    // A component on an object that wakes once its fields are set.
    public static T Inactive<T>(string name, Transform parent, Action<T> set) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.parent = parent;
        T component = go.AddComponent<T>();
        if (go.GetComponent<TweenPosition>() == null)
        {
            go.AddComponent<TweenPosition>();
        }
        set(component);
        go.SetActive(true);
        return component;
    }

    public static UIButton Button(string name, Transform parent, EventDelegate.Callback onClick)
    {
        UIButton button = DrawingScene.Child<UISprite>(name, parent).gameObject.AddComponent<UIButton>();
        button.gameObject.AddComponent<BoxCollider>();
        if (onClick != null)
        {
            EventDelegate.Add(button.onClick, onClick);
        }
        return button;
    }

    public static void Click(UIButton button)
    {
        Assert.True(UICamera.StandInClick(button.gameObject), "no clickable " + button.name);
        Runner.Frame();
    }

    public static void Click(string path)
    {
        TitleScreenTests.Click(path);
        Runner.Frame();
    }
}
