using UnityEngine;
using System;

/* UIPurchaseScreen offers the full game from the level select. Buying and restoring go through PurchaseService,
which unlocks what the store sold; this screen only asks for it and then shows the result (CorrectUI). */
[RequireComponent(typeof(TweenPosition))]
public class UIPurchaseScreen : MonoBehaviour
{
	public static UIPurchaseScreen instance;

	public UILabel priceLabel;
	public UIButton purchaseButton;
	public GameObject restoreButton;
	public GameObject spinner;
	public GameObject errorMessage;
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
		if(!visible)
		{
			gameObject.SetActive(false);
		}
	}

	public void Show()
	{
		visible = true;
		_hiding = false;
		gameObject.SetActive(true);
		if(spinner != null) spinner.SetActive(false);
		if(errorMessage != null) errorMessage.SetActive(false);
		CorrectUI();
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

	/* Matches the screen to what is owned: the price while the full game is locked; once it is unlocked the screen
	goes away and the level select drops its lock. */
	public void CorrectUI()
	{
		bool unlocked = SaveGameManager.instance.purchaseData.fullGameUnlocked;
		if(priceLabel != null)
		{
			priceLabel.text = PurchaseService.instance.GetPrice(PurchaseService.fullGameId);
		}
		if(purchaseButton != null)
		{
			purchaseButton.isEnabled = !unlocked;
		}
		if(restoreButton != null)
		{
			restoreButton.SetActive(PurchaseService.instance.canRestorePurchases && !unlocked);
		}
		if(unlocked)
		{
			Hide();
			LevelManager levelManager = FindObjectOfType<LevelManager>();
			if(levelManager)
			{
				levelManager.CorrectUI();
			}
		}
	}

	public void Purchase()
	{
		if(spinner != null) spinner.SetActive(true);
		if(errorMessage != null) errorMessage.SetActive(false);
		PurchaseService.instance.Purchase(PurchaseService.fullGameId, OnPurchaseSuccess, OnPurchaseFail);
	}

	public void RestorePurchases()
	{
		if(spinner != null) spinner.SetActive(true);
		if(errorMessage != null) errorMessage.SetActive(false);
		PurchaseService.instance.RestorePurchases(OnPurchaseSuccess, OnPurchaseFail);
	}

	public void OnPurchaseSuccess()
	{
		if(spinner != null) spinner.SetActive(false);
		CorrectUI();
	}

	public void OnPurchaseFail(Exception exc)
	{
		Debug.Log("UIPurchaseScreen: " + exc.Message);
		if(spinner != null) spinner.SetActive(false);
		if(errorMessage != null) errorMessage.SetActive(true);
	}

	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}
}
