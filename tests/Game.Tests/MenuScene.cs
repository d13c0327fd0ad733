using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

// The menus as their scenes hold them: the sketchbook's pages and drop-downs (on top of DrawingScene's
// level), the level-select book and the credits book.
public static class MenuScene
{
    // A level with the sketchbook complete: its 8 entries (each button wired to Clicked), the delete confirmation,
    // the share drop-down, the menu background and the share explanation on the game screen.
    public static UISketchbook Sketchbook()
    {
        DrawingScene.Build(false, ui => SketchbookParts(ui.Find("Sketchbook").GetComponent<UISketchbook>()));
        GameScreen.instance.explainShareDropDown = DropDown<UIExplainShareDropDown>("Explain Share", GameScreen.instance.transform);
        return UISketchbook.instance;
    }

    // The parts of the sketchbook that DrawingScene builds bare.
    static void SketchbookParts(UISketchbook book)
    {
        Transform t = book.transform;
        for (int i = 0; i < 8; i++)
        {
            GameObject go = new GameObject("Entry " + i);
            go.SetActive(false);
            go.transform.parent = t;
            UISketchBookEntry entry = go.AddComponent<UISketchBookEntry>();
            entry.selected = GameHost.Scenes.Child<UISprite>("Selected", entry.transform);
            entry.drawingName = GameHost.Scenes.Child<UILabel>("Name", entry.transform);
            entry.newLabel = GameHost.Scenes.Child<UILabel>("New", entry.transform);
            GameHost.Scenes.Child<UIDrawing>("Drawing", entry.transform);
            GameHost.Scenes.Button("Button", entry.transform, entry.Clicked);
            entry.gameObject.SetActive(true);
        }

        GameObject confirm = new GameObject("Confirm Delete");
        confirm.SetActive(false);
        confirm.transform.parent = t;
        confirm.AddComponent<TweenPosition>().duration = 0.25f;
        GameHost.Scenes.Child<UILabel>("Label", confirm.transform);
        GameHost.Scenes.Child<UIDrawing>("Drawing", confirm.transform);
        UIConfirmDeleteDropDown delete = confirm.AddComponent<UIConfirmDeleteDropDown>();
        delete.drawing = confirm.GetComponentInChildren<UIDrawing>(true);
        confirm.SetActive(true);

        book.shareDropDown = DropDown<UIShareDropDown>("Share", t);
        book.background = new GameObject("Background");
        book.background.transform.parent = t;
        book.realUI = new List<GameObject> { new GameObject("Pages") };
        book.tutorialUI = new List<GameObject> { new GameObject("Tutorial") };
        book.realUI[0].transform.parent = t;
        book.tutorialUI[0].transform.parent = t;
        book.deleteSuccess = Resources.Load<AudioClip>("Sounds/DeleteSuccess");
        book.deleteFail = Resources.Load<AudioClip>("Sounds/DeleteFail");
    }

