/*
 * Singleton panel that asks for a drawing's name. Show sets the drawing type: the current
 * drawing's type with a back button, or Stickman with no back button when there is no current
 * drawing. It then fills the localized title and slides the panel in. Done either saves the intro
 * stickman's name and starts the intro cutscene, or completes the current drawing. Both Back and
 * Done close the panel.
 */
using UnityEngine;

public class UINameDropDown : MonoBehaviour
{
    public static UINameDropDown instance;
    public UISprite background;
    UINameField _drawingName;
    TweenPosition _tweenPosition;
    bool _hiding = false;
    string _nameYourDrawing;
    DrawingType _drawingType;
    public UILabel nameYourDrawingText;
    public GameObject backButton;
    /// <summary>
    /// Starts true and becomes false only after a close tween finishes, so it reads true before the
    /// first Show.
    /// </summary>
    bool _visible = true;
    public bool visible
    {
        get
        {
            return _visible;
        }
    }
    void Awake()
    {
        _tweenPosition = GetComponent<TweenPosition>();
        _tweenPosition.enabled = false;
        _drawingName = GetComponentInChildren<UINameField>();
        instance = this;
        gameObject.SetActive(false);
        // The title template is read once here, so later language changes do not reach it.
        _nameYourDrawing = Localization.Get("NameYourDrawing");
    }
    public void Back()
    {
        UIDrawControls.instance.Show();
        Hide();
    }
    public void Done()
    {
        // In the intro, the selected stickman's saved data takes its name from the player's
        // stickman. It is stored as the player name and saved back to the same slot, and then the
        // cutscene message is published.
        if (DrawingManager.instance.intro && _drawingType == DrawingType.Stickman)
        {
            DrawingData data = SaveGameManager.instance.GetData(_drawingType, SaveGameManager.instance.saveData.selectedStickman);
            data.name = Player.instance.stickman.name;
            SaveGameManager.instance.SetPlayerName(data.name);
            SaveGameManager.instance.SaveDrawing(data, SaveGameManager.instance.saveData.selectedStickman);
            Messenger.instance.Publish("cutscene", new Message(this, "IntroLonelyCutscene"));
        }
        else
        {
            DrawingManager.instance.CompleteCurrentDrawing();
        }
        Hide();
    }
    public void Show()
    {
        _visible = true;
        _drawingType = DrawingType.Stickman;
        if (DrawingManager.instance.currentDrawing)
        {
            _drawingType = DrawingManager.instance.currentDrawing.drawingType;
            backButton.SetActive(true);
        }
        else
        {
            backButton.SetActive(false);
        }
        // The placeholder is replaced before uppercasing, so it must match the template's case.
        nameYourDrawingText.text = _nameYourDrawing.Replace("<DRAWING>", Localization.Get(_drawingType.ToString())).ToUpper();
        _hiding = false;
        gameObject.SetActive(true);
        background.gameObject.SetActive(true);
        _drawingName.OnShow(_drawingType);
        if (_tweenPosition.tweenFactor < 0.5f)
        {
            UISoundController.instance.PlayMenuShowSound(0f);
        }
        _tweenPosition.PlayForward();
    }
    public void Hide()
    {
        // The background goes away at once, even when a close is already underway.
        background.gameObject.SetActive(false);
        if (!_hiding)
        {
            _hiding = true;
            if (_tweenPosition.tweenFactor > 0.5f)
            {
                UISoundController.instance.PlayMenuHideSound(0f);
            }
            _tweenPosition.PlayReverse();
        }
    }
    public void TweenFinished()
    {
        if (_hiding)
        {
            _visible = false;
            _hiding = false;
            gameObject.SetActive(false);
        }
    }
}
