// The objects of the scenes the start passes through, built as those scenes hold them (the Unity player would load them
// from the scene files): each builder runs when its scene loads (UnityEngine.StandIn.Runner.RegisterScene). Scripts whose
// inspector fields must be set before Awake are built under an inactive parent, then the parent is activated.
using UnityEngine;
using UnityEngine.StandIn;

namespace GameHost
{
    public static class Scenes
    {
        public const string StartUpScene = "StartUp";
        public const string LoadingScreenScene = "LoadingScreen";
        public const string TitleScreenScene = "TitleScreen";

        // The scenes the start passes through, and the prefabs the game loads.
        public static void RegisterAll()
        {
            Prefabs.RegisterAll();
            Runner.RegisterScene(StartUpScene, StartUp);
            Runner.RegisterScene(LoadingScreenScene, LoadingScreen);
            Runner.RegisterScene(TitleScreenScene, TitleScreen);
        }

        // The boot scene: one object with Startup.
        public static void StartUp()
        {
            new GameObject("Startup").AddComponent<Startup>();
        }

        // The loading scene: camera, ground, progress bar, chapter title, the player's stickman, and SceneLoadManager,
        // which loads SceneLoader.levelName.
        public static void LoadingScreen()
        {
            Camera camera = MainCamera(new Color(0.93f, 0.91f, 0.85f));

            GameObject groundObject = new GameObject("Ground");
            groundObject.AddComponent<MeshFilter>();
            MeshRenderer ground = groundObject.AddComponent<MeshRenderer>();
            ground.sharedMaterial = new Material(Shader.Find("Unlit/Color"));

            GameObject root = Inactive("UI Root", null);
            UISlider slider = Child<UISlider>("Progress Bar", root.transform);
            UILabel label = Child<UILabel>("Chapter Title", root.transform);
            label.color = Color.black;
            UIDrawing stickman = Child<UIDrawing>("Stickman", root.transform);
            stickman.loadDrawingOnStart = true;
            stickman.loadSelected = true;
            stickman.drawingTypeToLoad = DrawingType.Stickman;

            SceneLoadManager manager = Child<SceneLoadManager>("SceneLoadManager", root.transform);
            manager.slider = slider;
            manager.label = label;
            manager.ground = ground;
            manager.mainCamera = camera;
            manager.stickman = stickman;
            manager.levelObjects = new Transform[10];
            manager.levelGroundColors = Repeat(new Color(0.55f, 0.45f, 0.33f), 10);
            manager.levelSkyColors = Repeat(new Color(0.62f, 0.8f, 0.93f), 10);
            manager.levelSelectGroundColor = new Color(0.85f, 0.82f, 0.74f);
            manager.levelSelectSkyColor = new Color(0.93f, 0.91f, 0.85f);
            manager.introGroundColor = new Color(0.55f, 0.45f, 0.33f);
            manager.introSkyColor = new Color(0.62f, 0.8f, 0.93f);
            manager.genericGroundColor = new Color(0.85f, 0.82f, 0.74f);
            manager.genericSkyColor = new Color(0.93f, 0.91f, 0.85f);
            manager.sketchbookLevelGroundColor = new Color(0.2f, 0.2f, 0.25f);
            manager.sketchbookLevelSkyColor = new Color(0.1f, 0.1f, 0.15f);

            root.SetActive(true);
        }

