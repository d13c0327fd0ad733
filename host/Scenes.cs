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

        public static void RegisterAll()
        {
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

        // The title screen: DLCManager (kept across scenes), the camera, the menu sounds, and under the UI root
        // TitleScreenManager with the widgets its fields name, the settings menu, the new game menu and the Drawn Below
        // drop-down menus.
        public static void TitleScreen()
        {
            new GameObject("DLCManager").AddComponent<DLCManager>();
            MainCamera(new Color(0.93f, 0.91f, 0.85f));
            new GameObject("UISoundController").AddComponent<UISoundController>();

            GameObject root = Inactive("UI Root", null);
            Transform ui = root.transform;

            TitleScreenManager title = Child<TitleScreenManager>("TitleScreenManager", ui);
            title.animator = title.gameObject.AddComponent<Animator>();
            title.friendName = Child<UILabel>("Friend Name", ui);
            title.continueButtonText = Child<UILabel>("Continue Label", ui);
            title.continueButtonText.text = "CONTINUE";
            title.blackBlocker = Child<UISprite>("Black Blocker", ui);
            title.blackBlocker.gameObject.SetActive(false);
            title.spinner = Inactive("Spinner", ui);
            title.genericError = Inactive("Generic Error", ui);
            title.purchasesRestored = Inactive("Purchases Restored", ui);
            title.quitButton = Button("Quit Button", ui);
            title.achievementButton = Button("Achievements Button", ui);
            GameObject loginObject = Child<UISprite>("Log In Button", ui).gameObject;
            title.loginButton = loginObject.AddComponent<UILogInButton>();
            title.evilInk = new GameObject("Evil Ink");
            title.evilInk.transform.parent = ui;
            title.snapModePause = Child<UIPanel>("Snap Mode Pause", ui);
            title.snapModePause.gameObject.SetActive(false);

            UISprite drawnBelowButton = Child<UISprite>("Drawn Below Button", ui);
            drawnBelowButton.gameObject.AddComponent<UIButton>();
            title.drawnBelowBounce = drawnBelowButton.gameObject.AddComponent<TweenScale>();
            title.drawnBelowBounce.from = Vector3.one;
            title.drawnBelowBounce.to = new Vector3(1.1f, 1.1f, 1f);
            title.drawnBelowBounce.style = UITweener.Style.PingPong;
            title.drawnBelowButtonText = Child<UILabel>("Drawn Below Label", drawnBelowButton.transform);
            title.drawnBelowButtonImage = Child<UISprite>("Drawn Below Logo", drawnBelowButton.transform);
            title.drawnBelowSubtitleImage = Child<UISprite>("Drawn Below Subtitle", drawnBelowButton.transform);

            title.drawnBelowMenu = Child<UIWidget>("Drawn Below Menu", ui);
            Transform dlcMenu = title.drawnBelowMenu.transform;
            title.drawnBelowNewGameButton = Button("Drawn Below New Game", dlcMenu);
            title.drawnBelowNewGameText = Child<UILabel>("Label", title.drawnBelowNewGameButton.transform);
            title.drawnBelowContinue = Button("Drawn Below Continue", dlcMenu).gameObject;

            UIDrawnBelowFreeMenu freeMenu = DropDown<UIDrawnBelowFreeMenu>("Drawn Below Free Menu", ui);
            freeMenu.text = Child<UILabel>("Text", freeMenu.transform);
            title.drawnBelowFreeMenu = freeMenu;
            title.drawnBelowReminder = DropDown<UIDrawnBelowReminder>("Drawn Below Reminder", ui);
            title.drawnBelowMainGameWarning = DropDown<UIDrawnBelowMainGameWarning>("Drawn Below Main Game Warning", ui);

            SettingsMenu(ui);
            NewGameMenu(ui);

            root.SetActive(true);
        }

        static void SettingsMenu(Transform parent)
        {
            UISettingsMenu menu = Child<UISettingsMenu>("Settings Menu", parent);
            TweenPosition tween = MenuTween(menu.gameObject);
            EventDelegate.Add(tween.onFinished, menu.TweenFinished);
            Transform t = menu.transform;
            menu.sfxSlider = Child<UISlider>("Sound Slider", t);
            menu.musicSlider = Child<UISlider>("Music Slider", t);
            menu.graphicsLabel = Child<UILabel>("Graphics Label", t);
            menu.resolutionLabel = Child<UILabel>("Resolution Label", t);
            menu.languageLabel = Child<UILabel>("Language Label", t);
            menu.version = Child<UILabel>("Version", t);
            menu.fullScreenX = new GameObject("Full Screen X");
            menu.fullScreenX.transform.parent = t;
            menu.graphicsLeft = Button("Graphics Left", t).gameObject;
            menu.graphicsRight = Button("Graphics Right", t).gameObject;
            menu.standAloneSettings = Inactive("Stand-alone Settings", t);
            menu.mobileSettings = new GameObject("Mobile Settings");
            menu.mobileSettings.transform.parent = t;
        }

        static void NewGameMenu(Transform parent)
        {
            NewGameMenu menu = Child<NewGameMenu>("New Game Menu", parent);
            TweenPosition tween = MenuTween(menu.gameObject);
            EventDelegate.Add(tween.onFinished, menu.TweenFinished);
            menu.newGameWarning = Child<UILabel>("Warning", menu.transform);
            menu.hardCoreToggle = Button("Hardcore Toggle", menu.transform).gameObject;
            menu.hardCoreToggleCheck = new GameObject("Check");
            menu.hardCoreToggleCheck.transform.parent = menu.hardCoreToggle.transform;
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

        static UIButton Button(string name, Transform parent)
        {
            UISprite sprite = Child<UISprite>(name, parent);
            sprite.gameObject.AddComponent<BoxCollider>();
            return sprite.gameObject.AddComponent<UIButton>();
        }

        static Camera MainCamera(Color background)
        {
            GameObject go = new GameObject("Main Camera");
            go.tag = "MainCamera";
            Camera camera = go.AddComponent<Camera>();
            camera.backgroundColor = background;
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

        static T Child<T>(string name, Transform parent) where T : Component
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
