/*
 * Drawing canvas panel. Show sets the header for the drawing type, arms the colour picker,
 * refreshes the thickness selection, shows a silhouette and guide button only for key, pickaxe and
 * sword, and tweens in. When the show tween finishes, the picker selects the current drawing's
 * line colour and the guide overlay is refreshed. When a hide tween finishes, the panel
 * deactivates. Back cancels the current drawing through DrawingManager.
 */
using UnityEngine;

/* UICanvasDraw manages all of the tools the player uses to draw on the CanvasStandin. */
public class UICanvasDraw : MonoBehaviour 
{
	/// <summary>
	/// This is set in Awake and cleared in OnDestroy.
	/// </summary>
	public static UICanvasDraw instance;
	public UISprite keySprite;
	public UISprite pickaxeSprite;
	public UISprite swordSprite;
	public UISprite keyGuideSprite;
	public UISprite pickaxeGuideSprite;
	public UISprite swordGuideSprite;
	public UILabel headerDraw;
	public UILabel headerA;
	public UILabel headerDrawing;

	private UILineButton _selectedLineButton;
	private ColorPicker _colorPicker;
	private ThicknessButtonPanel _thicknessPanel;
	private TweenPosition _tweenPosition;
	private bool _hiding = false;
	private bool _useFullHeader = true;
	/// <summary>
	/// This starts true and turns false only after a hide tween completes, so it still reads true
	/// while the panel animates out.
	/// </summary>
	private bool _visible = true;

	public GameObject backButton;
	public GameObject guideButton;
	public bool guideActive = false;
	private bool _backAvailable = false;
	
	public bool visible
	{
		get
		{
			return _visible;
		}
	}

	void Awake()
	{
		instance = this;
		_tweenPosition = GetComponent<TweenPosition>();
		// The tween is reset to its start and disabled, so the panel stays in its hidden position
		// until Show plays it.
		_tweenPosition.tweenFactor = 0.0f;
		_tweenPosition.enabled = false;

		// English uses a three-part header of "Draw", "a" and the lowercased type name. Other
		// languages put a single localized "Draw" plus type string in headerDraw and blank the
		// other two labels.
		_useFullHeader = Localization.language == "English";
		if(_useFullHeader)
		{
			if(!headerDrawing)
			{
				// If the label is not assigned, it is looked up by the scene object name
				// "Drawing". GameObject.Find returns null when no such object exists, and the
				// chained GetComponent would then throw.
				headerDrawing = GameObject.Find("Drawing").GetComponent<UILabel>();
			}
			headerDraw.text = Localization.Get("CanvasDraw");
			headerA.text = Localization.Get("CanvasA");
		}
		else
		{
			headerA.text = string.Empty;
			if(!headerDrawing)
			{
				headerDrawing = GameObject.Find("Drawing").GetComponent<UILabel>();
			}
			headerDrawing.text = string.Empty;
		}

		UILineButton[] lineButtons = GetComponentsInChildren<UILineButton>();
		foreach(UILineButton button in lineButtons)
		{
			// Scale tweens on every line button are disabled, so no button pulses at start.
			button.GetComponent<TweenScale>().enabled = false;
		}

		_colorPicker = GetComponentInChildren<ColorPicker>();
		_thicknessPanel = GetComponentInChildren<ThicknessButtonPanel>();
	}

	void Start()
	{
		// Hooking the tween's finish event is what drives both the deactivation after hiding and
		// the colour and guide refresh after showing.
		EventDelegate.Add(_tweenPosition.onFinished, TweenFinished);
	}
	