        // The title screen: DLCManager (kept across scenes), the camera, the menu sounds, the stickman and friend, and
        // under the UI root TitleScreenManager with the widgets its fields name and the buttons wired to it, the settings
        // menu, the new game menu, the Drawn Below drop-down menus and the received-drawing screen.
        public static void TitleScreen()
        {
            new GameObject("DLCManager").AddComponent<DLCManager>();
            MainCamera(new Color(0.93f, 0.91f, 0.85f));
            MenuSounds();
            TitleScreenActors();

            GameObject root = Inactive("UI Root", null);
            Transform ui = root.transform;

            TitleScreenManager title = Child<TitleScreenManager>("TitleScreenManager", ui);
            title.animator = title.gameObject.AddComponent<Animator>();
            title.friendName = Child<UILabel>("Friend Name", ui);
            title.continueButtonText = Child<UILabel>("Continue Label", Button("Continue Button", ui, title.Continue).transform);
            title.continueButtonText.text = "CONTINUE";
            Button("Replay Intro Button", ui, title.ReplayIntro);
            Button("Credits Button", ui, title.Credits);
            Button("Settings Button", ui, title.ShowSettings);
            Button("More Games Button", ui, title.MoreGames);
            title.blackBlocker = Child<UISprite>("Black Blocker", ui);
            title.blackBlocker.gameObject.SetActive(false);
            title.spinner = Inactive("Spinner", ui);
            title.genericError = Inactive("Generic Error", ui);
            Button("OK", title.genericError.transform, title.HideMoreGamesError);
            title.purchasesRestored = Inactive("Purchases Restored", ui);
            Button("OK", title.purchasesRestored.transform, title.HidePurchasesRestored);
            title.quitButton = Button("Quit Button", ui, null);
            title.achievementButton = Button("Achievements Button", ui, null);
            GameObject loginObject = Child<UISprite>("Log In Button", ui).gameObject;
            title.loginButton = loginObject.AddComponent<UILogInButton>();
            title.evilInk = new GameObject("Evil Ink");
            title.evilInk.transform.parent = ui;
            title.snapModePause = Child<UIPanel>("Snap Mode Pause", ui);
            title.snapModePause.gameObject.SetActive(false);

            UIButton drawnBelowButton = Button("Drawn Below Button", ui, title.DrawnBelowButton);
            title.drawnBelowBounce = drawnBelowButton.gameObject.AddComponent<TweenScale>();
            title.drawnBelowBounce.from = Vector3.one;
            title.drawnBelowBounce.to = new Vector3(1.1f, 1.1f, 1f);
            title.drawnBelowBounce.style = UITweener.Style.PingPong;
            title.drawnBelowButtonText = Child<UILabel>("Drawn Below Label", drawnBelowButton.transform);
            title.drawnBelowButtonImage = Child<UISprite>("Drawn Below Logo", drawnBelowButton.transform);
            title.drawnBelowSubtitleImage = Child<UISprite>("Drawn Below Subtitle", drawnBelowButton.transform);

            title.drawnBelowMenu = Child<UIWidget>("Drawn Below Menu", ui);
            Transform dlcMenu = title.drawnBelowMenu.transform;
            title.drawnBelowNewGameButton = Button("Drawn Below New Game", dlcMenu, title.DrawnBelowNewGameButton);
            title.drawnBelowNewGameText = Child<UILabel>("Label", title.drawnBelowNewGameButton.transform);
            title.drawnBelowContinue = Button("Drawn Below Continue", dlcMenu, title.DrawnBelowContinueButton).gameObject;
            Button("Main Game Button", dlcMenu, title.MainGameButton);

            UIDrawnBelowFreeMenu freeMenu = DropDown<UIDrawnBelowFreeMenu>("Drawn Below Free Menu", ui);
            freeMenu.text = Child<UILabel>("Text", freeMenu.transform);
            Button("Continue", freeMenu.transform, freeMenu.Continue);
            Button("Unlock", freeMenu.transform, freeMenu.Unlock);
            Button("Back", freeMenu.transform, freeMenu.Hide);
            Button("Drawn Below Free Run", dlcMenu, freeMenu.Show);
            title.drawnBelowFreeMenu = freeMenu;
            UIDrawnBelowReminder reminder = DropDown<UIDrawnBelowReminder>("Drawn Below Reminder", ui);
            Button("Go", reminder.transform, reminder.GoToDrawnBelow);
            Button("Later", reminder.transform, reminder.Later);
            title.drawnBelowReminder = reminder;
            UIDrawnBelowMainGameWarning warning = DropDown<UIDrawnBelowMainGameWarning>("Drawn Below Main Game Warning", ui);
            Button("Continue", warning.transform, warning.Continue);
            Button("Back", warning.transform, warning.Back);
            title.drawnBelowMainGameWarning = warning;

            SettingsMenu(ui, title);
            NewGameMenu(ui, title);
            ReceiveDrawingScreen(ui);

            root.SetActive(true);
        }

