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
        UIPauseMenu pause = GameHost.Scenes.Child<UIPauseMenu>("Pause Menu", root);
        pause.settingsMenu = settings = SettingsMenu(root);
        GameHost.Scenes.Button("Resume", pause.transform, pause.Resume);
        GameHost.Scenes.Button("Settings", pause.transform, pause.Settings);
        GameHost.Scenes.Button("Title Screen", pause.transform, pause.TitleScreen);
        GameHost.Scenes.Button("Level Select", pause.transform, pause.LevelSelect);
        DeathMenu(root, drawnBelowFree);
        ReceiveDrawingScreen(root);
        foreach (CollectibleType type in new[] { CollectibleType.Pencil, CollectibleType.HeartPiece, CollectibleType.PuzzlePiece, CollectibleType.ColorBuddy })
        {
            Inactive<UIFirstCollectDropDown>("First " + type, root, p => p.type = type);
        }
        UIChapterCompleteDropDown chapter = Inactive<UIChapterCompleteDropDown>("Chapter Complete", root, c =>
        {
            c.puzzleSprite = GameHost.Scenes.Child<UISprite>("Puzzle", c.transform);
            c.puzzleLabel = GameHost.Scenes.Child<UILabel>("Puzzle Count", c.transform);
            c.colorBuddySprite = GameHost.Scenes.Child<UISprite>("Buddy", c.transform);
            c.colorBuddyLabel = GameHost.Scenes.Child<UILabel>("Buddy Count", c.transform);
            c.heartSprite = GameHost.Scenes.Child<UISprite>("Heart", c.transform);
            c.heartLabel = GameHost.Scenes.Child<UILabel>("Heart Count", c.transform);
        });
        GameHost.Scenes.Button("Continue", chapter.transform, chapter.Continue);
        return screen;
    }

    // The HUD parts a level's game screen holds (it finds the bars among its children when it wakes).
    static void GameScreenParts(GameScreen gameScreen)
    {
        Transform t = gameScreen.transform;
        UIPencilBar pencils = GameHost.Scenes.Child<UIPencilBar>("Pencil Bar", t);
        pencils.leafButton = GameHost.Scenes.Button("Leaf", pencils.transform, null);
        pencils.wireButton = GameHost.Scenes.Button("Wire", pencils.transform, null);
        UIHeartBar hearts = GameHost.Scenes.Child<UIHeartBar>("Heart Bar", t);
        hearts.heart = GameHost.Scenes.Child<UISprite>("Heart", hearts.transform);
        hearts.heartContainer = GameHost.Scenes.Child<UISprite>("Heart Container", hearts.transform);
        screen = gameScreen;
        screen.pauseButton = GameHost.Scenes.Button("Pause", t, screen.ShowPauseMenu).gameObject.AddComponent<TweenPosition>();
        screen.sketchbookButton = GameHost.Scenes.Button("Sketchbook", t, () => screen.ShowSketchbook());
        screen.skipCutsceneButton = GameHost.Scenes.Button("Skip", t, screen.SkipCutscene).GetComponent<UIWidget>();
        GameHost.Scenes.Child<UILabel>("Label", screen.skipCutsceneButton.transform);
        GameHost.Scenes.Button("Hint", t, screen.Hint);
        screen.spinner = GameHost.Scenes.Child<UIWidget>("Spinner", t).gameObject;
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
        GameHost.Scenes.Child<ParticleSystem>("Ink Particles", go.transform);
        SpeechBubble bubble = GameHost.Scenes.Child<SpeechBubble>("Speech Bubble", go.transform);
        bubble.speechAnimations = new System.Collections.Generic.List<SpeechBubbleAnimation>();
        bubble.gameObject.AddComponent<TweenScale>();
        bubble.gameObject.AddComponent<TweenPosition>();
        GameHost.Scenes.Child<UILabel>("Text", bubble.transform);
        bubble.spriteContainer = GameHost.Scenes.Child<UIWidget>("Sprites", bubble.transform);
        go.SetActive(true);
        return player;
    }

    // Active in the level (off screen until shown), so the pause menu and the quality manager are found when it wakes.
    static UISettingsMenu SettingsMenu(Transform root)
    {
        UISettingsMenu menu = Inactive<UISettingsMenu>("Settings Menu", root, m =>
        {
            EventDelegate.Add(m.GetComponent<TweenPosition>().onFinished, m.TweenFinished);
            m.sfxSlider = GameHost.Scenes.Child<UISlider>("Sound Slider", m.transform);
            m.musicSlider = GameHost.Scenes.Child<UISlider>("Music Slider", m.transform);
            m.resolutionLabel = GameHost.Scenes.Child<UILabel>("Resolution", m.transform);
            m.fullScreenX = GameHost.Scenes.Child<UIWidget>("Full Screen X", m.transform).gameObject;
            m.graphicsLeft = GameHost.Scenes.Button("Graphics Left", m.transform, m.DecreaseGraphicsSetting).gameObject;
            m.graphicsRight = GameHost.Scenes.Button("Graphics Right", m.transform, m.IncreaseGraphicsSetting).gameObject;
        });
        GameHost.Scenes.Button("Back", menu.transform, () => menu.Hide());
        return menu;
    }

    static void DeathMenu(Transform root, bool drawnBelowFree)
    {
        UIDeathMenu menu = Inactive<UIDeathMenu>("Death Menu", root, m =>
        {
            m.drawnBelowFree = drawnBelowFree;
            m.deathMessage = GameHost.Scenes.Child<UILabel>("Message", m.transform);
            m.salesPitch = drawnBelowFree ? GameHost.Scenes.Child<UILabel>("Sales Pitch", m.transform) : null;
            EventDelegate.Add(m.GetComponent<TweenPosition>().onFinished, m.TweenFinished);
        });
        GameHost.Scenes.Button("Continue", menu.transform, menu.Continue);
        GameHost.Scenes.Button("Title Screen", menu.transform, menu.TitleScreen);
        GameHost.Scenes.Button("Buy", menu.transform, menu.PurchaseDrawnBelow);
    }

    static void ReceiveDrawingScreen(Transform root)
    {
        UIReceiveDrawingScreen screen = Inactive<UIReceiveDrawingScreen>("Receive Drawing", root, s =>
        {
            s.preview = GameHost.Scenes.Child<UIDrawing>("Preview", s.transform);
            s.nameLabel = GameHost.Scenes.Child<UILabel>("Name", s.transform);
        });
        GameHost.Scenes.Button("Keep", screen.transform, screen.Keep);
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
