using UnityEngine;

public class NewGameMenu : MonoBehaviour {
    public UILabel newGameWarning;

    // DLC
    public GameObject hardCoreToggle; // only visible for DLC 
    public GameObject hardCoreToggleCheck; // Code changes this part only, since the menu orig. toggle will just be reused

    private bool _hiding;
    private TweenPosition _tweenPosition;
    private bool _dlc;
    private bool _dlcHardcoreToggle;

    void Awake () {
        _tweenPosition = GetComponent<TweenPosition>();
    }

    /// <summary>
    /// The hardcore choice is kept across Show calls. Its check mark is only shown in DLC mode.
    /// </summary>
    public void Show (bool dlc) {
        _dlc = dlc; // true if under DLC settings

        // DLC hardcore toggle.
        hardCoreToggle.gameObject.SetActive (_dlc);
        hardCoreToggleCheck.SetActive (_dlc && _dlcHardcoreToggle);

        newGameWarning.text = _dlc == false ? Localization.Get("NewGameWarning") : Localization.Get("DLCNewGameWarning").ToUpperInvariant();
        _hiding = false;
        gameObject.SetActive(true);
        // The sound plays only when the menu is mostly hidden, so showing an already visible menu
        // stays silent.
        if (_tweenPosition.tweenFactor < 0.5f)
            UISoundController.instance.PlayMenuShowSound(0f);
        _tweenPosition.PlayForward();

        if (TitleScreenManager.instance)
            TitleScreenManager.instance.OnMenuShow();
    }

    public void Hide () {
        _hiding = true;
        // This mirrors Show: the sound plays only when the menu is mostly visible.
        if (_tweenPosition.tweenFactor > 0.5f)
            UISoundController.instance.PlayMenuHideSound(0f);
        _tweenPosition.PlayReverse();
    }

    public void TweenFinished () {
        // This is called after both tween directions; only a finished hide deactivates the menu.
        if (_hiding) {
            _hiding = false;
            gameObject.SetActive(false);
        }
    }

    public void NewGame () {
        if (_dlc == false) {
            SaveGameManager.instance.NewGame();
            SceneLoader.Load("Intro");
        }
        else
            DLCNewGame();
    }

    // DLC Content
    // Hardcore toggle for DLC save files
    public void ToggleDLCHarcore () {
        _dlcHardcoreToggle = !_dlcHardcoreToggle;
        hardCoreToggleCheck.SetActive(_dlcHardcoreToggle);
    }

    /// <summary>
    /// The old DLC data is replaced with a fresh object. The hardcore flag is set before saving so
    /// it is stored with the new file before the scene loads.
    /// </summary>
    public void DLCNewGame () { // This will start a new save file file, loads a loading scene, and loads the DLC progression scene
        SaveGameManager.instance.drawnBelowData = new DrawnBelowData();
        SaveGameManager.instance.drawnBelowData.isHardCore = _dlcHardcoreToggle;
        SaveGameManager.instance.SaveGameData();
        UnityEngine.SceneManagement.SceneManager.LoadScene("DLCLoadingScreen");
    }   
}