        // The sounds of the menus and bars (the scenes that have menus hold one).
        public static UISoundController MenuSounds()
        {
            UISoundController sounds = new GameObject("UISoundController").AddComponent<UISoundController>();
            sounds.menuShowSound = Resources.Load<AudioClip>("Sounds/MenuShow");
            sounds.menuHideSound = Resources.Load<AudioClip>("Sounds/MenuHide");
            sounds.barShowSound = Resources.Load<AudioClip>("Sounds/BarShow");
            sounds.barHideSound = Resources.Load<AudioClip>("Sounds/BarHide");
            sounds.errorSound = Resources.Load<AudioClip>("Sounds/Error");
            return sounds;
        }

        // The player's stickman and friend walking on the title screen, the friend with the evil parts it wears until
        // the evil is defeated.
        static void TitleScreenActors()
        {
            new GameObject("Stickman").AddComponent<TitleScreenStickman>();
            GameObject friendObject = Inactive("Friend", null);
            TitleScreenFriend friend = friendObject.AddComponent<TitleScreenFriend>();
            Transform t = friendObject.transform;
            friend.evilEyeLeft = Inactive("Evil Eye Left", t).transform;
            friend.evilEyeRight = Inactive("Evil Eye Right", t).transform;
            friend.evilHandLeft = Inactive("Evil Hand Left", t).transform;
            friend.evilHandRight = Inactive("Evil Hand Right", t).transform;
            friend.evilBodyFront = Inactive("Evil Body Front", t).transform;
            friend.evilBodyBack = Inactive("Evil Body Back", t).transform;
            friendObject.SetActive(true);
        }

        static void SettingsMenu(Transform parent, TitleScreenManager title)
        {
            UISettingsMenu menu = Child<UISettingsMenu>("Settings Menu", parent);
            TweenPosition tween = MenuTween(menu.gameObject);
            EventDelegate.Add(tween.onFinished, menu.TweenFinished);
            Transform t = menu.transform;
            menu.sfxSlider = Child<UISlider>("Sound Slider", t);
            EventDelegate.Add(menu.sfxSlider.onChange, menu.UpdateSoundVolume);
            menu.musicSlider = Child<UISlider>("Music Slider", t);
            EventDelegate.Add(menu.musicSlider.onChange, menu.UpdateMusicVolume);
            menu.graphicsLabel = Child<UILabel>("Graphics Label", t);
            menu.resolutionLabel = Child<UILabel>("Resolution Label", t);
            menu.languageLabel = Child<UILabel>("Language Label", t);
            menu.version = Child<UILabel>("Version", t);
            menu.fullScreenX = new GameObject("Full Screen X");
            menu.fullScreenX.transform.parent = t;
            menu.graphicsLeft = Button("Graphics Left", t, menu.DecreaseGraphicsSetting).gameObject;
            menu.graphicsRight = Button("Graphics Right", t, menu.IncreaseGraphicsSetting).gameObject;
            menu.standAloneSettings = Inactive("Stand-alone Settings", t);
            Transform standAlone = menu.standAloneSettings.transform;
            Button("Resolution Left", standAlone, menu.PreviousResolution);
            Button("Resolution Right", standAlone, menu.NextResolution);
            Button("Full Screen", standAlone, menu.ToggleFullscreen);
            menu.mobileSettings = new GameObject("Mobile Settings");
            menu.mobileSettings.transform.parent = t;
            Button("Language Left", t, menu.PreviousLanguage);
            Button("Language Right", t, menu.NextLanguage);
            Button("New Game", t, title.ShowNewGameMenuFromSettings);
            Button("Restore Purchases", t, title.RestorePurchases);
            Button("Back", t, title.HideSettings);
        }