    // A drop-down as NGUI menus hold them: a tween sliding it in; it hides itself on Awake.
    public static T DropDown<T>(string name, Transform parent) where T : UIDropDown
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.parent = parent;
        go.AddComponent<TweenPosition>().duration = 0.25f;
        GameHost.Scenes.Child<UILabel>("Label", go.transform);
        T dropDown = go.AddComponent<T>();
        go.SetActive(true);
        return dropDown;
    }

    public static UISketchBookEntry Entry(int i)
    {
        return UISketchbook.instance.entries[i];
    }

    // The level select scene: the book (its animator on a child), the camera, the music, the game screen, and
    // LevelManager with its nine pages, six bookmark beads (the last is page 8's stickman) and the buttons the scene
    // wires to it (Start, Left, Right, Back). Registered for SceneLoader.Load("LevelSelect").
    public static void LevelSelect()
    {
        GameObject book = new GameObject("Book");
        GameHost.Scenes.Child<Animator>("Pages", book.transform);
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<Animator>();
        Music();
        new GameObject("GameScreen").AddComponent<GameScreen>();

        GameObject root = new GameObject("UI Root");
        root.SetActive(false);
        LevelManager manager = GameHost.Scenes.Child<LevelManager>("LevelManager", root.transform);
        manager.pages = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            manager.pages[i] = GameHost.Scenes.Child<SkinnedMeshRenderer>("Page " + (i + 1), book.transform).gameObject;
            manager.pages[i].GetComponent<Renderer>().materials = new[] { new Material(Shader.Find("Page")), new Material(Shader.Find("Page")) };
        }
        manager.bookmarkBeads = new SkinnedMeshRenderer[6];
        for (int i = 0; i < 6; i++)
        {
            manager.bookmarkBeads[i] = GameHost.Scenes.Child<SkinnedMeshRenderer>("Bead " + i, book.transform);
        }
        manager.colorBuddyActive = new Material(Shader.Find("ColorBuddyActive"));
        manager.heartActive = new Material(Shader.Find("HeartActive"));
        manager.puzzleActive = new Material(Shader.Find("PuzzleActive"));
        manager.stickmanActive = new Material(Shader.Find("StickmanActive"));
        manager.colorBuddyInactive = new Material(Shader.Find("ColorBuddyInactive"));
        manager.heartInactive = new Material(Shader.Find("HeartInactive"));
        manager.puzzleInactive = new Material(Shader.Find("PuzzleInactive"));
        manager.stickmanInactive = new Material(Shader.Find("StickmanInactive"));
        manager.pageMerge = GameHost.Scenes.Child<AudioSource>("Page Merge", book.transform).gameObject;
        manager.pageMerge.SetActive(false);
        manager.pageMergeRenderer = manager.pageMerge.AddComponent<SkinnedMeshRenderer>();
        manager.pageMergeParticles = new GameObject("Page Merge Particles");
        manager.pageMergeParticles.SetActive(false);
        manager.pageMergeSound = Resources.Load<AudioClip>("Sounds/PageMerge");
        manager.pageFlips = new[] { Resources.Load<AudioClip>("Sounds/PageFlip") };
        manager.startButton = GameHost.Scenes.Button("Start", root.transform, manager.StartGame);
        manager.startLock = GameHost.Scenes.Child<UITexture>("Lock", root.transform);
        manager.left = GameHost.Scenes.Button("Left", root.transform, manager.RegressPage);
        manager.right = GameHost.Scenes.Button("Right", root.transform, manager.AdvancePage);
        GameHost.Scenes.Button("Back", root.transform, manager.Back);
        root.SetActive(true);
    }

    static void Music()
    {
        GameObject music = new GameObject("Music");
        music.SetActive(false);
        MusicController player = music.AddComponent<MusicController>();
        player.tracks = new AudioClip[(int)MusicQueue.End + 1];
        for (int i = 1; i < player.tracks.Length; i++)
        {
            player.tracks[i] = Resources.Load<AudioClip>("Music/" + (MusicQueue)i);
        }
        player.additiveTracks = new MusicQueue[0];
        music.SetActive(true);
    }

    public static void RegisterScenes()
    {
        Runner.RegisterScene("LevelSelect", LevelSelect);
        Runner.RegisterScene("Credits", () => Credits(false));
    }

    // The credits scene: the Messenger, the book, camera and glow animators, and CreditsController with two book pages
    // (the player's stickman at x 0, the friend at x 20), each seen by its camera into a render texture, timed at 1 s
    // and 3 s, then the credits text at 5 s, which scrolls up 2 units a second until its last line passes the top
    // (4 units above it). Advanced with messages, the first page plays on awake. A test camera follows the pages (CreditsCameraTest) and CreditsTest listens for "finished".
    public static CreditsController Credits(bool advanceWithMessages)
    {
        new GameObject("Messenger").AddComponent<Messenger>();
        GameObject root = new GameObject("Credits");
        root.SetActive(false);
        Transform t = root.transform;
        CreditsController credits = GameHost.Scenes.Child<CreditsController>("CreditsController", t);
        credits.advanceWithMessages = advanceWithMessages;
        credits.controller = new RuntimeAnimatorController();
        credits.audioListener = GameHost.Scenes.Child<AudioListener>("Audio Listener", t);
        credits.bookAnim = GameHost.Scenes.Child<Animator>("Book", t);
        credits.camAnim = GameHost.Scenes.Child<Animator>("Camera Animator", t);
        credits.glowAnim = GameHost.Scenes.Child<Animator>("Glow", t);
        credits.sceneCameras = new[] { GameHost.Scenes.Child<Camera>("Page Camera 1", t), GameHost.Scenes.Child<Camera>("Page Camera 2", t) };
        credits.textures = new[] { new RenderTexture(256, 256, 16), new RenderTexture(256, 256, 16) };
        credits.scenes = new[] { Page("Player Page", StickmanType.Player, 0, t), Page("Friend Page", StickmanType.Friend, 20, t) };
        credits.scenes[0].playOnAwake = advanceWithMessages;
        credits.times = new[] { 1f, 3f, 5f };

        credits.creditsContainer = new GameObject("Credits Text");
        credits.creditsContainer.SetActive(false);
        credits.creditsContainer.transform.parent = t;
        CreditsText text = credits.creditsContainer.AddComponent<CreditsText>();
        text.speed = 2f;
        text.lastObject = new GameObject("Last Line").transform;
        text.lastObject.parent = text.transform;
        text.top = new GameObject("Top").transform;
        text.top.position = new Vector3(0, 4, 0);
        credits.theEnd = new GameObject("The End");
        credits.theEnd.SetActive(false);

        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.parent = t;
        camera.AddComponent<Camera>();
        CreditsCameraTest follow = camera.AddComponent<CreditsCameraTest>();
        follow.targets = new[] { credits.scenes[0].transform, credits.scenes[1].transform, text.top };
        follow.scrollingText = new GameObject("Scrolling Text");
        follow.scrollingText.SetActive(false);
        GameHost.Scenes.Child<CreditsTest>("Credits Test", t);
        root.SetActive(true);
        return credits;
    }

    static CreditsScene Page(string name, StickmanType type, float x, Transform parent)
    {
        CreditsScene page = GameHost.Scenes.Child<CreditsScene>(name, parent);
        page.transform.position = new Vector3(x, 0, 0);
        GameHost.Scenes.Child<Animator>("Scenery", page.transform);
        CreditsStickman stickman = GameHost.Scenes.Child<CreditsStickman>("Stickman", page.transform);
        stickman.stickmanType = type;
        stickman.gameObject.AddComponent<Animator>();
        return page;
    }

    // The final reward drop-down beside the HUD's game screen: the four reward drawings it shows, their saved
    // drawings (named Reward<Type>), and its label.
    public static UIFinalReward FinalReward()
    {
        GameObject go = new GameObject("Final Reward");
        go.SetActive(false);
        go.transform.parent = GameScreen.instance.transform.parent;
        go.AddComponent<TweenPosition>().duration = 0.25f;
        UIFinalReward reward = go.AddComponent<UIFinalReward>();
        GameHost.Scenes.Child<UILabel>("Label", go.transform).text = "Collections complete";
        reward.stickmanDrawing = GameHost.Scenes.Child<UIDrawing>("Stickman", go.transform);
        reward.pickaxeDrawing = GameHost.Scenes.Child<UIDrawing>("Pickaxe", go.transform);
        reward.swordDrawing = GameHost.Scenes.Child<UIDrawing>("Sword", go.transform);
        reward.keyDrawing = GameHost.Scenes.Child<UIDrawing>("Key", go.transform);
        reward.stickman = RewardData(DrawingType.Stickman);
        reward.pickaxe = RewardData(DrawingType.Pickaxe);
        reward.sword = RewardData(DrawingType.Sword);
        reward.key = RewardData(DrawingType.Key);
        go.SetActive(true);
        return reward;
    }

    static TextAsset RewardData(DrawingType type)
    {
        return new TextAsset("{\"type\":" + (int)type + ",\"name\":\"Reward" + type
            + "\",\"lines\":[{\"points\":[{\"x\":0,\"y\":-3,\"z\":0},{\"x\":0,\"y\":3,\"z\":0}],\"color\":{\"x\":0,\"y\":0,\"z\":1,\"w\":0},\"thickness\":0.2}]}");
    }
}
