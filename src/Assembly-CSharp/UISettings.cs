/*
 * Drives a slide-in settings panel that edits the shared save data for volume, graphics level and
 * language, and changes screen resolution and fullscreen directly. Show and Hide run the panel's
 * position tween forward or backward, and TweenFinished finishes whichever direction was playing,
 * using _hiding to tell them apart. Volume, language and graphics edits take effect at once but
 * only set flags. Saving to disk and pushing the graphics level to the quality manager wait until
 * Hide starts a close. A close requested before the panel is fully open is held until the opening
 * tween ends.
 */
using System.Collections;
using UnityEngine;

public class UISettingsMenu : MonoBehaviour {

    public bool showing = false;
    public bool opening = false;
    public UISlider sfxSlider;
    public UISlider musicSlider;
    public UILabel graphicsLabel;
    public UILabel resolutionLabel;
    public UILabel languageLabel;
    public GameObject fullScreenX;
    public UILabel version;
    public GameObject graphicsLeft;
    public GameObject graphicsRight;
    public GameObject standAloneSettings;
    public GameObject mobileSettings;

    /// <summary>
    /// True only between a Hide that starts the reverse tween and the TweenFinished that ends it;
    /// it tells TweenFinished which direction just completed.
    /// </summary>
    private bool _hiding = false;
    private bool _skipPauseMenu = false;
    private bool _visible = true;
    private TweenPosition _tweenPosition;
    private UIPauseMenu _pauseScreen;
    /// <summary>
    /// Read from the singleton when this component is constructed, so it refers to whatever
    /// instance exists at that moment.
    /// </summary>
    private readonly SaveGameManager _saveGameManager = SaveGameManager.instance;
    private QualityManager _qualityManager;
    /// <summary>
    /// needSetQuality and needToSave are consumed by Hide when a close actually starts; needToHide
    /// records a Hide that arrived before the panel was fully shown.
    /// </summary>
    private bool needSetQuality = false;
    private bool needToSave = false;
    private bool needToHide = false;

    private Resolution[] _resolutions;
    private int _currentResolution;

    /// <summary>
    /// Order matters: _currentLanguage indexes this array and is stored in save data as that index,
    /// and each entry is assigned to Localization.language.
    /// </summary>
    private string[] _languages = { "English", "Chinese", "French", "German", "Italian", "Korean", "Portuguese", "Russian", "Spanish", "Traditional Chinese" };
    private int _currentLanguage;

    public bool visible {
        get {
            return _visible;
        }
    }

    void Awake() {
        // On the title screen the panel starts out hidden, so visible reports false until Show
        // runs.
        if (TitleScreenManager.instance) {
            _visible = false;
        }
        _tweenPosition = GetComponent<TweenPosition>();
        // The tween is started only by Show and Hide.
        _tweenPosition.enabled = false;
        _pauseScreen = FindObjectOfType<UIPauseMenu>();
        _qualityManager = FindObjectOfType<QualityManager>();
        if (version) {
            version.text = "1.2.0.10";
        }
    }

    void Start() {
        sfxSlider.value = _saveGameManager.saveData.soundVolume; // since saveGame is completely loaded on Awake, we need to wait till here to display the settings
        musicSlider.value = _saveGameManager.saveData.musicVolume;
        // Sets the graphics label and the arrow buttons from the saved level.
        SyncGraphicsUI();

        if (standAloneSettings) {
            standAloneSettings.SetActive(true);
        }

        if (mobileSettings) {
            // Only the standalone controls are kept; the mobile group is destroyed outright.
            DestroyImmediate(mobileSettings);
        }

        _resolutions = Screen.resolutions;
        // Picks the list entry matching the current screen size; if none matches,
        // _currentResolution stays 0 and the label keeps its previous text.
        for (int i = 0; i < _resolutions.Length; i++) {
            if (_resolutions[i].width == Screen.currentResolution.width && _resolutions[i].height == Screen.currentResolution.height) {
                _currentResolution = i;
                Resolution nextRes = _resolutions[_currentResolution];
                resolutionLabel.text = nextRes.width + "x" + nextRes.height;
                break;
            }
        }

        fullScreenX.SetActive(Screen.fullScreen);


        _currentLanguage = SaveGameManager.instance.saveData.currentLanguage;
        SetLanguage();
    }