        static void NewGameMenu(Transform parent, TitleScreenManager title)
        {
            NewGameMenu menu = Child<NewGameMenu>("New Game Menu", parent);
            TweenPosition tween = MenuTween(menu.gameObject);
            EventDelegate.Add(tween.onFinished, menu.TweenFinished);
            menu.newGameWarning = Child<UILabel>("Warning", menu.transform);
            menu.hardCoreToggle = Button("Hardcore Toggle", menu.transform, menu.ToggleDLCHarcore).gameObject;
            menu.hardCoreToggleCheck = new GameObject("Check");
            menu.hardCoreToggleCheck.transform.parent = menu.hardCoreToggle.transform;
            Button("Yes", menu.transform, menu.NewGame);
            Button("No", menu.transform, title.HideNewGameMenu);
        }

        // The screen that offers a drawing received from another player: keep it or decline it.
        static void ReceiveDrawingScreen(Transform parent)
        {
            GameObject go = Inactive("Receive Drawing Screen", parent);
            MenuTween(go);
            UIReceiveDrawingScreen screen = go.AddComponent<UIReceiveDrawingScreen>();
            screen.preview = Child<UIDrawing>("Preview", go.transform);
            screen.nameLabel = Child<UILabel>("Name", go.transform);
            screen.typeLabel = Child<UILabel>("Type", go.transform);
            screen.declineButton = Button("Decline", go.transform, screen.Decline).gameObject;
            Button("Keep", go.transform, screen.Keep);
            go.SetActive(true);
        }

        // A drop-down menu: it hides itself in Awake and wires its own tween.
        static T DropDown<T>(string name, Transform parent) where T : UITitleScreenDropDown
        {
            T menu = Child<T>(name, parent);
            MenuTween(menu.gameObject);
            return menu;
        }

        // Menus slide in from above the screen; the tween waits until the menu plays it.
        static TweenPosition MenuTween(GameObject menu)
        {
            TweenPosition tween = menu.AddComponent<TweenPosition>();
            tween.from = new Vector3(0f, 1200f, 0f);
            tween.to = Vector3.zero;
            tween.duration = 0.4f;
            tween.method = UITweener.Method.EaseOut;
            tween.enabled = false;
            menu.transform.localPosition = tween.from;
            return tween;
        }

        // A button whose click calls what the scene wires to it (UIButton.onClick).
        public static UIButton Button(string name, Transform parent, EventDelegate.Callback onClick)
        {
            UISprite sprite = Child<UISprite>(name, parent);
            sprite.gameObject.AddComponent<BoxCollider>();
            UIButton button = sprite.gameObject.AddComponent<UIButton>();
            if (onClick != null)
            {
                EventDelegate.Add(button.onClick, onClick);
            }
            return button;
        }

        static Camera MainCamera(Color background)
        {
            GameObject go = new GameObject("Main Camera");
            go.tag = "MainCamera";
            Camera camera = go.AddComponent<Camera>();
            camera.backgroundColor = background;
            go.AddComponent<AudioListener>();
            return camera;
        }

        static GameObject Inactive(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            if (parent != null)
            {
                go.transform.parent = parent;
            }
            return go;
        }

        // A child object holding T (the scenes' and the tests' builders make their objects with it).
        public static T Child<T>(string name, Transform parent) where T : Component
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            return go.AddComponent<T>();
        }

        static Color[] Repeat(Color color, int count)
        {
            Color[] colors = new Color[count];
            for (int i = 0; i < count; i++)
            {
                colors[i] = color;
            }
            return colors;
        }
    }
}
