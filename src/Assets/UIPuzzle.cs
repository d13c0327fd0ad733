using UnityEngine;

/* UIPuzzle is the puzzle-piece screen opened from the game: the puzzle with the pieces the player has collected so far
and how many of them there are. The game stands still while it is open; Done goes back to the game. */
public class UIPuzzle : UITweenScreen
{
	public static UIPuzzle instance;

	// One widget per piece, in PuzzlePieceID order.
	public UIWidget[] pieces = new UIWidget[0];
	public UILabel countLabel;
	public UIButton doneButton;

	protected override void Awake()
	{
		base.Awake();
		instance = this;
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
		Open(true);
		RefreshPieces();
		SlideIn();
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
