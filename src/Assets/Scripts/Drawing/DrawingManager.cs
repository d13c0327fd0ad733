/*
 * Coordinates every kind of player drawing: it opens the full-screen canvas for stickman, friend
 * and tool sketches, starts in-world drawings such as leaves, wires, eggs, ice and rain, and
 * finishes or cancels whichever drawing is active. A single currentDrawing slot is shared by all
 * of these paths; the Start methods refuse to begin while it is set, and CompleteCurrentDrawing
 * clears it. Saved drawings flow from the save manager into the player, the friend and equipped
 * tools through the Load and Equip methods, which compare lastModified timestamps to skip
 * rebuilding unchanged drawings. Canvas and main camera visibility are swapped by the New methods
 * and restored by DisableCanvas.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

public class DrawingManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before this component wakes and after
    /// it is destroyed.
    /// </summary>
    public static DrawingManager instance;

    /// <summary>
    /// Read once when the component is constructed, before Awake or Start run; other methods read
    /// SaveGameManager.instance directly instead.
    /// </summary>
    readonly SaveGameManager _saveGameManager = SaveGameManager.instance;
    /// <summary>
    /// Last thickness chosen by the player; it is kept even when no drawing is active, and each new
    /// canvas drawing overwrites it with that drawing's own default thickness.
    /// </summary>
    public float selectedThickness = .2f;

    DrawCanvas _canvas;
    Camera _canvasCamera;
    Camera _mainCamera;
    public bool intro;
    [HideInInspector]
    EvilFriend _evilFriend;

    /// <summary>
    /// The one drawing being made right now, or null; the Start methods test it to allow only one
    /// drawing at a time.
    /// </summary>
    public Drawing currentDrawing;
    /// <summary>
    /// Where the player is placed when the game screen starts, computed in Start as the spawn
    /// position raised by 7 units.
    /// </summary>
    public Vector3 _playerStart;
    public Color selectedColor;

    /// <summary>
    /// The prefabs from here down are filled by Resources.Load in Start, so they are null until
    /// Start has run.
    /// </summary>
    [HideInInspector]
    public Object wireSparksObject;
    [HideInInspector]
    public Object iceSteamObject;
    [HideInInspector]
    public Object iceCubeObject;
    [HideInInspector]
    public Object rainParticlesObject;
    [HideInInspector]
    public Object rainEffectObject;
    [HideInInspector]
    public Object eggEffectObject;
    [HideInInspector]
    public Object birdPrefab;
    [HideInInspector]
    public Object fatBirdPrefab;
    [HideInInspector]
    public Object blueDragonPrefab;
    [HideInInspector]
    public Object redDragonPrefab;
    [HideInInspector]
    public GameObject leaves, wires, ice;
    public int drawingLayer;

    /// <summary>
    /// Scene objects that each Start method activates and stores in drawParticles, so Complete and
    /// Cancel know which one to turn off.
    /// </summary>
    public GameObject
        leafParticles,
        wireParticles,
        rainParticles,
        eggParticles,
        iceParticles,
        drawParticles;

    public AudioClip
            lineEndSound,
            EggHatchSound,
            EggRotSound,
            EggShakeSound,
            IceFreezeSound;
    /// <summary>
    /// Looping drawing sound; WaitToEnableDrawingNoise activates its object one second after Start,
    /// and Complete, Cancel and PlayLineEndSound stop it.
    /// </summary>
    public AudioSource drawingNoise;

    /// <summary>
    /// Reading requires a current drawing because the getter dereferences currentDrawing; setting
    /// updates both the drawing and the remembered selection.
    /// </summary>
    public float thickness {
        get { return currentDrawing.thickness; }
        set {
            currentDrawing.thickness = value;
            selectedThickness = value;
        }
    }

    /// <summary>
    /// lastModified of the saved data each Load or Equip method last built from; an equal timestamp
    /// on the next call means the save has not changed, so the rebuild can be skipped.
    /// </summary>
    private DateTime _lastFriend, _lastStickman, _lastPickaxe, _lastSword, _lastKey;
    public GameObject drawings;

    void Awake() {
        instance = this;
        CreateDrawingContainers();
    }

    /// <summary>
    /// Builds a fresh WorldDrawings root with tagged Ices, Wires and Leaves children; NewWire and
    /// NewIce parent their drawings under the matching child, and calling this again destroys the
    /// old root with everything under it.
    /// </summary>
    public void CreateDrawingContainers() {
        if (drawings) {
            Destroy(drawings);
        }

        drawings = new GameObject();
        drawings.name = "WorldDrawings";

        ice = new GameObject();
        ice.tag = "IceContainer";
        ice.name = "Ices";
        ice.transform.parent = drawings.transform;

        wires = new GameObject();
        wires.tag = "WireContainer";
        wires.name = "Wires";
        wires.transform.parent = drawings.transform;

        leaves = new GameObject();
        leaves.tag = "LeafContainer";
        leaves.name = "Leaves";
        leaves.transform.parent = drawings.transform;

        // Every rebuild of the containers also resets the chosen colour to orange.
        selectedColor = EpicColors.Orange;
    }

    /// <summary>
    /// Start runs after every Awake, so the objects found here already exist; the branch chosen
    /// depends on whether this is the intro, whether a player exists and whether it already has a
    /// stickman.
    /// </summary>
    protected void Start() {
        // Find and cache any evilFriend's already in scene
        _evilFriend = FindObjectOfType<EvilFriend>();
        
        _canvas = FindObjectOfType<DrawCanvas>();
        _canvasCamera = GameObject.FindGameObjectWithTag("CanvasCamera").GetComponent<Camera>();
        _mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        // Spawn height offset: with a PlayerSpawn at (10, 0, -2) the start becomes (10, 7, -2);
        // with none it stays (0, 7, 0).
        _playerStart = new Vector3(0, 7, 0);
        GameObject playerSpawn = GameObject.FindGameObjectWithTag("PlayerSpawn");
        if (playerSpawn) {
            _playerStart += playerSpawn.transform.position;
        }

        if (intro) {
            NewIntroStickman();
            MainCamera.instance.SetupIntro();
        }
        else if (Player.instance) {
            if (!Player.instance.stickman) {
                // If the stickman was not already set, load it.
                if (_saveGameManager.stickmen.Count > 0)
                {
                    // A stickman is already saved, so the canvas is skipped and the saved
                    // selections are equipped straight onto the player.
                    DisableCanvas();
                    StartCoroutine(WaitShowGameScreen());
                    DrawingType drawingType;
                    // If the saved tool belongs to a pencil that has not been collected, the
                    // selection is cleared to None first, so EquipSelections equips no tool.
                    if (Constants.GetDrawingTypeFromTool(SaveGameManager.instance.saveData.selectedTool, out drawingType))
                    {
                        if (!DLCManager.instance.collectedPencils.Contains(drawingType))
                        {
                            SaveGameManager.instance.saveData.selectedTool = ToolType.None;
                        }
                    }
                    EquipSelections();
                    // FindObjectOfType returns the first AudioSource it finds in the scene, which
                    // is not necessarily drawingNoise.
                    FindObjectOfType<AudioSource>().Play();
                    Player.instance.transform.position = _playerStart;
                    MainCamera.instance.SetPreset(1);
                }
                else {
                    // No saved stickman yet: the player must draw one first, with no back button,
                    // before play can begin.
                    NewSketchbookDrawing(DrawingType.Stickman, 0, false);
                }
            }

            // Only loads the friend when one exists in the scene, has no stickman yet and at least
            // one friend drawing is saved.
            if (_evilFriend && !_evilFriend.stickman && _saveGameManager.friends.Count > 0) {
                LoadEvilFriend();
            }
        }
        else {
            DisableCanvas();
            GameScreen.instance.ShowGameUI();
        }

        // Cache all the drawing particle gameobjects for instantiation and enabling
        wireSparksObject = Resources.Load("Prefabs/WireSparks");
        iceSteamObject = Resources.Load("Prefabs/IceSteam");
        iceCubeObject = Resources.Load("Prefabs/IceCube");
        rainParticlesObject = Resources.Load("Prefabs/RainParticles");
        rainEffectObject = Resources.Load("Prefabs/RainEffect");
        eggEffectObject = Resources.Load("Prefabs/EggEffect");
        birdPrefab = Resources.Load("Prefabs/Bird");
        fatBirdPrefab = Resources.Load("Prefabs/FatBird");
        blueDragonPrefab = Resources.Load("Prefabs/BlueDragon");
        redDragonPrefab = Resources.Load("Prefabs/RedDragon");

        StartCoroutine(WaitToEnableDrawingNoise());
    }

    /// <summary>
    /// The one-second wait delays activating the drawing sound's object until after scene start.
    /// </summary>
    IEnumerator WaitToEnableDrawingNoise() {
        yield return new WaitForSeconds(1.0f);
        if (drawingNoise) {
            drawingNoise.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Polls once per frame until GameScreen.instance exists, then shows the game UI or starts it
    /// hidden, depending on the UI flag and the letterbox state.
    /// </summary>
    IEnumerator WaitShowGameScreen()
    {
        while (!(GameScreen.instance))
        {
            yield return null;
        }
        if (GameScreen.instance.gameUIVisible && (!(Letterbox.instance) || Letterbox.instance.startHidden))
        {
            GameScreen.instance.ShowGameUI();
        }
        else
        {
            GameScreen.instance.StartHidden();
        }
    }

    public void ShowDrawControls() {
        GameScreen.instance.drawControls.Show();
    }

    public void HideDrawControls() {
        GameScreen.instance.drawControls.Hide();
    }

    /// <summary>
    /// Turns off the particles and sound first, then saves or places the drawing according to its
    /// type, and finally clears currentDrawing so a new drawing can start.
    /// </summary>
    public void CompleteCurrentDrawing() {
        if (drawParticles) {
            drawParticles.SetActive(false);
            drawParticles = null;
        }
        if (drawingNoise) {
            drawingNoise.Stop();
        }
        
        if (currentDrawing != null) {
            if (currentDrawing.drawingType == DrawingType.Stickman) {
                DisableCanvas();
                StickmanDrawing stickman = currentDrawing as StickmanDrawing;

                // In the intro the stickman goes into the slot NewIntroStickman chose and stored
                // as selectedStickman.
                if (intro) {
                    // Stickman is on the intro screen.
                    if (!Player.instance.stickman) {
                        // Save the drawing
                        _saveGameManager.SaveDrawing(stickman.GetDrawingData(), _saveGameManager.saveData.selectedStickman);
                        Player.instance.SetStickmanDrawing(stickman);
                        stickman.Complete();
                    }

                    GameScreen.instance.ShowGameUI();
                }
                else if (Player.instance && !Player.instance.stickman) {
                    // Stickman is first drawn.
                    _saveGameManager.SetPlayerName(stickman.name);
                    Player.instance.SetStickmanDrawing(stickman);
                    stickman.Complete();

                    // Save the final stickman
                    _saveGameManager.SaveDrawing(stickman.GetDrawingData(), _saveGameManager.GetMaxNonEmptySlot(stickman.drawingType));
                    GameScreen.instance.ShowGameUI();
                    Player.instance.transform.position = _playerStart;
                    Player.instance.EnableGravity();
                    MainCamera.instance.SetPreset(1);
                } else {
                    // Stickman was modified
                    stickman.SaveAndRemove(_saveGameManager.saveData.selectedStickman);
                    GameScreen.instance.ShowSketchbookAtTab(DrawingType.Stickman);
                    _saveGameManager.SetPlayerName(stickman.name);
                }
            }
            else if (currentDrawing.drawingType == DrawingType.Friend) {
                DisableCanvas();
                StickmanDrawing stickman = currentDrawing as StickmanDrawing;

                if (intro) {
                    // Friend is on intro screen.
                    _mainCamera.enabled = true;
                    if (!_evilFriend.stickman) {
                        // Save the drawing
                        _saveGameManager.SaveDrawing(stickman.GetDrawingData(), _saveGameManager.saveData.selectedFriend);
                        // Drawing the friend ends the intro, and the flag is written to disk right
                        // away through SaveGameData.
                        _saveGameManager.saveData.introComplete = true;
                        _saveGameManager.SaveGameData();
                        _evilFriend.SetStickmanDrawing(stickman);
                        stickman.Complete();
                    }

                    GameScreen.instance.ShowGameUI();
                }
                else {
                    // Friend being modified
                    stickman.SaveAndRemove(_saveGameManager.saveData.selectedFriend);
                    GameScreen.instance.ShowSketchbookAtTab(DrawingType.Friend);
                }

                // Runs for both the intro and the edit path, so the friend's name is always
                // updated from the finished drawing.
                _saveGameManager.SetFriendName(stickman.name);
            }
            else {
                // Pickaxe, sword and key drawings are canvas drawings; leaf, wire, ice, egg and
                // rain drawings are not, and go to the else branch below.
                CanvasDrawing canvasDrawing = currentDrawing as CanvasDrawing;
                if (canvasDrawing) {
                    // Saved into the slot currently selected for that type, then the canvas is
                    // closed.
                    canvasDrawing.SaveAndRemove(_saveGameManager.GetIndexOfSelected(currentDrawing.drawingType));
                    DisableCanvas();
                    // Once the pencil for this tool is collected, finishing a drawing also makes
                    // it the selected tool; the save is written only when the selection actually
                    // changes.
                    if (DLCManager.instance.collectedPencils.Contains(currentDrawing.drawingType))
                    {
                        switch (currentDrawing.drawingType)
                        {
                            case DrawingType.Pickaxe:
                                if (SaveGameManager.instance.saveData.selectedTool != ToolType.Pickaxe)
                                {
                                    SaveGameManager.instance.saveData.selectedTool = ToolType.Pickaxe;
                                    SaveGameManager.instance.SaveGameData();
                                }
                                break;
                            case DrawingType.Key:
                                if (SaveGameManager.instance.saveData.selectedTool != ToolType.Key)
                                {
                                    SaveGameManager.instance.saveData.selectedTool = ToolType.Key;
                                    SaveGameManager.instance.SaveGameData();
                                }
                                break;
                            case DrawingType.Sword:
                                if (SaveGameManager.instance.saveData.selectedTool != ToolType.Sword)
                                {
                                    SaveGameManager.instance.saveData.selectedTool = ToolType.Sword;
                                    SaveGameManager.instance.SaveGameData();
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    GameScreen.instance.ShowSketchbookAtTab(currentDrawing.drawingType);
                }
                else {
                    // World drawings are completed in place and stay in the scene.
                    GameScreen.instance.ShowGameUI();
                    currentDrawing.Complete();
                }
            }

            currentDrawing = null;
        }
    }

    /// <summary>
    /// The same cleanup as CompleteCurrentDrawing, but nothing is saved: canvas drawings let the
    /// save manager correct its selection for that type and reopen the sketchbook, while other
    /// drawings return to the game UI.
    /// </summary>
    public void CancelCurrentDrawing(GameObject sender) {
        if (drawParticles) {
            drawParticles.SetActive(false);
            drawParticles = null;
        }
        if (drawingNoise) {
            drawingNoise.Stop();
        }
        if (currentDrawing != null) {
            CanvasDrawing canvasDrawing = currentDrawing as CanvasDrawing;
            if (canvasDrawing) {
                _saveGameManager.CorrectSelected(canvasDrawing.drawingType);
                DisableCanvas();
                GameScreen.instance.ShowSketchbookAtTab(canvasDrawing.drawingType);
            } else {
                GameScreen.instance.ShowGameUI();
            }
            currentDrawing.Remove();
        }
    }

    /// <summary>
    /// Does nothing without a player; a reloaded stickman forces the tool to be rebuilt even if the
    /// tool data itself is unchanged.
    /// </summary>
    public void EquipSelections() {
        if (Player.instance) {
            bool changed = LoadStickman();

            LoadEvilFriend();

            // With ToolType.None no case matches and no tool is equipped.
            switch (_saveGameManager.saveData.selectedTool) {
                case ToolType.Key:
                    EquipKey(changed);
                    break;
                case ToolType.Pickaxe:
                    EquipPickaxe(changed);
                    break;
                case ToolType.Sword:
                    EquipSword(changed);
                    break;
            }
        }
    }

    /// <summary>
    /// Requires a current drawing; the draw controls stay visible only while the undo removed a
    /// line.
    /// </summary>
    public void UndoCurrentDrawing() {
        if (currentDrawing.Undo() != UndoResult.LineRemoved) {
            GameScreen.instance.drawControls.Hide();
        }
    }

    /// <summary>
    /// Undoes what the New methods set up: hides the canvas and its camera, shows the main camera
    /// and gives movement back to the player if one exists.
    /// </summary>
    public void DisableCanvas() {
        _canvas.gameObject.SetActive(false);
        _canvasCamera.gameObject.SetActive(false);
        _mainCamera.gameObject.SetActive(true);
        if (Player.instance) {
            Player.instance.EnableMovement();
        }
    }

    /// <summary>
    /// Requires Player.instance, since movement is disabled without a null check.
    /// </summary>
    public void NewIntroStickman() {
        _canvas.gameObject.SetActive(true);
        _canvasCamera.gameObject.SetActive(true);
        _mainCamera.gameObject.SetActive(false);
        Player.instance.DisableMovement();
        // The first empty stickman slot becomes the selected one, so CompleteCurrentDrawing saves
        // the intro stickman there.
        short empty = _saveGameManager.GetFirstEmptySlot(DrawingType.Stickman, 0);
        _saveGameManager.saveData.selectedStickman = empty;
        StickmanDrawing stickman = new GameObject().AddComponent<StickmanDrawing>();
        stickman.intro = true;
        currentDrawing = stickman;
        currentDrawing.name = Localization.Get("Stickman");
        currentDrawing.transform.parent = transform;
        currentDrawing.transform.position = _canvas.transform.position;
        selectedThickness = currentDrawing.thickness;
        GameScreen.instance.ShowCanvasDrawUI(DrawingType.Stickman, false);

        // A received shared stickman is loaded into the canvas and consumed; the sketchbook is
        // marked collected and the controls are shown so it can be confirmed at once.
        if (SharingService.instance.recievedDrawing && SharingService.instance.drawing.type == DrawingType.Stickman)
        {
            currentDrawing.LoadDrawing(SharingService.instance.drawing, true);
            SharingService.instance.UseDrawing();
            SaveGameManager.instance.saveData.sketchbookCollected = true;
            ShowDrawControls();
        }
    }

    /// <summary>
    /// Mirrors NewIntroStickman for the friend, but turns off only the main camera's component and
    /// retypes the stickman drawing as Friend.
    /// </summary>
    public void NewEvilFriend() {
        _canvas.gameObject.SetActive(true);
        _canvasCamera.gameObject.SetActive(true);
        _mainCamera.enabled = false;
        Player.instance.DisableMovement();
        short empty = _saveGameManager.GetFirstEmptySlot(DrawingType.Friend, 0);
        _saveGameManager.saveData.selectedFriend = empty;
        StickmanDrawing stickman = new GameObject().AddComponent<StickmanDrawing>();
        stickman.intro = true;
        currentDrawing = stickman;
        currentDrawing.drawingType = DrawingType.Friend;
        currentDrawing.name = Localization.Get("Friend");
        currentDrawing.transform.parent = transform;
        currentDrawing.transform.position = _canvas.transform.position;
        selectedThickness = currentDrawing.thickness;
        GameScreen.instance.ShowCanvasDrawUI(DrawingType.Friend, false);


        if (SharingService.instance.recievedDrawing && SharingService.instance.drawing.type == DrawingType.Friend)
        {
            currentDrawing.LoadDrawing(SharingService.instance.drawing, true);
            SharingService.instance.UseDrawing();
            SaveGameManager.instance.saveData.sketchbookCollected = true;
            ShowDrawControls();
        }
    }

    /// <summary>
    /// Opens the canvas with a blank drawing of the given type; Stickman and Friend share
    /// StickmanDrawing, told apart by drawingType.
    /// </summary>
    public void NewSketchbookDrawing(DrawingType type, int index, bool backAvailable = true) {
        _canvas.gameObject.SetActive(true);
        _canvasCamera.gameObject.SetActive(true);
        _mainCamera.gameObject.SetActive(false);

        if (Player.instance) {
            Player.instance.DisableMovement();
        }

        switch (type) {
            case DrawingType.Stickman:
                currentDrawing = new GameObject().AddComponent<StickmanDrawing>();
                break;
            case DrawingType.Friend:
                currentDrawing = new GameObject().AddComponent<StickmanDrawing>();
                currentDrawing.drawingType = DrawingType.Friend;
                break;
            case DrawingType.Pickaxe:
                currentDrawing = new GameObject().AddComponent<PickaxeDrawing>();
                break;
            case DrawingType.Sword:
                currentDrawing = new GameObject().AddComponent<SwordDrawing>();
                break;
            case DrawingType.Key:
                currentDrawing = new GameObject().AddComponent<KeyDrawing>();
                break;
        }
        // The display name is the localized text for the enum name, for example the key "Pickaxe"
        // for DrawingType.Pickaxe.
        currentDrawing.name = Localization.Get(type.ToString());
        currentDrawing.transform.parent = transform;
        currentDrawing.transform.position = _canvas.transform.position;
        selectedThickness = currentDrawing.thickness;
        GameScreen.instance.ShowCanvasDrawUI(type, backAvailable);
    }

    /// <summary>
    /// Opens a blank canvas drawing and then fills it with the saved data from that slot; the
    /// controls are shown because the loaded drawing already has lines.
    /// </summary>
    public void EditSketchbookDrawing(DrawingType type, short index) {
        NewSketchbookDrawing(type, index);
        (currentDrawing as CanvasDrawing).LoadDrawing(_saveGameManager.GetData(type, index), true);
        GameScreen.instance.drawControls.Show();
    }

    /// <summary>
    /// Starts only when no drawing is active, the camera allows drawing, and the player is absent
    /// or alive; the same guard is used by each of the Start methods below.
    /// </summary>
    public void StartLeaf(GameObject sender) {
        if (!currentDrawing && !MainCamera.instance.preventDrawing && (!Player.instance || !Player.instance.isDead)) {
            drawParticles = leafParticles;
            drawParticles.SetActive(true);
            GameScreen.instance.ShowDrawUI(DrawingType.Leaf);
            NewLeaf();
        }
    }

    /// <summary>
    /// Also callable on its own; unlike NewWire and NewIce it parents the leaf under this manager
    /// rather than under the Leaves container.
    /// </summary>
    public LeafDrawing NewLeaf() {
        currentDrawing = new GameObject().AddComponent<LeafDrawing>();
        currentDrawing.gameObject.name = "leaf";
        currentDrawing.transform.parent = transform;
        return currentDrawing as LeafDrawing;
    }

    public void StartWire(GameObject sender) {
        if (!currentDrawing && !MainCamera.instance.preventDrawing && (!Player.instance || !Player.instance.isDead)) {
            drawParticles = wireParticles;
            drawParticles.SetActive(true);
            GameScreen.instance.ShowDrawUI(DrawingType.Wire);
            NewWire();
        }
    }

    public WireDrawing NewWire() {
        currentDrawing = new GameObject().AddComponent<WireDrawing>();
        currentDrawing.gameObject.name = "wire";
        currentDrawing.transform.parent = wires.transform;
        return currentDrawing as WireDrawing;
    }

    /// <summary>
    /// Egg drawings are created inline here, with no separate New method.
    /// </summary>
    public void StartEgg(GameObject sender) {
        if (!currentDrawing && !MainCamera.instance.preventDrawing && (!Player.instance || !Player.instance.isDead)) {
            drawParticles = eggParticles;
            drawParticles.SetActive(true);
            GameScreen.instance.ShowDrawUI(DrawingType.Egg);
            currentDrawing = new GameObject().AddComponent<EggDrawing>();
            currentDrawing.gameObject.name = "egg";
            currentDrawing.transform.parent = transform;
        }
    }

    public void StartIce(GameObject sender) {
        if (!currentDrawing && !MainCamera.instance.preventDrawing && (!Player.instance || !Player.instance.isDead)) {
            drawParticles = iceParticles;
            drawParticles.SetActive(true);
            GameScreen.instance.ShowDrawUI(DrawingType.Ice);
            NewIce();
        }
    }

    public IceDrawing NewIce() {
        currentDrawing = new GameObject().AddComponent<IceDrawing>();
        currentDrawing.gameObject.name = "ice";
        currentDrawing.transform.parent = ice.transform;
        return currentDrawing as IceDrawing;
    }

    public void StartRain(GameObject sender) {
        if (!currentDrawing && !MainCamera.instance.preventDrawing && (!Player.instance || !Player.instance.isDead)) {
            drawParticles = rainParticles;
            drawParticles.SetActive(true);
            GameScreen.instance.ShowDrawUI(DrawingType.Rain);
            currentDrawing = new GameObject().AddComponent<RainDrawing>();
            currentDrawing.gameObject.name = "rain";
            currentDrawing.transform.parent = transform;
        }
    }

    /// <summary>
    /// Returns true only when a new StickmanDrawing was built from the selected save; unchanged
    /// data, meaning an equal lastModified, returns false without touching the player.
    /// </summary>
    public bool LoadStickman() {
        DrawingData data;
        if (_saveGameManager.GetSelectedData(out data, DrawingType.Stickman)) {
            if (data.lastModified == _lastStickman) {
                return false;
            }

            _lastStickman = data.lastModified;
            StickmanDrawing stickman = new GameObject().AddComponent<StickmanDrawing>();
            stickman.name = data.name;
            stickman.gameObject.name = Localization.Get("Stickman");
            stickman.LoadDrawing(data, true);
            Player.instance.SetStickmanDrawing(stickman);
            stickman.Complete();
            // In the intro the stickman is attached without gravity.
            if (!intro) {
                Player.instance.EnableGravity();
            }

            return true;
        }
        return false;
    }

    public void TrySetEvilFriend(EvilFriend evilFriend) {
        if (!_evilFriend) {
            _evilFriend = evilFriend;
            if (!_evilFriend.stickman && _saveGameManager.friends.Count > 0) {
                LoadEvilFriend();
            }
        }
    }

    /// <summary>
    /// Returns whether the friend's stickman was reloaded
    /// </summary>
    public bool LoadEvilFriend() {
        // Nothing to load when no friend is cached or its stickman has been dropped.
        if (!_evilFriend || _evilFriend.stickmanDropped) {
            return false;
        }

        DrawingData data;
        if (_saveGameManager.GetSelectedData(out data, DrawingType.Friend)) {
            // Skips only when the data is unchanged and the friend still has a stickman, so a
            // friend that lost its drawing is rebuilt even from the same save.
            if (data.lastModified == _lastFriend && _evilFriend.stickman) {
                // No Changes
                return false;
            }

            _lastFriend = data.lastModified;
            StickmanDrawing stickman = new GameObject().AddComponent<StickmanDrawing>();
            stickman.name = data.name;
            stickman.gameObject.name = Localization.Get("Stickman");
            stickman.LoadDrawing(data, true);
            _evilFriend.SetStickmanDrawing(stickman);
            // The friend is set not evil with makeEvil raised.
            _evilFriend.evil = false;
            _evilFriend.makeEvil = true;
            stickman.Complete();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true when a key is equipped or kept, false when there is no stickman or no saved
    /// key.
    /// </summary>
    public bool EquipKey(bool force = false) {
        if (!Player.instance.stickman) {
            Debug.LogWarning("Equip called before stickman assigned");
            return false;
        }

        DrawingData data;
        if (_saveGameManager.GetSelectedData(out data, DrawingType.Key)) {
            // Reuse check: when not forced, key is the selected tool, the timestamp matches and
            // the active tool's line count equals the saved one, the current key is kept instead
            // of rebuilt.
            if (!force && 
                _saveGameManager.saveData.selectedTool == ToolType.Key && 
                _lastKey == data.lastModified && 
                Player.instance.activeTool != null) {
                var existing = Player.instance.activeTool as CanvasDrawing;
                if (existing && existing.lines.Count == data.lines.Count) {
                    return true;
                }
            }

            _lastKey = data.lastModified;

            KeyDrawing key = new GameObject().AddComponent<KeyDrawing>();
            key.name = data.name;
            key.gameObject.name = Localization.Get("Key");
            key.LoadDrawing(data, false);
            Player.instance.Equip(key);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Switching to the key unequips the current tool first; if no key is saved, the sketchbook is
    /// set to the key tab and a blank key drawing opens with no back button.
    /// </summary>
    public void ToggleKey(GameObject sender) {
        if (_saveGameManager.saveData.selectedTool != ToolType.Key) {
            Player.instance.Unequip();
            if (!EquipKey()) {
                UISketchbook.instance.SelectKey();
                NewSketchbookDrawing(DrawingType.Key, 0, false);
            }
        } else {
            // Pressing the active tool's toggle unequips it and saves the game data.
            Player.instance.Unequip();
            _saveGameManager.SaveGameData();
        }
    }

    /// <summary>
    /// Same reuse rules as EquipKey, using the pickaxe timestamp and ToolType.Pickaxe.
    /// </summary>
    public bool EquipPickaxe(bool force = false) {
        if (!Player.instance.stickman) {
            Debug.LogWarning("Equip called before stickman assigned");
            return false;
        }

        DrawingData data;
        if (_saveGameManager.GetSelectedData(out data, DrawingType.Pickaxe)) {
            if (!force && 
                _saveGameManager.saveData.selectedTool == ToolType.Pickaxe && 
                _lastPickaxe == data.lastModified && 
                Player.instance.activeTool != null) {
                var existing = Player.instance.activeTool as CanvasDrawing;
                if (existing && existing.lines.Count == data.lines.Count) {
                    return true;
                }
            }

            _lastPickaxe = data.lastModified;

            PickaxeDrawing pickaxe = new GameObject().AddComponent<PickaxeDrawing>();
            pickaxe.name = data.name;
            pickaxe.gameObject.name = Localization.Get("Pickaxe");
            pickaxe.LoadDrawing(data, false);
            Player.instance.Equip(pickaxe);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same flow as ToggleKey for the pickaxe.
    /// </summary>
    public void TogglePickaxe(GameObject sender) {
        if (_saveGameManager.saveData.selectedTool != ToolType.Pickaxe) {
            Player.instance.Unequip();
            if (!EquipPickaxe()) {
                UISketchbook.instance.SelectPickaxe();
                NewSketchbookDrawing(DrawingType.Pickaxe, 0, false);
            }
        } else {
            Player.instance.Unequip();
            _saveGameManager.SaveGameData();
        }
    }

    /// <summary>
    /// Same reuse rules as EquipKey, using the sword timestamp and ToolType.Sword.
    /// </summary>
    public bool EquipSword(bool force = false) {
        if (!Player.instance.stickman) {
            Debug.LogWarning("Equip called before stickman assigned");
            return false;
        }

        DrawingData data;
        if (_saveGameManager.GetSelectedData(out data, DrawingType.Sword)) {
            if (!force && 
                _saveGameManager.saveData.selectedTool == ToolType.Sword && 
                _lastSword == data.lastModified && 
                Player.instance.activeTool != null) {
                var existing = Player.instance.activeTool as CanvasDrawing;
                if (existing && existing.lines.Count == data.lines.Count) {
                    return true;
                }
            }

            _lastSword = data.lastModified;

            SwordDrawing sword = new GameObject().AddComponent<SwordDrawing>();
            sword.name = data.name;
            sword.gameObject.name = Localization.Get("Sword");
            sword.LoadDrawing(data, false);
            Player.instance.Equip(sword);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same flow as ToggleKey for the sword.
    /// </summary>
    public void ToggleSword(GameObject sender) {
        if (_saveGameManager.saveData.selectedTool != ToolType.Sword) {
            Player.instance.Unequip();
            if (!EquipSword()) {
                UISketchbook.instance.SelectSword();
                NewSketchbookDrawing(DrawingType.Sword, 0, false);
            }
        } else {
            Player.instance.Unequip();
            _saveGameManager.SaveGameData();
        }
    }

    /// <summary>
    /// Unlike SetThickness this requires a current drawing, since it is dereferenced without a
    /// check.
    /// </summary>
    public void SetColor(Color color) {
        selectedColor = color;
        currentDrawing.SetColor(color);
    }

    /// <summary>
    /// Remembers the value even with no drawing active, and applies it only when one exists.
    /// </summary>
    public void SetThickness(float thickness) {
        selectedThickness = thickness;
        if (currentDrawing) {
            currentDrawing.thickness = thickness;
        }
    }

    /// <summary>
    /// Decides whether unlocking a pencil should open a first drawing: the friend always opens a
    /// new evil friend drawing; pickaxe, sword and key do so only when none are saved, e.g. zero
    /// saved swords gives true.
    /// </summary>
    public bool DrawingForNewPencil(DrawingType type) {
        bool newPencil;
        switch (type) {
            case DrawingType.Friend:
                NewEvilFriend();
                return true;
            case DrawingType.Pickaxe:
                newPencil = _saveGameManager.pickaxes.Count <= 0;
                break;
            case DrawingType.Sword:
                newPencil = _saveGameManager.swords.Count <= 0;
                break;
            case DrawingType.Key:
                newPencil = _saveGameManager.keys.Count <= 0;
                break;
            default:
                newPencil = false;
                break;
        }

        // When UISketchbook is missing, no canvas is opened, but the method still returns true for
        // a first pencil.
        if (newPencil && UISketchbook.instance) {
            UISketchbook.instance.currentTab = type;
            NewSketchbookDrawing(type, 0, false);
        }

        return newPencil;
    }

    void OnDestroy() {
        instance = null;
    }

    /// <summary>
    /// Stops the looping sound before playing the line-end clip, so only the one-shot is heard;
    /// requires drawingNoise to be assigned.
    /// </summary>
    public void PlayLineEndSound() {
        drawingNoise.Stop();
        drawingNoise.PlayOneShot(lineEndSound);
    }
}
