using UnityEngine;

/// <summary>
/// Works with three intimidators and a color buddy.
/// If all intimidators are killed before the tree is lit, a secret stickman is given.
/// </summary>
public class PuzzleControllerLevel3Middle : MonoBehaviour {

	public TextAsset easterEgg;
	public ColorBuddy hidingColorBuddy;
	private int _intimidatorsKilled = 0;
	private bool _treeLit = false;

	/// <summary>
	/// Listen for when the tree outside the level is Lit
	/// </summary>
	void Start () {
		Messenger.instance.Subscribe("metaltree",OnMetalTreeMessage);
		Messenger.instance.Subscribe("bushlingevil",OnBushlingEvilMessage);
	}

	private void OnBushlingEvilMessage(Message message)
	{
		// Each "killed" message counts one kill, and so does any direct call to IntimidatorKilled.
		if(message.message == "killed")
		{
			IntimidatorKilled();
		}
	}

	private void OnMetalTreeMessage(Message message)
	{
		if(message.message == "glow")
		{
			_treeLit = true;
			// Only the first "glow" matters. _treeLit never goes back to false.
			Messenger.instance.Unsubscribe("metaltree",OnMetalTreeMessage);
		}
	}

	/// <summary>
	/// Called by intimidator when killed. Increases the killed counter
	/// </summary>
	public void IntimidatorKilled()
	{
		_intimidatorsKilled++;
		// This block runs on the third kill and again on any later kill. The stickman is given
		// only if the tree was not yet lit at that moment.
		if(_intimidatorsKilled >= 3)
		{
			if(!_treeLit)
			{
				GameScreen.instance.GiveSecretStickman(easterEgg);
			}

			// Unity's null check skips a buddy that is unassigned or destroyed.
			if(hidingColorBuddy)
			{
                hidingColorBuddy.Appear();
				//appear the color buddy
			}
		}
	}

	/// <summary>
	/// Unsubscribe from this message
	/// </summary>
	public void OnDestroy()
	{
		if(Messenger.instance)
		{
			Messenger.instance.Unsubscribe("metaltree",OnMetalTreeMessage);
			Messenger.instance.Unsubscribe("bushlingevil",OnBushlingEvilMessage);
		}
	}
}
