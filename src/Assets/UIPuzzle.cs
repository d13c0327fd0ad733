using UnityEngine;

/* UIPuzzle is the puzzle-piece screen opened from the game: the puzzle with the pieces the player has collected so far
and how many of them there are. The game stands still while it is open; Done goes back to the game. */
[RequireComponent(typeof(TweenPosition))]
public class UIPuzzle : MonoBehaviour
{
	public static UIPuzzle instance;

	// One widget per piece, in PuzzlePieceID order.
	public UIWidget[] pieces = new UIWidget[0];
	public UILabel countLabel;
	public UIButton doneButton;
	public bool visible = false;

	private TweenPosition _tweenPosition;
	private bool _hiding = false;

	void Awake()
	{
		instance = this;
		_tweenPosition = GetComponent<TweenPosition>();
		_tweenPosition.enabled = false;
		EventDelegate.Add(_tweenPosition.onFinished, TweenFinished);
	}

	void Start()
	{
		if(doneButton != null)
		{
			UIEventListener.Get(doneButton.gameObject).onClick += Done;
		}
		if(!visible)
		{
			gameObject.SetActive(false);
		}
	}

	public void Show()
	{
		visible = true;
		_hiding = false;
		if(GameScreen.instance)
		{
			GameScreen.instance.SetTimeScale(0f);
		}
		gameObject.SetActive(true);
		RefreshPieces();
		if(_tweenPosition.tweenFactor < 0.5f)
		{
			UISoundController.instance.PlayMenuShowSound();
		}
		_tweenPosition.PlayForward();
	}

	public void Hide()
	{
		if(visible && !_hiding)
		{
			_hiding = true;
			if(_tweenPosition.tweenFactor > 0.5f)
			{
				UISoundController.instance.PlayMenuHideSound();
			}
			_tweenPosition.PlayReverse();
		}
	}

	public void TweenFinished()
	{
		if(_hiding)
		{
			_hiding = false;
			visible = false;
			gameObject.SetActive(false);
		}
	}

	public void RefreshPieces()
	{
		var collected = SaveGameManager.instance.saveData.collectedPuzzlePieces;
		var total = System.Enum.GetValues(typeof(PuzzlePieceID)).Length;
		for(int i = 0; i < pieces.Length && i < total; i++)
		{
			if(pieces[i] != null)
			{
				pieces[i].gameObject.SetActive(collected.Contains((PuzzlePieceID)i));
			}
		}
		if(countLabel != null)
		{
			countLabel.text = collected.Count + "/" + total;
		}
	}

	private void Done(GameObject sender)
	{
		GameScreen.instance.HidePuzzle();
	}

	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}
}
