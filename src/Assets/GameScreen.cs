/*
 * Coordinates every in-game screen through a static instance set in Awake, so other scripts can
 * switch between the play HUD, drawing screens, sketchbook, puzzle, pause, death and
 * received-drawing screens. Most Show methods first hide the HUD through HideGameUI, and often
 * HideDrawUI, then open one panel and turn on the shared menu background. ShowGameUI reverses
 * this: it closes every overlay and restores the time scale to 1. Time scale is shared state
 * handled by SetTimeScale, the _slowed and _needSlow flags, SlowTime and Update's gradual
 * slowdown. Coroutines delay popups, wait out cutscenes before showing drawings received through
 * SharingService, and capture the screen for sharing.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class GameScreen : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy; other code, including
    /// WaitShowColorBuddyCoroutine, reaches the screen through it, so only one GameScreen should be
    /// live at a time.
    /// </summary>
    public static GameScreen instance;
    public GameObject spinner;
    
    /// <summary>
    /// Toggled as a group alongside the built-in bars by StartHidden, EnableUI, HideGameUI and
    /// ShowGameUI; each entry must be non-null because the loops call SetActive without checking.
    /// </summary>
    public GameObject[] otherGameUI;
    
    private UIHeartBar _heartBar;
    private UIDrawBar _drawBar;
    public UIDrawControls drawControls;
    
    public Minimap miniMap;
    
    public UIPauseMenu pauseMenu;
    public UIDeathMenu deathMenu;
    public UIPanel snapModePause;
    public TweenPosition pauseButton;
    public TweenPosition miniMapButton;
    public GameObject menuBackground;
    
    private UIPencilBar _pencilBar;
    private UIInventoryBar _inventoryBar;
    
    private UIWhiteFlash _whiteFlash;
    
    public UIFirstCollectDropDown firstPuzzlePopup;
    public UIFirstCollectDropDown firstColorPopup;
    public UIFirstCollectDropDown firstHeartPopup;
    public UIFirstCollectDropDown firstPencilPopup;
    
    public UIExplainShareDropDown explainShareDropDown;
    
    public UIButton sketchbookButton;
    
    public UIWidget skipCutsceneButton;
    
    public GameObject errorPopup;
    
    public UI2DSprite vignette;
    
    /// <summary>
    /// While true, Update eases Time.timeScale down toward _slowTimeScale; while false, Update
    /// snaps any reduced scale back to 1. Only SetTimeScale(1) clears it.
    /// </summary>
    private bool _slowed;
    /// <summary>
    /// Floor for the drawing slowdown; because Update subtracts a whole frame step, the last step
    /// can land slightly below this value.
    /// </summary>
    private float _slowTimeScale = .33f;

    private bool _adShowing;
	/// <summary>
	/// Set when SlowTime starts and cleared by SetTimeScale(1), so a return to normal speed during
	/// SlowTime's half-second wait cancels the pending slowdown.
	/// </summary>
	private bool _needSlow;

    private bool _quit;
    
    
    /// <summary>
    /// HideGameUI clears this and ShowGameUI sets it; Start reads it to decide whether to refresh
    /// the bar buttons.
    /// </summary>
    public bool gameUIVisible = true;

    public UIHeartBar heartBar{
        get{
            return _heartBar;
        }
    }
    
    void Awake()
    {
        // With this off, Unity pauses the player loop when the app loses focus; OnApplicationPause
        // then opens the pause menu.
        Application.runInBackground = false;
		
        instance = this; 
        // Only reparents when the loader exists and has a parent, putting this screen in the same
        // part of the hierarchy as the loader.
        if(GameScreenLoader.instance && GameScreenLoader.instance.transform.parent)
        {
            transform.parent = GameScreenLoader.instance.transform.parent;
        }
        // Any of these lookups can return null when the child is absent. ShowDrawUI and HideDrawUI
        // use _drawBar without a null check, so both need a UIDrawBar child.
        _heartBar = GetComponentInChildren<UIHeartBar>(); //could be in a gameslevel prefab
        _drawBar = GetComponentInChildren<UIDrawBar>();
        _pencilBar = GetComponentInChildren<UIPencilBar>();
        _inventoryBar = GetComponentInChildren<UIInventoryBar>();
        _whiteFlash = GetComponentInChildren<UIWhiteFlash>();
        
        // A reference assigned in the inspector wins; the child search is only a fallback.
        if(!drawControls)
        {
            drawControls = GetComponentInChildren<UIDrawControls>();
        }
        
        // GetComponentInChildren skips inactive objects, so the button is switched on just long
        // enough to set the upper-cased localized label, then off until ShowSkipCutscenButton.
        if(skipCutsceneButton != null)
        {
            skipCutsceneButton.gameObject.SetActive(true);
            var text = skipCutsceneButton.GetComponentInChildren<UILabel>();
            text.text = Localization.Get("Skip").ToUpperInvariant();
            skipCutsceneButton.gameObject.SetActive(false);
        }

        // Only the "show" and "hide" states change _adShowing; any other ad state leaves it as it
        // was.
        Heyzap.HZInterstitialAd.AdDisplayListener adListener = delegate (string adState, string adTag) {
            if(adState == "hide")
            {
                _adShowing = false;
            }
            else if(adState == "show")
            {
                _adShowing = true;
            }
        };
            
        Heyzap.HZInterstitialAd.SetDisplayListener( adListener );
    }
    
    // Use this for initialization
    void Start () {
        
        if(menuBackground != null)
        {
            menuBackground.SetActive(false);
        }
        
        if(!pauseMenu)
        {
            pauseMenu = FindObjectOfType<UIPauseMenu>();
        }
        
        if(spinner != null)
        {
            spinner.SetActive(false);
        }
        
        // && binds tighter than ||, so the refresh runs when gameUIVisible is true and there is no
        // Letterbox, or whenever Letterbox.instance.startHidden is true.
        if(gameUIVisible && !Letterbox.instance || Letterbox.instance.startHidden)
        {
            RefreshGameUI();
        }

        // The sketchbook button stays hidden until the sketchbook is collected, except in DLC
        // where it always stays.
        if(sketchbookButton != null && !SaveGameManager.instance.saveData.sketchbookCollected && !DLCManager.instance.isDLC)
        {
            sketchbookButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Marks the game slowed so Update starts easing time down, and starts SlowTime, which
    /// re-applies the flag after half a second unless drawing is prevented. It also hides the walk
    /// target and cancels the player's current action while the draw bar is up.
    /// </summary>
    public void ShowDrawUI(DrawingType drawingType)
    {
        _slowed = true;        
        StartCoroutine(SlowTime());
        UISketchbook.instance.Hide();
        HideGameUI();
        _drawBar.Show(drawingType);
        
        if(WalkTarget.instance)
        {
            WalkTarget.instance.gameObject.SetActive(false);
        }
        if(Player.instance)
        {
            Player.instance.CancelAction();
        }
    }

    /// <summary>
    /// Freezes time completely with scale 0, except during the intro, where the scale is left
    /// alone. The vignette switched off here is restored by HideDrawUI. backAvailable is passed
    /// straight to UICanvasDraw.
    /// </summary>
    public void ShowCanvasDrawUI(DrawingType drawingType, bool backAvailable = true) {
        if (vignette != null) {
            vignette.gameObject.SetActive(false);
        }

	    if (!DrawingManager.instance.intro)
	    {
		    SetTimeScale(0f);
	    }

        if (UISketchbook.instance) {
            UISketchbook.instance.Hide(true);
        }
        HideGameUI();
        UICanvasDraw.instance.Show(drawingType, backAvailable);
        menuBackground.SetActive(false);
    }

    /// <summary>
    /// Switches off every HUD element, including the draw bar, draw controls, name dropdown and
    /// canvas. EnableUI is the counterpart, although it keeps the inventory bar off until the
    /// sketchbook is collected or in DLC.
    /// </summary>
    public void StartHidden()
    {
        if(_inventoryBar != null) _inventoryBar.gameObject.SetActive(false);
        
        if(sketchbookButton != null) sketchbookButton.gameObject.SetActive(false);
        
        if(drawControls != null) drawControls.gameObject.SetActive(false);
        if(_drawBar != null) _drawBar.gameObject.SetActive(false);
        if(_pencilBar != null) _pencilBar.gameObject.SetActive(false);


        if(_heartBar != null) _heartBar.gameObject.SetActive(false);


        if(pauseButton != null) pauseButton.gameObject.SetActive(false);
        if(miniMapButton != null) miniMapButton.gameObject.SetActive(false);

        if (UINameDropDown.instance)
        {
            UINameDropDown.instance.background.gameObject.SetActive(false);
            UINameDropDown.instance.gameObject.SetActive(false);
        }

        if (UICanvasDraw.instance)
        {
            UICanvasDraw.instance.Hide();
        }

        if(otherGameUI != null)
        {
            for(int i = 0; i < otherGameUI.Length; i++)
            {
                otherGameUI[i].SetActive(false);
            }
        }
    }
    
    public void EnableUI()
    {
        // Without a collected sketchbook outside DLC, the inventory bar is left in whatever state
        // it was.
        if (_inventoryBar != null)
        {
            if (SaveGameManager.instance.saveData.sketchbookCollected || DLCManager.instance.isDLC)
            {
                _inventoryBar.gameObject.SetActive(true);
            }
        }

        if(sketchbookButton != null) sketchbookButton.gameObject.SetActive(true);
        
        if(drawControls != null) drawControls.gameObject.SetActive(true);
        if(_drawBar != null) _drawBar.gameObject.SetActive(true);
        if(_pencilBar != null) _pencilBar.gameObject.SetActive(true);

        if(_heartBar != null) _heartBar.gameObject.SetActive(true);
        

        if(pauseButton != null) pauseButton.gameObject.SetActive(true);
        if(miniMapButton != null) miniMapButton.gameObject.SetActive(true);

        if(UISketchbook.instance != null)
        {
            UISketchbook.instance.gameObject.SetActive(true);
        }


        if(otherGameUI != null)
        {
            for(int i = 0; i < otherGameUI.Length; i++)
            {
                otherGameUI[i].SetActive(true);
            }
        }
        // Refreshing last makes the pencil and inventory buttons match the current save data once
        // they are active again.
        RefreshGameUI();
    }
    
    /// <summary>
    /// Requires drawBar and drawControls to be set. The canvas and the name dropdown are only
    /// hidden when they report themselves visible.
    /// </summary>
    public void HideDrawUI()
    {
        
        _drawBar.Hide();
        if (vignette != null) {
            vignette.gameObject.SetActive(true);
        }
        if (UICanvasDraw.instance && UICanvasDraw.instance.visible) {
            UICanvasDraw.instance.Hide();
        }

	    if (UINameDropDown.instance && UINameDropDown.instance.visible)
	    {
		    UINameDropDown.instance.Hide();
        }
	    drawControls.Hide();
    }
    
    /// <summary>
    /// Unlike StartHidden, the pencil bar uses its own Hide, and the pause and minimap buttons
    /// tween out with PlayReverse instead of being deactivated, so ShowGameUI can tween them back
    /// with PlayForward. The draw bar and draw controls are not touched here.
    /// </summary>
    public void HideGameUI()
    {
        gameUIVisible = false;
        if(_inventoryBar != null) _inventoryBar.gameObject.SetActive(false);
        if(sketchbookButton != null)sketchbookButton.gameObject.SetActive(false);
        if(_pencilBar != null) _pencilBar.Hide();

        if(_heartBar != null) _heartBar.gameObject.SetActive(false);
        
        if(pauseButton != null) pauseButton.PlayReverse();
        if(miniMapButton != null) miniMapButton.PlayReverse();

        if(otherGameUI != null)
        {
            for(int i = 0; i < otherGameUI.Length; i++)
            {
                otherGameUI[i].SetActive(false);
            }
        }
    }
    
    public void RefreshGameUI()
    {
        if(_pencilBar != null) _pencilBar.RefreshButtons();
        if(_inventoryBar != null) _inventoryBar.RefreshButtons();
    }
    
    /// <summary>
    /// Runs ShowAd only when the full game is not unlocked, fullDrawnBelowUnlocked is set or this
    /// is not DLC, and more than five minutes of UTC time have passed since lastAdShown. For
    /// example, with the last ad 4 minutes ago, nothing happens.
    /// </summary>
    public void TryShowAd(float wait = 0f)
    {
        if(!SaveGameManager.instance.purchaseData.fullGameUnlocked)
        {
            if(SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked || !DLCManager.instance.isDLC)
            {
                if(DateTime.UtcNow - SaveGameManager.instance.saveData.lastAdShown > TimeSpan.FromMinutes(5))
                {
                    StartCoroutine(ShowAd(wait));
                }
            }
        }
    }
    
    /// <summary>
    /// Counts unscaled time so the wait still advances while the time scale is 0. For example, with
    /// wait 2 it yields frame by frame until the accumulated real time reaches 2 seconds.
    /// </summary>
    private IEnumerator ShowAd(float wait)
    {
        var start = wait;
        wait = 0f;
        while(wait < start)
        {
            wait += Time.unscaledDeltaTime;
            yield return null;
        }
    }

    public void ShowGameUI()
    {
        
        gameUIVisible = true;
        // Going through SetTimeScale also clears _slowed and _needSlow, so neither Update nor a
        // pending SlowTime slows time again.
        if(Time.timeScale != 1) SetTimeScale(1f);
        
        if(menuBackground != null)
        {
            menuBackground.SetActive(false);
        }
        
        
        if (UISketchbook.instance && UISketchbook.instance.visible)
        {
            UISketchbook.instance.Hide();
        }
        
        if (UIReceiveDrawingScreen.instance && UIReceiveDrawingScreen.instance.visible)
        {
            UIReceiveDrawingScreen.instance.Hide();
        }

        if (UIPuzzle.instance)
        {
            UIPuzzle.instance.Hide();
        }

        if (deathMenu)
        {
            deathMenu.Hide();
        }

        if(pauseMenu)
        {
            pauseMenu.Hide(false);
        }
        
        if(pauseButton != null) pauseButton.PlayForward();
        if(miniMapButton != null) miniMapButton.PlayForward();

        // Because this calls HideDrawUI, ShowGameUI has the same need for a draw bar and draw
        // controls.
        HideDrawUI();
        
        
        // The same gate as Start and EnableUI: the inventory bar and sketchbook button only return
        // once the sketchbook is collected, or in DLC.
        if(SaveGameManager.instance.saveData.sketchbookCollected || DLCManager.instance.isDLC)
        {
            if (_inventoryBar != null) _inventoryBar.gameObject.SetActive(true);
            if (sketchbookButton != null) sketchbookButton.gameObject.SetActive(true);
        }
        
        if(_pencilBar != null) _pencilBar.Show();
        
        if(_heartBar != null) _heartBar.gameObject.SetActive(true);
        
        if(otherGameUI != null)
        {
            for(int i = 0; i < otherGameUI.Length; i++)
            {
                otherGameUI[i].SetActive(true);
            }
        }
    }
    
    /// <summary>
    /// Selections made in the sketchbook are equipped before the HUD comes back.
    /// </summary>
    public void HideSketchbook(GameObject sender = null)
    {
        DrawingManager.instance.EquipSelections();
        ShowGameUI();
    }

    public void HidePuzzle() {
        ShowGameUI();
    }
    
    public void ShowSketchbookTutorial() {
        HideDrawUI();
        HideGameUI();
            
        UISketchbook.instance.ShowTutorial();
        
        menuBackground.SetActive(true);
    }

    /// <summary>
    /// The first time, outside DLC, players with more than one level unlocked skip the tutorial,
    /// and the saved flag stops this check from repeating. Everyone else gets the tutorial instead
    /// of the sketchbook, and the flag is not set on that path.
    /// </summary>
    public void ShowSketchbook(int page = -1)
    {
	    if (!SaveGameManager.instance.saveData.sketchbookTutorialShown && !DLCManager.instance.isDLC)
	    {
            if(SaveGameManager.instance.saveData.levelsUnlocked > 1)
            {
                SaveGameManager.instance.saveData.sketchbookTutorialShown = true;
                SaveGameManager.instance.SaveGameData();
            }
            else
            {
                ShowSketchbookTutorial();
	            return;
            }
        }
        
        HideDrawUI();
        HideGameUI();
        
        // Requires UICanvasDraw.instance to exist; unlike elsewhere, it is not null-checked here.
        UICanvasDraw.instance.Hide();
        
        if (UIPuzzle.instance)
        {
            UIPuzzle.instance.Hide();
        }
        
        UISketchbook.instance.Show(page);

        menuBackground.SetActive(true);
    }
    
    
    /// <summary>
    /// Follows the same steps as ShowSketchbook without the tutorial gate, opening directly on the
    /// given tab and page.
    /// </summary>
    public void ShowSketchbookAtTab(DrawingType tab, int page = -1)
    {
        HideDrawUI();
        HideGameUI();
        
        UICanvasDraw.instance.Hide();
        if (UIPuzzle.instance)
        {
            UIPuzzle.instance.Hide();
        }
        UISketchbook.instance.Show(tab, page);

        menuBackground.SetActive(true);
    }

    public void ShowPuzzle()
    {
        HideDrawUI();
        HideGameUI();
        
        UICanvasDraw.instance.Hide();
        UISketchbook.instance.Hide();

      
        UIPuzzle.instance.Show();

        menuBackground.SetActive(true);
    }

    public void ShowPauseMenu()
    {
        HideGameUI();

        // While the pause menu is active in the hierarchy, Update's time-scale easing is skipped.
        pauseMenu.Show();
        
        menuBackground.SetActive(true);
    }
	
	public void ShowMiniMap()
    {
        if(miniMap)
        {
             HideGameUI();

            miniMap.Show();

            menuBackground.SetActive(true);
        }
    }
    
    public void ShowDeathMenu(DamageSource source)
    {
        HideGameUI();

        deathMenu.Show(source);

        menuBackground.SetActive(true);
	    // Runs after the death screen is up; any ad path waits 2 unscaled seconds first.
	    TryShowAd(2f);
    }

    /// <summary>
    /// Ignored during the intro unless the drawing is a dev drawing, and does nothing when there is
    /// no UIReceiveDrawingScreen. Otherwise every other overlay is closed before the receive screen
    /// opens.
    /// </summary>
    public void ShowRecieveDrawing(DrawingData drawing, bool devDrawing = false, bool shareReward = false)
    {
	    if (!devDrawing && DrawingManager.instance.intro)
	    {
		    return;
	    }

        if(UIReceiveDrawingScreen.instance != null)
        {
            HideDrawUI();
            HideGameUI();

            if (pauseMenu)
            {
                pauseMenu.Hide(false);
            }

            if (UINameDropDown.instance)
            {
                UINameDropDown.instance.Hide();
            }
            if (UICanvasDraw.instance)
            {
                UICanvasDraw.instance.Hide();
            }
            if (UISketchbook.instance)
            {
                UISketchbook.instance.Hide();
            }

            menuBackground.SetActive(true);
            UIReceiveDrawingScreen.instance.Show(drawing, devDrawing, shareReward);
        }
    }

    public void HidePauseMenu()
    {
        pauseMenu.Hide(true);
    }

    public void Update()
    {
        // Easing only runs while a pause menu exists but is inactive and time is not frozen at 0,
        // so a pause or canvas-draw freeze is never overridden.
        if(pauseMenu != null && !pauseMenu.gameObject.activeInHierarchy && Time.timeScale != 0)
		{
			
			
			if(_slowed && Time.timeScale > _slowTimeScale)
			{
				// Subtracts scaled frame time: at scale 1 and 60 fps the first step removes about
				// 0.0167, and each later step is smaller as the scale drops. It stops once the
				// scale is at or below the floor.
				Time.timeScale -= Time.deltaTime;
			}
			else if(!_slowed && Time.timeScale < 1)
			{
				Time.timeScale = 1;
			}

        }
        
        // The drawing is consumed right away through UseDrawing, so later frames do not start a
        // second coroutine for it. During the intro it stays pending until the intro ends.
        if(SharingService.instance.recievedDrawing && !DrawingManager.instance.intro)
        {
            SharingService.instance.UseDrawing();

	        StartCoroutine(WaitShowRecieveDrawing());
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so each wait here stalls while the time scale is 0. After
    /// the first wait it closes the pause menu, its settings and the sketchbook, restoring scale 1.
    /// It then waits out any cutscene and shows the drawing held by SharingService.
    /// </summary>
    public IEnumerator WaitShowRecieveDrawing()
    {
        yield return new WaitForSeconds(2f);
        if (pauseMenu)
        {
            if (pauseMenu.settingsMenu.visible)
            {
                pauseMenu.settingsMenu.Hide();
            }
            pauseMenu.Hide(false);
            SetTimeScale(1f);
        }

        if (UISketchbook.instance && UISketchbook.instance.visible)
        {
            UISketchbook.instance.Hide();
            SetTimeScale(1f);
        }

        //hasn't initialized yet
        if (MainCamera.instance)
        {
	        yield return new WaitForSeconds(1f);
            // Checks the cutscene flag once per second until it clears.
            while (MainCamera.instance.inCutscene)
            {
	            yield return new WaitForSeconds(1f);
            }
        }
        else
        {
	        yield return new WaitForSeconds(2f);
        }
        
        ShowRecieveDrawing(SharingService.instance.drawing);
    }
    
    /// <summary>
    /// After half a second it sets _slowed again, unless the camera is preventing drawing or
    /// SetTimeScale(1) cleared _needSlow in the meantime. Requires MainCamera.instance.
    /// </summary>
    private IEnumerator SlowTime()
    {
        _needSlow = true;
        yield return new WaitForSeconds(0.5f);
	    if (!MainCamera.instance.preventDrawing && _needSlow)
	    {
		    _slowed = true;
	    }
    }
    
    public void ShowSpinner()
    {
        if(spinner != null)
        {
            spinner.SetActive(true);
        }
        else
        {
            Debug.LogError("WARNING: No Spinner in GameScreen");
        }
    }
    
    public void HideSpinner()
    {
        if(spinner != null)
        {
            spinner.SetActive(false);
        }
        else
        {
            Debug.LogError("WARNING: No Spinner in GameScreen");
        }
    }

    /// <summary>
    /// Only a value of exactly 1 clears the slowdown flags. Setting 0 leaves them as they are, so
    /// if the scale is later made non-zero some other way, Update resumes easing toward the floor.
    /// </summary>
    public void SetTimeScale(float newTimeScale)
    {
        if (newTimeScale == 1)
        {
            _slowed = false;
            _needSlow = false;
        }
        Time.timeScale = newTimeScale;
    }
    
    void OnDestroy()
    {
        //this stops the Memory Error crash on exit
        instance = null;
        
    }

    public void WaitShowColorBuddyPopup()
    {
        StartCoroutine(WaitShowColorBuddyCoroutine());
    }
    
    private IEnumerator WaitShowColorBuddyCoroutine()
    {
        // Scaled delay, so the popup waits while time is frozen.
        yield return new WaitForSeconds(.75f);
        GameScreen.instance.firstColorPopup.Show();
    }

    public void SkipCutscene () {
        MainCamera.instance.SkipCutscene();
        HideSkipCutscenButton();
    }

    public void ShowSkipCutscenButton(float delay) {
        StartCoroutine(WaitShowSkipCutscene(delay));
    }

	/// <summary>
	/// The total delay is half a second plus the given delay, both in scaled time;
	/// skipCutsceneButton must be assigned.
	/// </summary>
	private IEnumerator WaitShowSkipCutscene(float delay)	{
		yield return new WaitForSeconds(.5f);	
		yield return new WaitForSeconds(delay);
        skipCutsceneButton.gameObject.SetActive(true);
	}

    public void HideSkipCutscenButton() {
        if (skipCutsceneButton != null) {
            skipCutsceneButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only acts when the dropdown exists. It resets hasShared, marks sharing as explained, saves,
    /// then passes the drawing type and index to the dropdown before showing it after 0.75 unscaled
    /// seconds.
    /// </summary>
    public void ShowShareExplaination(DrawingType drawingType, int index)
    {
        if (explainShareDropDown != null)
        {
            SaveGameManager.instance.saveData.hasShared = false;
            SaveGameManager.instance.saveData.sharingExplained = true;
            SaveGameManager.instance.SaveGameData();
            explainShareDropDown.drawingIndex = index;
            explainShareDropDown.drawingType = drawingType;
            StartCoroutine(WaitShowShareExplanation());
        }
    }

    /// <summary>
    /// Marks the first share as done and saves before the 4-second scaled wait. It then shows a
    /// randomly chosen uncollected dev stickman as a dev drawing with the share reward.
    /// </summary>
    public IEnumerator FirstTimeShare()
    {
        SaveGameManager.instance.saveData.hasShared = true;
        SaveGameManager.instance.SaveGameData();
        
        yield return new WaitForSeconds(4.0f); //wait until drawing screen is hidden
        
        // Copies the dev stickmen names and drops the ones already collected; List.Remove removes
        // the first match and ignores names that are not in the list.
        var cutCharacters = new List<string>(Constants.DevStickmen);
        for (var i = 0; i < SaveGameManager.instance.saveData.collectedSecretStickmen.Count; i++)
        {
            cutCharacters.Remove(SaveGameManager.instance.saveData.collectedSecretStickmen[i]);
        }
        // Random.Range with ints excludes the maximum; for example, with 3 names left the index is
        // 0, 1 or 2.
        var index = cutCharacters[UnityEngine.Random.Range(0, cutCharacters.Count)];
        // The name doubles as the asset path under DevStickmenData and, below, as the drawing's
        // name.
        var file = Epic2AssetBundleManager.AssetBundleManager.Load<TextAsset>("DevStickmenData/" + index);
        var data = file.text;
        DrawingData drawing = (DrawingData) JsonConvert.DeserializeObject<DrawingData>(data);
        drawing.name = index;

        ShowRecieveDrawing(drawing, true, true);
    }
    
    /// <summary>
    /// Shows the drawing as a dev drawing without the share reward, and only when its name is not
    /// already among the collected secret stickmen.
    /// </summary>
    public void GiveSecretStickman(TextAsset file)
    {
        var data = file.text;
        var drawing = (DrawingData) JsonConvert.DeserializeObject<DrawingData>(data);
        if (!SaveGameManager.instance.saveData.collectedSecretStickmen.Contains(drawing.name))
        {
            ShowRecieveDrawing(drawing, true);    
        }
    }

    /// <summary>
    /// Counts unscaled time so the 0.75-second delay also passes while the game is paused or
    /// frozen.
    /// </summary>
    public IEnumerator WaitShowShareExplanation()
    {
        var elapsed = 0f;
        while (elapsed < .75f)
        {
            elapsed += Time.unscaledDeltaTime;
            yield return null;
        }

        explainShareDropDown.Show();
    }

    public IEnumerator CaptureScreen()
    {
        // Waiting for the end of the frame lets rendering finish before ReadPixels copies the
        // whole screen into an RGB24 texture; Apply uploads it before it goes to ShareService.
        yield return new WaitForEndOfFrame();
        var screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenShot.Apply();
        ShareService.instance.screenShot = screenShot;
    }

    /// <summary>
    /// The sketchbook is deactivated while the popup shows. HideErrorPopup reactivates it whenever
    /// it exists, whether or not it was active before.
    /// </summary>
    public void ShowErrorPopup()
    {
        if (UISketchbook.instance)
        {
            UISketchbook.instance.gameObject.SetActive(false);
        }
        
        if (errorPopup)
        {
            errorPopup.SetActive(true);
        }
    }
    
    public void HideErrorPopup()
    {
        if (UISketchbook.instance)
        {
            UISketchbook.instance.gameObject.SetActive(true);
        }
        
        if (errorPopup)
        {
            errorPopup.SetActive(false);
        }
    }

    /// <summary>
    /// Copies the three timings into the flash component and triggers it; without a UIWhiteFlash
    /// child nothing happens.
    /// </summary>
    public void WhiteFlash(float fadeIn = 1, float whiteTime = 1, float fadeOut = 1)
    {
        if (_whiteFlash)
        {
            _whiteFlash.fadeInTime = fadeIn;
            _whiteFlash.whiteTime = whiteTime;
            _whiteFlash.fadeOutTime = fadeOut;
            _whiteFlash.Flash();
        }
    }

    /// <summary>
    /// Runs the same steps on focus loss and on return. When time is not frozen and no cutscene is
    /// playing, it cancels any drawing in progress and opens the pause menu, unless the death menu
    /// is visible.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (pauseMenu != null && Time.timeScale != 0)
        {
            if (!MainCamera.instance || !MainCamera.instance.inCutscene)
            {
                if (DrawingManager.instance && DrawingManager.instance.currentDrawing)
                {
                    DrawingManager.instance.CancelCurrentDrawing(gameObject);
                }
                if (!deathMenu || !deathMenu.visible) //don't show if you just died
                {
                    ShowPauseMenu();
                }
            }
        }
    }

    /// <summary>
    /// Opens the overlay and, under the same conditions as OnApplicationPause, the pause menu. It
    /// does not cancel a drawing or check the death menu.
    /// </summary>
    public void ShowSnapModePause()
    {
        if (snapModePause)
        {
            snapModePause.gameObject.SetActive(true);
            if (pauseMenu != null && Time.timeScale != 0)
            {
                if (!MainCamera.instance || !MainCamera.instance.inCutscene)
                {
                    ShowPauseMenu();
                }
            }
        }
    }

    public void HideSnapModePause()
    {
        if (snapModePause)
        {
            snapModePause.gameObject.SetActive(false);
        }
    }

    public void Hint()
    {
        // Opens the community page through FileService.
        FileService.instance.OpenUrl("http://community.sketchgame.example/");
    }
}
