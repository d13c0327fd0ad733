using UnityEngine;

/* UIReceiveDrawingScreen shows a drawing the player was given: one shared with them through a link, a secret developer
stickman found in a level, or the stickman given as thanks for sharing. Keep stores it in the first free sketchbook slot
of its type (a secret stickman is also marked as collected, so it is never given twice); a shared drawing may be declined.
In the game, the game stands still while the screen is open and its UI comes back when it closes. */
public class UIReceiveDrawingScreen : UITweenScreen
{
	public static UIReceiveDrawingScreen instance;

	public UIDrawing preview;
	public UILabel nameLabel;
	public UILabel typeLabel;
	public GameObject receivedTitle;
	public GameObject secretTitle;
	public GameObject rewardTitle;
	public GameObject declineButton;

	private DrawingData _drawing;
	private bool _devDrawing;

	protected override void Awake()
	{
		base.Awake();
		instance = this;
	}

	void Start()
	{
		if(!visible)
		{
			gameObject.SetActive(false);
		}
	}

	public void Show(DrawingData drawing, bool devDrawing = false, bool shareReward = false)
	{
		_drawing = drawing;
		_devDrawing = devDrawing;
		Open(true);

		if(receivedTitle != null) receivedTitle.SetActive(!devDrawing);
		if(secretTitle != null) secretTitle.SetActive(devDrawing && !shareReward);
		if(rewardTitle != null) rewardTitle.SetActive(devDrawing && shareReward);
		if(declineButton != null) declineButton.SetActive(!devDrawing);

		if(nameLabel != null)
		{
			nameLabel.text = string.IsNullOrEmpty(drawing.name) ? string.Empty : drawing.name.ToUpperInvariant();
		}
		if(typeLabel != null)
		{
			typeLabel.text = Localization.Get(drawing.type.ToString()).ToUpperInvariant();
		}
		if(preview != null && drawing.lines != null)
		{
			preview.LoadDrawing(drawing);
		}

		SlideIn();
	}

	public void Keep()
	{
		if(!visible || _hiding)
		{
			return;
		}

		var saveGameManager = SaveGameManager.instance;
		if(saveGameManager.SaveDrawingToFirstAvailable(_drawing) < 0)
		{
			Debug.LogWarning("UIReceiveDrawingScreen: a " + _drawing.type + " drawing has no sketchbook slots to be kept in");
		}
		if(_devDrawing && !string.IsNullOrEmpty(_drawing.name) && !saveGameManager.saveData.collectedSecretStickmen.Contains(_drawing.name))
		{
			saveGameManager.saveData.collectedSecretStickmen.Add(_drawing.name);
			saveGameManager.SaveGameData();
		}
		Close();
	}

	public void Decline()
	{
		Close();
	}

	private void Close()
	{
		Hide();
		if(GameScreen.instance)
		{
			GameScreen.instance.ShowGameUI();
		}
	}

	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}
}