    public void Show() {
        _visible = true;
        opening = true;
        if (GameScreen.instance) {
            GameScreen.instance.SetTimeScale(0);
        }
        _hiding = false;
        gameObject.SetActive(true);
        // tweenFactor runs from 0 when hidden to 1 when fully shown; the show sound plays only if
        // the panel is less than halfway out, so reopening a nearly open panel stays silent.
        if (_tweenPosition.tweenFactor < 0.5f) {
            UISoundController.instance.PlayMenuShowSound(0);
        }
        _tweenPosition.PlayForward();
    }

    public void Hide(bool skipPauseMenu = false) {
        _visible = false;
        _skipPauseMenu = skipPauseMenu;
        // While the tween is short of fully shown, the close is parked in needToHide;
        // TweenFinished then calls Hide again with the default argument, so _skipPauseMenu ends up
        // false.
        if (_tweenPosition.tweenFactor < 1f) {
            needToHide = true;
        }
        else {
            // Pending changes are applied only here, once per close: the quality manager gets the
            // saved level and the save data is written once, however many edits were made.
            if (needSetQuality) {
                needSetQuality = false;
                if (_qualityManager) {
                    _qualityManager.graphicsLevel = _saveGameManager.saveData.graphicsLevel;
                }
            }
            if (needToSave) {
                needToSave = false;
                _saveGameManager.SaveGameData();
            }
            _hiding = true;
            if (_tweenPosition.tweenFactor > 0.5f) {
                UISoundController.instance.PlayMenuHideSound(0.5f);
            }
            _tweenPosition.PlayReverse();
        }
    }

    public void TweenFinished() {
        if (_hiding) {
            showing = false;
            // After a close, the pause menu reopens unless the Hide that started the close asked
            // to skip it.
            if (_pauseScreen && !_skipPauseMenu) {
                _pauseScreen.Show();
            }
            _hiding = false;
            gameObject.SetActive(false);
        }
        else {
            showing = true;
            opening = false;
            // Runs the close that Hide parked while the panel was still opening.
            if (needToHide) {
                needToHide = false;
                Hide();
            }
        }
    }

    public void UpdateMusicVolume() {
        _saveGameManager.saveData.musicVolume = musicSlider.value;
        if (MusicController.instance) {
            MusicController.instance.SetVolume(_saveGameManager.saveData.musicVolume);
        }
        needToSave = true;
    }

    public void UpdateSoundVolume() {
        _saveGameManager.saveData.soundVolume = sfxSlider.value;
        // The effects volume is applied through the global listener volume.
        AudioListener.volume = _saveGameManager.saveData.soundVolume;
        needToSave = true;
    }

    public void NextResolution() {
        // Wraps forward: with 5 resolutions, index 4 goes to 0.
        _currentResolution = (_currentResolution + 1) % _resolutions.Length;
        Resolution nextRes = _resolutions[_currentResolution];
        Screen.SetResolution(nextRes.width, nextRes.height, Screen.fullScreen);
        resolutionLabel.text = nextRes.width + "x" + nextRes.height;
    }

    public void PreviousResolution() {
        // C# % keeps the sign of the dividend, so with 5 resolutions index 0 gives -1 here and the
        // check below turns it into 4.
        _currentResolution = (_currentResolution - 1) % _resolutions.Length; // because of negative numbers
        if (_currentResolution < 0) {
            _currentResolution += _resolutions.Length;
        }
        Resolution nextRes = _resolutions[_currentResolution];
        Screen.SetResolution(nextRes.width, nextRes.height, Screen.fullScreen);
        resolutionLabel.text = nextRes.width + "x" + nextRes.height;
    }

    public void NextLanguage() {
        needToSave = true;
        // With the 10 languages, index 9 wraps to 0.
        _currentLanguage = (_currentLanguage + 1) % _languages.Length;
        SetLanguage();

    }

