/*
 * Runs the sketchbook panel, where the drawings of each DrawingType are browsed eight slots per
 * page and can be selected, copied, deleted, edited and shared. Show reads the remembered tab,
 * sets the time scale to 0 through GameScreen, slides the panel in with a TweenPosition and fills
 * the entry widgets. Hide plays the tween in reverse, and TweenFinished then deactivates the panel
 * or, if the done button flagged it, loads level select. Drawings and each type's selected slot
 * live in SaveGameManager, while page, currentTab, _selectedEntry and _copyMode belong to the
 * panel. RefreshPage must follow any page change so that entry slot numbers and the arrow buttons
 * match it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UISketchbook : MonoBehaviour
{
    public static UISketchbook instance;

    /// <summary>
    /// Starts true and is set true again by Show; it turns false only when a hide tween finishes.
    /// </summary>
    public bool visible
    {
        get { return _visible; }
    }

    /// <summary>
    /// Awake puts the tween at factor 0, so hidden is true before the first Show; a panel partway
    /// through its slide is not hidden.
    /// </summary>
    public bool hidden
    {
        get { return _tweenPosition.tweenFactor == 0;}
    }

    /// <summary>
    /// Zero-based page; page p shows slots p*8 through p*8+7, so page 2 covers slots 16 to 23.
    /// </summary>
    public int page;
    public DrawingType currentTab;

    public StickmanType stickmanType;

    public UISketchbookTab friendTab;
    public UISketchbookTab keyTab;
    public UISketchbookTab pickaxeTab;
    public UISketchbookTab stickmanTab;
    public UISketchbookTab swordTab;
    public UIButton previousButton;
    public UIButton nextButton;
    public UIButton doneButton;

    /// <summary>
    /// Rebuilt in Start from every child entry, inactive ones included; list order decides which
    /// slot each entry shows.
    /// </summary>
    public List<UISketchBookEntry> entries;
    public UIButton[] toolButtons;
    public UIDropDown shareDropDown;

    public AudioClip deleteSuccess;
    public AudioClip deleteFail;
    public AudioClip copyOn;
    public AudioClip copyOff;

    public TweenScale shareBounce;

    /// <summary>
    /// Set by Hide so that repeated calls do nothing, and so that TweenFinished acts only after a
    /// reverse tween.
    /// </summary>
    private bool _hiding;
    private TweenPosition _tweenPosition;
    private bool _visible = true;
    /// <summary>
    /// Slot that the edit, delete, copy and new-drawing actions use.
    /// </summary>
    private short _selectedEntry;
    /// <summary>
    /// While true, the next tap on an entry copies the selected drawing into that slot instead of
    /// selecting it.
    /// </summary>
    private bool _copyMode;
    private bool _levelSelectOnHide;
    private bool _keyCollected;
    private bool _swordCollected;
    private bool _pickaxeCollected;
    private UIConfirmDeleteDropDown _confirmDeleteDropDown;

    /// <summary>
    /// Captured when the component is constructed, before Awake runs, so SaveGameManager.instance
    /// has to be set by then.
    /// </summary>
    private readonly SaveGameManager _saveGameManager = SaveGameManager.instance;
    /// <summary>
    /// ShowTutorial and EndTutorial swap these two lists: one is active while the other is
    /// inactive.
    /// </summary>
    public List<GameObject> realUI;
    public List<GameObject> tutorialUI;
    public GameObject background;
    private bool _tutorial;


    /// <summary>
    /// Puts the tween at its closed start and disables it, so nothing moves until Show calls
    /// PlayForward.
    /// </summary>
    private void Awake()
    {
        instance = this;
        _tweenPosition = GetComponent<TweenPosition>();
        _tweenPosition.tweenFactor = 0;
        _tweenPosition.enabled = false;
        _confirmDeleteDropDown = GetComponentInChildren<UIConfirmDeleteDropDown>();
    }

    private void Start()
    {
        // Done always hides through GameScreen; in the SketchbookLevel scene a second handler also
        // flags that the finished hide should lead to level select.
        UIEventListener.Get(doneButton.gameObject).onClick += GameScreen.instance.HideSketchbook;
        if (SceneManager.GetActiveScene().name == "SketchbookLevel")
        {
            UIEventListener.Get(doneButton.gameObject).onClick += sender => _levelSelectOnHide = true;
        }
        entries = new List<UISketchBookEntry>(GetComponentsInChildren<UISketchBookEntry>(true));
        RefreshPage();
    }

    /// <summary>
    /// Previous is shown on every page except the first. Next stays on while a drawing lies past
    /// this page; otherwise it shows only if the empty slot found is also past it. Example: on page
    /// 0 with slots 0–7 used, the highest used slot 7 is below 8 and the empty slot 8 is not, so
    /// Next appears and leads to a blank page.
    /// </summary>
    public void RefreshPage()
    {
        previousButton.gameObject.SetActive(page != 0);
        var nextActive = true;
        if (_saveGameManager.GetMaxNonEmptySlot(currentTab) < (page + 1) * 8)
        {
            nextActive = (_saveGameManager.GetFirstEmptySlot(currentTab) >= (page + 1) * 8);
        }
        nextButton.gameObject.SetActive(nextActive);

        // Numbers the entries consecutively from page*8 in list order; on page 3 the eight entries
        // get slots 24 to 31.
        short index = (short) (page*8);
        foreach (var entry in entries)
        {
            entry.index = index;
            index++;
        }

        SetEntries();
    }

    /// <summary>
    /// Stores the tab in save data first, because the other Show overload reads currentTab from
    /// there.
    /// </summary>
    public void Show(DrawingType tab, int openToPage = -1)
    {
        SaveGameManager.instance.saveData.selectedSketchbookTab = tab;
        Show(openToPage);
    }

    /// <summary>
    /// Saves game data only the first time the tutorial is shown. It opens the panel with the
    /// tutorial widgets in place of the real ones and plays no sound; it fills no tabs or entries,
    /// which is left to EndTutorial.
    /// </summary>
    public void ShowTutorial()
    {
        GameScreen.instance.SetTimeScale(0);
        if (!SaveGameManager.instance.saveData.sketchbookTutorialShown)
        {
            SaveGameManager.instance.saveData.sketchbookTutorialShown = true;
            SaveGameManager.instance.SaveGameData();
        }
        _tutorial = true;

        _visible = true;
        _hiding = false;
        gameObject.SetActive(true);
        _tweenPosition.PlayForward();
        foreach (GameObject g in tutorialUI)
        {
            g.gameObject.SetActive(true);
        }
        foreach (GameObject g in realUI)
        {
            g.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Swaps the widgets back, then does the filling that Show would have done; RefreshTabs runs
    /// first because it sets the collected flags that SetEntries uses for locking.
    /// </summary>
    public void EndTutorial()
    {
        _tutorial = false;

        foreach (GameObject g in realUI)
        {
            g.gameObject.SetActive(true);
        }
        foreach (GameObject g in tutorialUI)
        {
            g.gameObject.SetActive(false);
        }

        RefreshTabs();
        SetTabs();
        SetEntries();
        MatchPageToSelected();

        // The share button bounces only after sharing has been explained and before the player has
        // shared anything.
        shareBounce.enabled = SaveGameManager.instance.saveData.sharingExplained && !SaveGameManager.instance.saveData.hasShared;
    }

    /// <summary>
    /// The key, sword and pickaxe tabs appear when their type has a saved drawing or its pencil has
    /// been collected. Without the pencil a tab is faded to 0.45 alpha, and SetEntries locks its
    /// entries. The stickman and friend tabs are not touched here.
    /// </summary>
    public void RefreshTabs()
    {

        _keyCollected = DLCManager.instance.collectedPencils.Contains(DrawingType.Key);
        _swordCollected = DLCManager.instance.collectedPencils.Contains(DrawingType.Sword);
        _pickaxeCollected = DLCManager.instance.collectedPencils.Contains(DrawingType.Pickaxe);

        if (_saveGameManager.keys.Count > 0 || _keyCollected)
        {
            keyTab.gameObject.SetActive(true);
            keyTab.SetAlpha(_keyCollected ? 1f : .45f);
        }
        else
        {
            keyTab.gameObject.SetActive(false);
        }

        if (_saveGameManager.swords.Count > 0 || _swordCollected)
        {
            swordTab.gameObject.SetActive(true);
            swordTab.SetAlpha(_swordCollected ? 1f : .45f);
        }
        else
        {
            swordTab.gameObject.SetActive(false);
        }

        if (_saveGameManager.pickaxes.Count > 0 || _pickaxeCollected)
        {
            pickaxeTab.gameObject.SetActive(true);
            pickaxeTab.SetAlpha(_pickaxeCollected ? 1f : .45f);
        }
        else
        {
            pickaxeTab.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// An openToPage above 0 jumps straight to that page; 0 and the default -1 both go to the page
    /// that holds the selected drawing.
    /// </summary>
    public void Show(int openToPage = -1)
    {
        GameScreen.instance.SetTimeScale(0);

        currentTab = SaveGameManager.instance.saveData.selectedSketchbookTab;
        
        _keyCollected = DLCManager.instance.collectedPencils.Contains(DrawingType.Key);
        _swordCollected = DLCManager.instance.collectedPencils.Contains(DrawingType.Sword);
        _pickaxeCollected = DLCManager.instance.collectedPencils.Contains(DrawingType.Pickaxe);
        
        _visible = true;
        _hiding = false;
        gameObject.SetActive(true);

        // SetEntries here uses the old page; RefreshPage or MatchPageToSelected below fill the
        // entries again for the final page.
        SetTabs();
        SetEntries();

        // The show sound plays only when the panel was mostly closed, so showing a panel that is
        // already out stays quiet.
        if (_tweenPosition.tweenFactor < 0.5f)
            UISoundController.instance.PlayMenuShowSound();
        _tweenPosition.PlayForward();

        if (openToPage > 0)
        {
            page = openToPage;
            RefreshPage();
        }
        else
        {
            MatchPageToSelected();
        }


        // Same tab visibility rule as RefreshTabs, using the collected flags read above.
        if (_saveGameManager.keys.Count > 0 || _keyCollected)
        {
            keyTab.gameObject.SetActive(true);
            keyTab.SetAlpha(_keyCollected ? 1f : .45f);
        }
        else
        {
            keyTab.gameObject.SetActive(false);
        }

        if (_saveGameManager.swords.Count > 0 || _swordCollected)
        {
            swordTab.gameObject.SetActive(true);
            swordTab.SetAlpha(_swordCollected ? 1f : .45f);
        }
        else
        {
            swordTab.gameObject.SetActive(false);
        }

        if (_saveGameManager.pickaxes.Count > 0 || _pickaxeCollected)
        {
            pickaxeTab.gameObject.SetActive(true);
            pickaxeTab.SetAlpha(_pickaxeCollected ? 1f : .45f);
        }
        else
        {
            pickaxeTab.gameObject.SetActive(false);
        }

        shareBounce.enabled = SaveGameManager.instance.saveData.sharingExplained && !SaveGameManager.instance.saveData.hasShared;
    }

    /// <summary>
    /// Calls made while a hide is pending are ignored; the sound plays only if skipSound is false
    /// and the panel was more than half out.
    /// </summary>
    public void Hide(bool skipSound = false)
    {
        if (!_hiding)
        {
            _hiding = true;

            if (!skipSound && _tweenPosition.tweenFactor > 0.5f)
                UISoundController.instance.PlayMenuHideSound();
            _tweenPosition.PlayReverse();
        }
    }

    /// <summary>
    /// Each tab selector ends copy mode, so a copy never crosses types, and then jumps to the page
    /// that holds that type's selected drawing.
    /// </summary>
    public void SelectKey()
    {
        _copyMode = false;
        currentTab = DrawingType.Key;

        SetTabs();
        MatchPageToSelected();
    }

    public void SelectPickaxe()
    {
        _copyMode = false;
        currentTab = DrawingType.Pickaxe;

        SetTabs();
        MatchPageToSelected();
    }

    public void SelectSword()
    {
        _copyMode = false;
        currentTab = DrawingType.Sword;

        SetTabs();
        MatchPageToSelected();
    }

    public void SelectStickman()
    {
        _copyMode = false;
        currentTab = DrawingType.Stickman;

        SetTabs();
        MatchPageToSelected();
    }

    public void SelectFriend()
    {
        _copyMode = false;
        currentTab = DrawingType.Friend;
        SetTabs();
        MatchPageToSelected();
    }

    /// <summary>
    /// The page is the selected slot divided by 8 in integer math, so slot 19 gives page 2; a tab
    /// matching no case leaves the selection at 0 and the page at 0.
    /// </summary>
    public void MatchPageToSelected()
    {
        var selected = 0;
        switch (currentTab)
        {
            case DrawingType.Key:
                selected = _saveGameManager.saveData.selectedKey;
                break;
            case DrawingType.Pickaxe:
                selected = _saveGameManager.saveData.selectedPickaxe;
                break;
            case DrawingType.Sword:
                selected = _saveGameManager.saveData.selectedSword;
                break;
            case DrawingType.Stickman:
                selected = _saveGameManager.saveData.selectedStickman;
                break;
            case DrawingType.Friend:
                selected = _saveGameManager.saveData.selectedFriend;
                break;
        }
        page = selected / 8;
        RefreshPage();
    }

    /// <summary>
    /// Saves game data only when the remembered tab actually changes, so picking the same tab again
    /// writes nothing.
    /// </summary>
    private void SetTabs()
    {
        keyTab.ToggleSelected(currentTab == DrawingType.Key);
        stickmanTab.ToggleSelected(currentTab == DrawingType.Stickman);
        swordTab.ToggleSelected(currentTab == DrawingType.Sword);
        pickaxeTab.ToggleSelected(currentTab == DrawingType.Pickaxe);
        friendTab.ToggleSelected(currentTab == DrawingType.Friend);
        if (SaveGameManager.instance.saveData.selectedSketchbookTab != currentTab)
        {
            SaveGameManager.instance.saveData.selectedSketchbookTab = currentTab;
            SaveGameManager.instance.SaveGameData();
        }
    }

    /// <summary>
    /// Both drawing actions use _selectedEntry as last set by SetEntries or TrySelectEntry.
    /// </summary>
    public void StartNewDrawing()
    {
        DrawingManager.instance.NewSketchbookDrawing(currentTab, _selectedEntry);
    }

    public void EditSelection()
    {
        DrawingManager.instance.EditSketchbookDrawing(currentTab, _selectedEntry);
    }

    /// <summary>
    /// Deleting is offered only when the type holds more than one drawing, so the last drawing of a
    /// type cannot be removed; otherwise the fail sound plays and no dialog opens.
    /// </summary>
    public void ShowDeleteConfirm()
    {
        var okToDelete = false;
        switch (currentTab)
        {
            case DrawingType.Stickman:
                okToDelete = (_saveGameManager.stickmen.Count > 1);
                break;
            case DrawingType.Friend:
                okToDelete = (_saveGameManager.friends.Count> 1);
                break;
            case DrawingType.Pickaxe:
                okToDelete = (_saveGameManager.pickaxes.Count > 1);
                break;
            case DrawingType.Key:
                okToDelete = (_saveGameManager.keys.Count > 1);
                break;
            case DrawingType.Sword:
                okToDelete = (_saveGameManager.swords.Count > 1);
                break;
        }

        if (okToDelete)
        {
            background.SetActive(true);
            _confirmDeleteDropDown.Show(_saveGameManager.GetData(currentTab, _selectedEntry));
        }else
        {
            NGUITools.PlaySound(deleteFail);
        }
    }

    /// <summary>
    /// Deletes before closing the dialog; the dialog and background close whether or not
    /// DeleteDrawing succeeded.
    /// </summary>
    public void DeleteConfirm()
    {
        DeleteSelection();
        background.SetActive(false);
        _confirmDeleteDropDown.Hide();
    }

    public void DeleteCancel()
    {
        background.SetActive(false);
        _confirmDeleteDropDown.Hide();
    }

    /// <summary>
    /// After a successful delete the page moves only if the selected slot reported by
    /// SaveGameManager is now off this page. For example, slot 5 while on page 1 (slots 8–15) moves
    /// to page 0, and the clamp keeps the page from going below 0.
    /// </summary>
    public void DeleteSelection()
    {
        if (_saveGameManager.DeleteDrawing(currentTab, _selectedEntry))
        {
            var index = _saveGameManager.GetIndexOfSelected(currentTab);
            if (index < page * 8 || index >= (page + 1) * 8)
            {
                page = (short)Mathf.Clamp(index / 8, 0, short.MaxValue);
            }
            RefreshPage();
            NGUITools.PlaySound(deleteSuccess);
        }
        else
        {
            NGUITools.PlaySound(deleteFail);
        }
    }





    public void ShareClicked()
    {
        background.SetActive(true);
        shareDropDown.Show();
    }

    public void HideShareDropDown()
    {
        background.SetActive(false);
        shareDropDown.Hide();
    }

    /// <summary>
    /// Stops the bounce and resets its scale before sharing; the achievement is granted when the
    /// share starts, not when it completes.
    /// </summary>
    public void ShareSelection()
    {
        Debug.Log("ShareSelection");
        shareBounce.gameObject.transform.localScale = Vector3.one;
        shareBounce.enabled = false;
        StartCoroutine(ShareSelectionAsync());
        AchievementService.instance.EarnAchievement(GameAchievement.ShareADrawing);
    }




    public void ShareSelectionWithCommunity()
    {
        Debug.Log("ShareSelectionWithCommunity");
        shareBounce.gameObject.transform.localScale = Vector3.one;
        shareBounce.enabled = false;
        StartCoroutine(ShareSelectionCommunityAsync());
        AchievementService.instance.EarnAchievement(GameAchievement.ShareADrawing);
    }

    /// <summary>
    /// The share call runs only after GameScreen's capture coroutine has ended.
    /// </summary>
    public IEnumerator ShareSelectionAsync()
    {
        yield return StartCoroutine(GameScreen.instance.CaptureScreen());
        ShareService.instance.ShareScreenShot(currentTab, null);
    }
    public IEnumerator ShareSelectionCommunityAsync()
    {
        yield return StartCoroutine(GameScreen.instance.CaptureScreen());
        ShareService.instance.ShareScreenShotToCommunity(currentTab, null);
    }

    /// <summary>
    /// Appends the current tab's enum name as the gallery filter value, for example Sword.
    /// </summary>
    public void VisitCommunity()
    {
        FileService.instance.OpenUrl("http://gallery.sketchgallery.example/?filter=" + currentTab);
    }

    public void ShareException(System.Exception exc)
    {
        GameScreen.instance.ShowErrorPopup();
    }

    /// <summary>
    /// Toggles copy mode and redraws the entries so the selection marker turns green in copy mode
    /// and red outside it.
    /// </summary>
    public void CopyMode()
    {
        _copyMode = !_copyMode;
        NGUITools.PlaySound(_copyMode ? copyOn : copyOff);
        SetEntries();
    }

    /// <summary>
    /// Next is capped at short.MaxValue and Previous at 0; both then renumber the entries through
    /// RefreshPage.
    /// </summary>
    public void NextPage()
    {
        page = (short)Mathf.Clamp(page + 1, 0, short.MaxValue);
        RefreshPage();
    }

    public void PreviousPage()
    {
        page = (short)Mathf.Clamp(page - 1, 0, short.MaxValue);
        RefreshPage();
    }

    /// <summary>
    /// In copy mode the tapped slot receives a copy of the selected drawing and copy mode ends. The
    /// tapped slot becomes the selection whether or not the copy worked, and drawing data is saved
    /// only when it did.
    /// </summary>
    public void TrySelectEntry(short index)
    {
        if (_copyMode)
        {
            _copyMode = false;
            if (_saveGameManager.CopyDrawing(currentTab, _selectedEntry, index))
            {
                SaveGameManager.instance.SaveDrawingData();
            }
            else
            {
                NGUITools.PlaySound(deleteFail);
            }
            _selectedEntry = index;
            RefreshPage();
        }
        else
        {
            // Outside copy mode the tap stores the slot as the type's selection in save data,
            // without saving it, and marks that slot; an empty slot opens the editor for a new
            // drawing there.
            _selectedEntry = index;

            bool openEditor = false;
            switch (currentTab)
            {
                case DrawingType.Key:
                    _saveGameManager.saveData.selectedKey = index;
                    openEditor = !_saveGameManager.keys.ContainsKey(index);
                    break;
                case DrawingType.Pickaxe:
                    _saveGameManager.saveData.selectedPickaxe = index;
                    openEditor = !_saveGameManager.pickaxes.ContainsKey(index);
                    break;
                case DrawingType.Sword:
                    _saveGameManager.saveData.selectedSword = index;
                    openEditor = !_saveGameManager.swords.ContainsKey(index);
                    break;
                case DrawingType.Stickman:
                    _saveGameManager.saveData.selectedStickman = index;
                    openEditor = !_saveGameManager.stickmen.ContainsKey(index);
                    break;
                case DrawingType.Friend:
                    _saveGameManager.saveData.selectedFriend = index;
                    openEditor = !_saveGameManager.friends.ContainsKey(index);
                    break;
            }

            for (var i = 0; i < entries.Count; i++)
            {
                var entry = entries[i];
                if (entry.index == index)
                {
                    entry.selected.gameObject.SetActive(true);
                    // This branch runs only with copy mode off, so the marker is red.
                    entry.selected.color = _copyMode ? Color.green : Color.red;
                }
                else
                {
                    entry.selected.gameObject.SetActive(false);
                }
            }
            
            if (openEditor)
            {
                DrawingManager.instance.NewSketchbookDrawing(currentTab, index);
            }
        }
    }

    /// <summary>
    /// Picks the type's drawing dictionary, selected slot and lock state, then walks the entries
    /// with slot numbers from page*8. A locked type (key, sword or pickaxe without its pencil)
    /// hides the tool buttons and shows no selection, but each entry is still loaded or cleared
    /// with the lock passed on. _selectedEntry changes only when the selected slot is on this page
    /// and unlocked.
    /// </summary>
    public void SetEntries()
    {
        Dictionary<short, DrawingData> dictionary = null;
        var selected = 0;
        bool locked = false;

        switch (currentTab)
        {
            case DrawingType.Key:
                dictionary = _saveGameManager.keys;
                selected = _saveGameManager.saveData.selectedKey;
                locked = !_keyCollected;
                break;
            case DrawingType.Pickaxe:
                dictionary = _saveGameManager.pickaxes;
                selected = _saveGameManager.saveData.selectedPickaxe;
                locked = !_pickaxeCollected;
                break;
            case DrawingType.Sword:
                dictionary = _saveGameManager.swords;
                selected = _saveGameManager.saveData.selectedSword;
                locked = !_swordCollected;
                break;
            case DrawingType.Stickman:
                dictionary = _saveGameManager.stickmen;
                selected = _saveGameManager.saveData.selectedStickman;
                break;
            case DrawingType.Friend:
                dictionary = _saveGameManager.friends;
                selected = _saveGameManager.saveData.selectedFriend;
                break;
        }

        // Recounts slots from page*8, which matches the numbering RefreshPage gave the entries
        // only while the page has not changed since.
        var index = (short)(page*8);

        for (int i = 0; i < toolButtons.Length; i++)
        {
            toolButtons[i].gameObject.SetActive(!locked);
        }

        foreach (var entry in entries)
        {
            if (entry.index == selected && !locked)
            {
                entry.selected.gameObject.SetActive(true);
                entry.selected.color = _copyMode ? Color.green : Color.red;
                _selectedEntry = entry.index;
            } else
            {
                entry.selected.gameObject.SetActive(false);
            }
            DrawingData drawingData;
            // Empty slots are cleared so that drawings from the previously shown page do not
            // linger.
            if (dictionary.TryGetValue(index, out drawingData))
            {
                entry.LoadDrawingData(drawingData, locked);
            } else
            {
                entry.ClearDrawing(locked);
            }
            index++;
        }
    }

    /// <summary>
    /// Acts only when a Hide is pending, so the end of a show tween changes nothing.
    /// </summary>
    public void TweenFinished()
    {
        if (_hiding)
        {
            _visible = false;
            _hiding = false;
            if (_levelSelectOnHide)
            {
                StartCoroutine(GoToLevelSelect());
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reports the completed level, publishes the Flash message, waits one second and then loads
    /// the LevelSelect scene.
    /// </summary>
    private IEnumerator GoToLevelSelect()
    {
        AnalyticsService.instance.TrackLevelCompleted();
        Messenger.instance.Publish("Flash", new Message(this));
        yield return new WaitForSeconds(1);
        SceneLoader.Load("LevelSelect");
    }

    /// <summary>
    /// Clears the singleton so it holds no reference to a destroyed panel.
    /// </summary>
    private void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// On resume, reloads the tabs, collected flags and entries while the panel is visible and not
    /// in the tutorial, so it reflects save and pencil data as they stand then.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if (!paused && _visible && !_tutorial)
        {
            RefreshTabs();
            SetEntries();
        }
    }
}
