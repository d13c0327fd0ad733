/*
 * Death menu that registers itself with GameScreen and stays inactive until needed. Show pauses
 * time, sets a localized message for the damage source, poses the player's stickman for that death
 * and tweens in. Hide tweens out, and the object deactivates only when that tween finishes.
 * Continue respawns at a checkpoint if a RespawnManager exists; otherwise it defers to the DLC
 * manager or reloads the scene. Both purchase callbacks resume through the DLC manager.
 */
using UnityEngine;
using System.Collections;

/* UIDeathMenu is shown when the player dies and offers to continue, return to the menus or unlock the full expansion. */
public class UIDeathMenu : MonoBehaviour 
{
	public UILabel deathMessage;
	public UILabel salesPitch;
	public DamageSource damageSource;
	public bool visible = false;
	public bool drawnBelowFree = false;

	private RespawnManager _checkpointManager;
	private UIDrawing _stickman;
	private TweenPosition _tweenPosition;
	private bool _hiding = false;

	void Awake()
	{
		_checkpointManager = FindObjectOfType<RespawnManager>();
		_stickman = GetComponentInChildren<UIDrawing>();
		_tweenPosition = GetComponent<TweenPosition>();
		_tweenPosition.enabled = false;
	}

	public IEnumerator Start()
	{
		// In DLC, only the menu whose drawnBelowFree differs from the unlock flag survives; with
		// the full version unlocked, a menu marked true destroys itself.
		if(DLCManager.instance.isDLC && drawnBelowFree == SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked)
		{
			Destroy(gameObject);
			yield break;
		}

		// The menu waits frame by frame for GameScreen to exist, then registers and hides itself
		// until Show is called.
		while(!GameScreen.instance)
		{
			yield return null;
		}

		GameScreen.instance.deathMenu = this;
		gameObject.SetActive(false);
	}

	public void Show(DamageSource source)
	{
		visible = true;
		damageSource = source;
		SetDeathText();
		// Time scale 0 pauses gameplay while the menu is up.
		GameScreen.instance.SetTimeScale(0.0f);
		_hiding = false;
		gameObject.SetActive(true);
		if(_tweenPosition)
		{
			// The sound plays only when the tween is in its first half, so showing an already open
			// menu is silent.
			if(_tweenPosition.tweenFactor < 0.5f)
			{
				UISoundController.instance.PlayMenuShowSound();
			}
			_tweenPosition.PlayForward();
		}

		DrawingData data;
		if(_stickman && SaveGameManager.instance.GetSelectedData(out data, DrawingType.Stickman))
		{
			_stickman.LoadDrawing(data);
			_stickman.SetDeath(damageSource);
		}

		if(salesPitch)
		{
			salesPitch.text = Localization.Get("DrawnBelowDemoDeath").Replace("<PRICE>", PurchaseService.instance.GetPrice("drawnbelow")).ToUpperInvariant();
		}
	}

	public void Hide()
	{
		_hiding = true;
		if(_tweenPosition.tweenFactor > 0.5f)
		{
			UISoundController.instance.PlayMenuHideSound();
		}
		_tweenPosition.PlayReverse();
	}

	public void TweenFinished()
	{
		// A finished show tween does nothing here; only a finished hide tween clears visible and
		// deactivates the object.
		if(_hiding)
		{
			_hiding = false;
			visible = false;
			gameObject.SetActive(false);
		}
	}

	public void TitleScreen()
	{
		SceneLoader.Load("TitleScreen");
	}

	public void LevelSelect()
	{
		SceneLoader.Load("LevelSelect");
	}

	public void Continue()
	{
		if(_checkpointManager)
		{
			GameScreen.instance.ShowGameUI();
			_checkpointManager.Respawn();
		}
		else if(DLCManager.instance.isDLC)
		{
			DLCManager.instance.StartCoroutine(DLCManager.instance.OnContinueAfterDeath());
		}
		else
		{
			SceneLoader.Reload();
		}
	}

	public void SetDeathText()
	{
		string message;
		// GiantSnake uses the generic text; every other source uses the key "Death" followed by
		// the enum name.
		if(damageSource == DamageSource.GiantSnake)
		{
			message = Localization.Get("DeathGeneric");
		}
		else
		{
			message = Localization.Get("Death" + damageSource.ToString());
		}
		deathMessage.text = message.ToUpper();
	}

	public void PurchaseDrawnBelow()
	{
		PurchaseService.instance.Purchase("drawnbelow", OnDrawnBelowPurchaseSuccess, OnDrawnBelowPurchaseFail);
		GameScreen.instance.ShowSpinner();
	}

	public void OnDrawnBelowPurchaseSuccess()
	{
		GameScreen.instance.HideSpinner();
		// On success the unlock flag is set and saved and drawn-below data is restored before play
		// resumes. On failure the unlock is skipped, but play still resumes the same way.
		SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked = true;
		SaveGameManager.instance.SavePurchaseData();
		SaveGameManager.instance.RestoreDrawnBelowDataPostPurchase();
		DLCManager.instance.StartCoroutine(DLCManager.instance.OnContinueAfterDeath());
	}

	public void OnDrawnBelowPurchaseFail(System.Exception exc)
	{
		GameScreen.instance.HideSpinner();
		DLCManager.instance.StartCoroutine(DLCManager.instance.OnContinueAfterDeath());
	}
}