	public void Show(DrawingType drawingType, bool backAvailable = true)
	{			
		_backAvailable = backAvailable;
		_visible = true;
		if(_useFullHeader)
		{
			headerDrawing.text = Localization.Get(drawingType.ToString()).ToLowerInvariant();
		}
		else
		{
			headerDraw.text = Localization.Get("Draw" + drawingType.ToString());
		}
		_colorPicker.ready = true;
		_thicknessPanel.RefreshSelected();

		// Guide overlays are hidden on every Show and come back only through RefreshGuide once the
		// show tween has finished.
		keyGuideSprite.gameObject.SetActive(false);
		pickaxeGuideSprite.gameObject.SetActive(false);
		swordGuideSprite.gameObject.SetActive(false);
		switch(drawingType)
		{
			case DrawingType.Key:
				guideButton.SetActive(true);
				keySprite.gameObject.SetActive(true);
				pickaxeSprite.gameObject.SetActive(false);
				swordSprite.gameObject.SetActive(false);
				break;
			case DrawingType.Pickaxe:
				guideButton.SetActive(true);
				keySprite.gameObject.SetActive(false);
				pickaxeSprite.gameObject.SetActive(true);
				swordSprite.gameObject.SetActive(false);
				break;
			case DrawingType.Sword:
				guideButton.SetActive(true);
				keySprite.gameObject.SetActive(false);
				pickaxeSprite.gameObject.SetActive(false);
				swordSprite.gameObject.SetActive(true);
				break;
			default:
				guideButton.SetActive(false);
				keySprite.gameObject.SetActive(false);
				pickaxeSprite.gameObject.SetActive(false);
				swordSprite.gameObject.SetActive(false);
				break;
		}
		backButton.SetActive(backAvailable);

		_hiding = false;
		// The object is activated before the tween plays. The sound plays only from a mostly
		// hidden state, so re-showing an open panel is silent.
		gameObject.SetActive(true);
		if(_tweenPosition)
		{
			if(_tweenPosition.tweenFactor < 0.5f)
			{
				UISoundController.instance.PlayMenuShowSound();
			}
			_tweenPosition.PlayForward();
		}
	}

	public void ToggleGuide()
	{
		guideActive = !guideActive;
		RefreshGuide();
	}

	public void RefreshGuide()
	{
		if(!guideActive)
		{
			keyGuideSprite.gameObject.SetActive(false);
			pickaxeGuideSprite.gameObject.SetActive(false);
			swordGuideSprite.gameObject.SetActive(false);
		}
		else if(DrawingManager.instance.currentDrawing)
		{
			switch(DrawingManager.instance.currentDrawing.drawingType)
			{
			case DrawingType.Key:
				keyGuideSprite.gameObject.SetActive(true);
				pickaxeGuideSprite.gameObject.SetActive(false);
				swordGuideSprite.gameObject.SetActive(false);
				break;
			case DrawingType.Pickaxe:
				keyGuideSprite.gameObject.SetActive(false);
				pickaxeGuideSprite.gameObject.SetActive(true);
				swordGuideSprite.gameObject.SetActive(false);
				break;
			case DrawingType.Sword:
				keyGuideSprite.gameObject.SetActive(false);
				pickaxeGuideSprite.gameObject.SetActive(false);
				swordGuideSprite.gameObject.SetActive(true);
				break;
			default:
				keyGuideSprite.gameObject.SetActive(false);
				pickaxeGuideSprite.gameObject.SetActive(false);
				swordGuideSprite.gameObject.SetActive(false);
				break;
			}
		}
	}
	
	public void Hide()
	{
		// The _hiding guard ignores repeated Hide calls until TweenFinished or Show clears it.
		if(!_hiding)
		{
			_hiding = true;
			// The picker is disarmed right away, not at the end of the tween.
			_colorPicker.ready = false;
			keyGuideSprite.gameObject.SetActive(false);
			pickaxeGuideSprite.gameObject.SetActive(false);
			swordGuideSprite.gameObject.SetActive(false);
			if(_tweenPosition)
			{
				if(_tweenPosition.tweenFactor > 0.5f)
				{
					UISoundController.instance.PlayMenuHideSound();
				}

				_tweenPosition.PlayReverse();
			}
		}
	}
	
	public void Back()
	{
		DrawingManager.instance.CancelCurrentDrawing(gameObject);
	}

	public void TweenFinished()
	{
		if(_hiding)
		{
			_visible = false;
			_hiding = false;
			gameObject.SetActive(false);
		}
		else
		{
			// Colour selection waits until the panel is fully shown; with no current drawing, only
			// the guide is refreshed.
			if(DrawingManager.instance.currentDrawing)
			{
				_colorPicker.SelectColor(DrawingManager.instance.currentDrawing.lineColor);
			}
			RefreshGuide();
		}
	}
	
	public void selectLine(UILineButton lineButton)
	{
		// The previously selected button's scale tween is stopped and its scale reset to 1.
		// Selecting the same button again stops its own tween; the newly chosen button's tween is
		// not enabled here.
		if(_selectedLineButton)
		{
			_selectedLineButton.GetComponent<TweenScale>().enabled = false;
			_selectedLineButton.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
		_selectedLineButton = lineButton;
	}

	void OnDestroy()
	{
		instance = null;
	}
}
