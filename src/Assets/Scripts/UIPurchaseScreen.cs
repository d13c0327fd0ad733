using UnityEngine;
using System;

/* UIPurchaseScreen offers the full game from the level select. Buying and restoring go through PurchaseService,
which unlocks what the store sold; this screen only asks for it and then shows the result (CorrectUI). */
public class UIPurchaseScreen : UITweenScreen
{
	public static UIPurchaseScreen instance;

	public UILabel priceLabel;
	public UIButton purchaseButton;
	public GameObject restoreButton;
	public GameObject spinner;
	public GameObject errorMessage;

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

	public void Show()
	{
		Open(false);
		if(spinner != null) spinner.SetActive(false);
		if(errorMessage != null) errorMessage.SetActive(false);
		CorrectUI();
		SlideIn();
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