    public void PreviousLanguage() {
        needToSave = true;
        _currentLanguage = (_currentLanguage - 1) % _languages.Length; // because of negative numbers
        if (_currentLanguage < 0) {
            _currentLanguage += _languages.Length;
        }
        SetLanguage();
    }

    public void ToggleFullscreen() {
        // Keeps the selected size and flips only the fullscreen flag.
        Resolution nextRes = _resolutions[_currentResolution];
        Screen.SetResolution(nextRes.width, nextRes.height, !Screen.fullScreen);
        StartCoroutine(ToggleX());
    }

    /// <summary>
    /// Reads Screen.fullScreen one frame later, because Unity applies the change from SetResolution
    /// after the call rather than during it.
    /// </summary>
    IEnumerator ToggleX() {
        yield return null;
        fullScreenX.SetActive(Screen.fullScreen);
    }

    public void IncreaseGraphicsSetting() {
        // Clamped at Ultra; the new level goes only into save data here and reaches the quality
        // manager on Hide.
        if (_saveGameManager.saveData.graphicsLevel < GraphicsLevel.Ultra) {
            _saveGameManager.saveData.graphicsLevel++;
        }
        SyncGraphicsUI();
        needToSave = true;
        needSetQuality = true;
    }

    public void DecreaseGraphicsSetting() {
        if (_saveGameManager.saveData.graphicsLevel > GraphicsLevel.VeryLow) {
            _saveGameManager.saveData.graphicsLevel--;
        }
        SyncGraphicsUI();
        needToSave = true;
        needSetQuality = true;
    }

    private void SyncGraphicsUI() {
        if (graphicsLabel) {
            graphicsLabel.text = Localization.Get(_saveGameManager.saveData.graphicsLevel.ToString()).ToUpperInvariant();
        }
        // Each arrow is hidden at its end of the range, so only directions that can still change
        // the level are shown.
        if (_saveGameManager.saveData.graphicsLevel > GraphicsLevel.VeryLow) {
            graphicsLeft.SetActive(true);
        } else {
            graphicsLeft.SetActive(false);
        }
        if (_saveGameManager.saveData.graphicsLevel < GraphicsLevel.Ultra) {
            graphicsRight.SetActive(true);
        } else {
            graphicsRight.SetActive(false);
        }
    }

    public void SetLanguage() {
        // Writes the index into save data but does not set needToSave; the methods that change the
        // language set it themselves.
        SaveGameManager.instance.saveData.currentLanguage = _currentLanguage;
        Localization.language = _languages[_currentLanguage];
        if (languageLabel) {
            switch (Localization.language) {
                case "English":
                    languageLabel.text = "ENGLISH";
                    break;
                case "Chinese":
                    languageLabel.text = "中文";
                    break;
                case "French":
                    languageLabel.text = "FRANÇAIS";
                    break;
                case "German":
                    languageLabel.text = "DEUTSCH";
                    break;
                case "Italian":
                    languageLabel.text = "ITALIANO";
                    break;
                case "Korean":
                    languageLabel.text = "한국어";
                    break;
                case "Portuguese":
                    languageLabel.text = "PORTUGUÊS";
                    break;
                case "Russian":
                    languageLabel.text = "РУССКИЙ";
                    break;
                case "Spanish":
                    languageLabel.text = "ESPAÑOL";
                    break;
                case "Traditional Chinese":
                    languageLabel.text = "繁體中文";
                    break;
                default:
                    languageLabel.text = Localization.language.ToUpperInvariant();
                    break;
            }
        }
        // The graphics label text comes from Localization, so it is refreshed in the new language.
        if (graphicsLabel) {
            graphicsLabel.text = Localization.Get(_saveGameManager.saveData.graphicsLevel.ToString()).ToUpperInvariant();
        }

        // Lets the title screen redo its own texts when it is present.
        if (TitleScreenManager.instance) {
            TitleScreenManager.instance.SetText();
        }
    }
}
