/*
 * Runs the title screen. On Start it sets localized status text, removes or rearranges the
 * achievement and sign-in buttons to suit the achievement service, and wires click handlers. The
 * player switches between the main game and the DLC mode through DrawnBelowButton and
 * MainGameButton, which set DLCManager.isDLC and run RefreshUI; RefreshUI fades the DLC menu in or
 * out and re-runs SetText. Scene changes go through WaitLoadLevel after a short delay. Purchases,
 * restores, store pages and DLC installs show the spinner while they run, then update labels and
 * buttons through SetText.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Steamworks;

public class TitleScreenManager : MonoBehaviour
{
	private static class iOS
	{
		public static void MoreGames()
		{
		}
	}

	/// <summary>
	/// Set in Awake and cleared in OnDestroy.
	/// </summary>
	public static TitleScreenManager instance;

	public UILabel friendName;
	public UILabel continueButtonText;
	public UISprite blackBlocker;
	public GameObject spinner;

	public GameObject genericError;
	public GameObject purchasesRestored;

	public UIButton quitButton;
	public UILogInButton loginButton;
	public UIButton achievementButton;
	public Animator animator;

	public GameObject evilInk;

	public UIPanel snapModePause;

	/// <summary>
	/// Both are found by type in Start, so methods that use them need Start to have run first.
	/// </summary>
	private UISettingsMenu _settingsMenu;
	private NewGameMenu _newGameMenu;
	public NewGameMenu newGameMenu { get { return _newGameMenu; } }

	/// <summary>
	/// Written only by SetMenuPresent, at the end of the frame after a menu is shown or hidden.
	/// </summary>
	private bool _menuPresent = false;
	
	public UILabel drawnBelowButtonText;
	public UISprite drawnBelowButtonImage;	
	public UISprite drawnBelowSubtitleImage;	

	public UIWidget drawnBelowMenu;
	public UILabel drawnBelowNewGameText;
	public UIButton drawnBelowNewGameButton;
	public GameObject drawnBelowContinue;

	public UIDrawnBelowFreeMenu drawnBelowFreeMenu;
	public UIDrawnBelowReminder drawnBelowReminder;
	public UIDrawnBelowMainGameWarning drawnBelowMainGameWarning;

	public TweenScale drawnBelowBounce;

	private Callback<GameOverlayActivated_t> m_GameOverlayActivated;

	/// <summary>
	/// Counts unscaled time, so the four-second wait still passes when timeScale is zero; at 60 fps
	/// that is about 240 frames.
	/// </summary>
	public IEnumerator ShowDrawnBelowReminder()
	{
		float timer = 0;
		while(timer < 4)
		{
			timer += Time.unscaledDeltaTime;
			yield return null;
		}

		drawnBelowReminder.Show();
	}

	private void Awake()
	{
		instance = this;
	}

	public void Start()
	{
		SetText();
		_settingsMenu = FindObjectOfType<UISettingsMenu>();
		_newGameMenu = FindObjectOfType<NewGameMenu>();
		
		var achievementService = AchievementService.instance;
		// Destroy is deferred to the end of the frame, so achievementButton still tests true in
		// the checks below during this Start call.
		if(achievementService is SteamAchievementService)
		{
			Destroy(achievementButton.gameObject);
		}
		if (loginButton) {
			// When the service cannot sign out, the login button is removed and the achievement
			// button copies its four anchor offsets, taking over the same screen slot.
			if (!achievementService.CanSignOut) {
				var achievementWidget = achievementButton.GetComponent<UIWidget>();
				var logInWidget = loginButton.GetComponent<UIWidget>();
				achievementWidget.bottomAnchor.absolute = logInWidget.bottomAnchor.absolute;
				achievementWidget.topAnchor.absolute = logInWidget.topAnchor.absolute;
				achievementWidget.leftAnchor.absolute = logInWidget.leftAnchor.absolute;
				achievementWidget.rightAnchor.absolute = logInWidget.rightAnchor.absolute;
				Destroy (loginButton.gameObject);
				// Auto sign-in runs only if the service allows it, the player is signed out and
				// has not declined; on completion the achievement button's visibility is updated.
				if(achievementService.AutoLogin && !achievementService.isLoggedIn && !achievementService.declinedSignIn)
				{
					achievementService.SignIn(ToggleAchievementButton);
				}
			} else {
				// The service keeps loginButton.Refresh so its later sign-in changes can redraw
				// the button.
				achievementService.refreshButtonCallback = loginButton.Refresh;
				loginButton.Refresh ();
				if(achievementService.AutoLogin && !achievementService.isLoggedIn && !achievementService.declinedSignIn)
				{
					achievementService.SignIn(loginButton.Refresh);
				}
			}
		}
		if(achievementButton)
		{
			ToggleAchievementButton();
			UIEventListener.Get(achievementButton.gameObject).onClick += OpenAchievements;
		}
		
		UIEventListener.Get (quitButton.gameObject).onClick += Quit;

		// Resets timeScale to 1, so the scaled WaitForSeconds delays used by the coroutines below
		// advance at normal speed.
		Time.timeScale = 1f;

		// The button bounces until the DLC area has been visited once; DrawnBelowButton clears the
		// flag.
		drawnBelowBounce.enabled = !SaveGameManager.instance.drawnBelowVisited;
		// The DLC menu starts hidden; RefreshUI fades it in after DLC mode is entered.
		drawnBelowMenu.gameObject.SetActive(false);
		if(SaveGameManager.instance.CheckForDrawnBelowReminder()){
			StartCoroutine(ShowDrawnBelowReminder());
		}
	}

	public void SetText()
	{		
		// English uses drawn images for the DLC button and subtitle; any other language shows the
		// localized label instead.
		var isEnglish = Localization.language == "English";

		drawnBelowButtonImage.gameObject.SetActive(isEnglish);
		drawnBelowButtonText.gameObject.SetActive(!isEnglish);
		drawnBelowSubtitleImage.gameObject.SetActive(isEnglish);

		// In DLC mode the new-game label reads as a purchase prompt until the DLC is unlocked,
		// then as installing while an install runs, then as new game.
		if(DLCManager.instance.isDLC)
		{
			if(isEnglish)
			{
				friendName.gameObject.SetActive(false);
			}
			else
			{
				friendName.text = Localization.Get("DLC001Name").ToUpperInvariant();
			}

			if(!SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked)
			{
				drawnBelowNewGameText.text = Localization.Get("GetDrawnBelow").ToUpperInvariant();
			}
			else if(DLCManager.instance.DLCInstalling)
			{
				drawnBelowNewGameText.text = Localization.Get("Installing").ToUpperInvariant();
			}
			else
			{
				drawnBelowNewGameText.text = Localization.Get("NewGame").ToUpperInvariant();
			}
		}
		else
		{
			friendName.gameObject.SetActive(true);

			if(SaveGameManager.instance.saveData.evilDefeated)
			{
				if(SaveGameManager.instance.saveData.friendSaved)
				{
					evilInk.gameObject.SetActive(false);
					friendName.text = Localization.Get("AdventureContinues").ToUpperInvariant();
				}
				else
				{
					// The friend's name fills the template and double line breaks collapse, so
					// "A\n\nB" becomes "A\nB" before upper-casing.
					friendName.text = Localization.Get("QuestSaveFriend").Replace("<FRIENDNAME>", SaveGameManager.instance.friendName).Replace("\n\n", "\n").ToUpperInvariant();
				}
			}
			else
			{
				// SetText only ever hides the evil ink, and leaves it as it is in DLC mode and in
				// the defeated but not saved case.
				evilInk.gameObject.SetActive(false);
				friendName.text = Localization.Get("QuestStopFriend").Replace("<FRIENDNAME>", SaveGameManager.instance.friendName).Replace("\n\n", "\n").ToUpperInvariant();
			}
		}
	}

	public void Quit(GameObject sender)
	{
		Application.Quit ();
	}

	//Need to wait a frame for the fields to update properly since other stuff sets the language on Start()
	public IEnumerator RefreshUI()
	{
		// Two half-second scaled waits: leaving DLC mode starts the fade-out before the text
		// changes, while entering DLC mode updates the text first and then fades in. The
		// activeInHierarchy checks keep a second fade from starting.
		yield return new WaitForSeconds(0.5f);
		if(!DLCManager.instance.isDLC && drawnBelowMenu.gameObject.activeInHierarchy)
		{
			StartCoroutine(HideDrawnBelowMenu());
		}
		yield return new WaitForSeconds(0.5f);
		SetText();
		if(DLCManager.instance.isDLC && !drawnBelowMenu.gameObject.activeInHierarchy)
		{
			StartCoroutine(ShowDrawnBelowMenu());
		}
	}

	public void Continue()
	{
		// With zero or one level unlocked the game goes straight to Level 1; otherwise it opens
		// level select, or the sketchbook level until the sketchbook is collected.
		if(SaveGameManager.instance.saveData.levelsUnlocked <= 1)
		{
			StartCoroutine(WaitLoadLevel("Level 1", 0.15f));
		}
		else
		{
			if(SaveGameManager.instance.saveData.sketchbookCollected) 
			{
				StartCoroutine(WaitLoadLevel("LevelSelect", 0.15f));
			}
			else 
			{
				StartCoroutine(WaitLoadLevel("SketchbookLevel", 0.15f));
			}
		}
	}

	public IEnumerator WaitLoadLevel(string levelName, float wait)
	{
		// The delay is in scaled time, so it relies on the timeScale of 1 set in Start.
		yield return new WaitForSeconds(wait);
		SceneLoader.Load (levelName);
	}

	public void ReplayIntro()
	{
		StartCoroutine(WaitLoadLevel("Intro", 0.15f));
	}

	public void Credits()
	{
		StartCoroutine(WaitLoadLevel("Credits No Ending", 0.15f));
	}

	public void ShowNewGameMenuFromSettings()
	{
		StartCoroutine(WaitShowNewGameMenu());
	}
	
	public IEnumerator WaitShowNewGameMenu(bool dlc = false)
	{
		// The blocker goes up at once and stays up here. The coroutine waits until settings has
		// finished both hiding and opening, then until the free DLC menu closes, and only then
		// shows the new-game menu, in its DLC form when dlc is true.
		blackBlocker.gameObject.SetActive(true);
		if(_settingsMenu.showing)
		{
			_settingsMenu.Hide();

			while(_settingsMenu.showing || _settingsMenu.opening)
			{
				yield return null;
			}
		}
		
		while(drawnBelowFreeMenu.visible)
		{
			yield return null;
		}

		_newGameMenu.Show(dlc);
	}
	
	public void HideNewGameMenu()
	{
		_newGameMenu.Hide();
		OnMenuHide();
	}

	public void DebugMenu()
	{
		SceneLoader.Load("DebugMenu");
	}

	public void ShowSettings()
	{
		_settingsMenu.Show();
		OnMenuShow();
	}
	
	public void HideSettings()
	{
		_settingsMenu.Hide(false);
		OnMenuHide();
	}
	
	public void OnMenuShow()
	{
		blackBlocker.gameObject.SetActive(true);
		StartCoroutine(SetMenuPresent(true));
	}
	
	public void OnMenuHide()
	{
		blackBlocker.gameObject.SetActive(false);
		StartCoroutine(SetMenuPresent(false));
	}
	
	private IEnumerator SetMenuPresent(bool present)
	{
		// Because the flag changes at the end of the frame, anything that reads it later in the
		// same frame still sees the old value.
		yield return new WaitForEndOfFrame();
		_menuPresent = present;
	}

	public void Update()
	{
		// UseDrawing is called before the coroutine starts; the coroutine reads
		// SharingService.instance.drawing a second later.
		if(SharingService.instance.recievedDrawing)
		{
			SharingService.instance.UseDrawing();
			StartCoroutine(WaitShowRecieveDrawing());
		}
	}

	public IEnumerator WaitShowRecieveDrawing()
	{
		yield return new WaitForSeconds(1f);
		
		// The drawing is shown only if a receive screen exists, and the blocker stays up until
		// that screen is no longer visible.
		if(UIReceiveDrawingScreen.instance != null)
		{
			blackBlocker.gameObject.SetActive(true);
			UIReceiveDrawingScreen.instance.Show(SharingService.instance.drawing);
			while(UIReceiveDrawingScreen.instance.visible)
			{
				yield return null;
			}
			blackBlocker.gameObject.SetActive(false);
		}
	}

	public void MoreGames()
	{
		bool success;
		// Each store platform opens its own store search, and a false result from OpenUrl falls
		// back to the web page below. On iOS the spinner is shown and later hidden by
		// MoreGamesFailed or MoreGamesSucceeded.
		switch(Application.platform)
		{
		case RuntimePlatform.Android:
			success = FileService.instance.OpenUrl("market://search?q=pub:Alsavio");
			break;
		case RuntimePlatform.IPhonePlayer:
			spinner.SetActive(true);
			iOS.MoreGames();
			success = true;
			break;
		case RuntimePlatform.WSAPlayerARM:
		case RuntimePlatform.WSAPlayerX64:
		case RuntimePlatform.WSAPlayerX86:
			if (WindowsUtils.IsWindowsPhone()) 
			{
				success = FileService.instance.OpenUrl("ms-windows-store:search?publisher=Alsavio.com%20Inc.");
			} 
			else 
			{
				success = FileService.instance.OpenUrl("ms-windows-store:Publisher?name=Alsavio.com%20Inc.");
			}
			break;
		default:
			// The result of this call is ignored and success is forced to true, so no second
			// attempt follows.
			FileService.instance.OpenUrl("http://www.alsavio.example/games");
			success = true;
			break;
		}
		
		if(!success)
		{
			FileService.instance.OpenUrl("http://www.alsavio.example/games");
		}
	}

	public void MoreGamesFailed(string message)
	{
		Debug.Log("More Games Failed: " + message);
		genericError.SetActive(true);
		spinner.SetActive(false);
	}

	public void HideMoreGamesError()
	{
		genericError.SetActive(false);
	}

	public void MoreGamesSucceeded(string message)
	{
		spinner.SetActive(false);
	}

	public void ShowSnapModePause()
	{
		if(snapModePause)
		{
			snapModePause.gameObject.SetActive(true);
		}
	}

	public void HideSnapModePause()
	{
		if(snapModePause)
		{
			snapModePause.gameObject.SetActive(false);
		}
	}

	public void OnDestroy()
	{
		instance = null;
	}

	public void ToggleAchievementButton()
	{
		if(achievementButton)
		{
			// Shown only while signed in; Start also passes this method as the sign-in callback.
			achievementButton.gameObject.SetActive(AchievementService.instance.isLoggedIn);
		}
	}

	public void OpenAchievements(GameObject sender)
	{
		AchievementService.instance.OpenAchievements();
	}
	
	public void DrawnBelowButton()
	{
		animator.SetTrigger("ToDLC");
		// isDLC is set before RefreshUI so that its checks fade the DLC menu in.
		DLCManager.instance.isDLC = true;
		StartCoroutine(RefreshUI());

		if(!SaveGameManager.instance.drawnBelowVisited){
			SaveGameManager.instance.drawnBelowVisited = true;
			drawnBelowBounce.enabled = false;
			// On the first visit the bounce tween stops and the scale is reset to one, so the
			// button is not left mid-bounce.
			drawnBelowBounce.transform.localScale = Vector3.one;
		}
	}
	
	public void MainGameButton()
	{
		animator.SetTrigger("FromDLC");
		// Clearing isDLC makes RefreshUI fade the DLC menu out.
		DLCManager.instance.isDLC = false;
		StartCoroutine(RefreshUI());
	}
	
	public IEnumerator ShowDrawnBelowMenu()
	{
		float alpha = 0f;
		drawnBelowMenu.gameObject.SetActive(true);
		// Continue is offered only when the DLC is fully unlocked and at least one puzzle is
		// completed.
		drawnBelowContinue.gameObject.SetActive(SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked && SaveGameManager.instance.drawnBelowData.completedPuzzles.Count > 0);
		drawnBelowMenu.alpha = 0f;
		while(alpha < 1f)
		{
			// Alpha rises by fixedDeltaTime on each rendered frame; with a 0.02 step the fade
			// takes 50 frames whatever the frame rate.
			alpha += Time.fixedDeltaTime;
			drawnBelowMenu.alpha = alpha;
			yield return null;
		}
		drawnBelowMenu.alpha = 1f;
	}
	
	public IEnumerator HideDrawnBelowMenu()
	{
		float alpha = 0f;
		drawnBelowMenu.alpha = 1f;
		while(alpha < 1f)
		{
			// Alpha is set before the increment, so the first frame stays fully opaque and the
			// fade takes the same number of frames as the fade-in.
			drawnBelowMenu.alpha = 1f - alpha;
			alpha += Time.fixedDeltaTime;
			yield return null;
		}
		drawnBelowMenu.alpha = 0f;
		drawnBelowMenu.gameObject.SetActive(false);
	}

	public void DrawnBelowNewGameButton()
	{
		if(SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked)
		{
			// When unlocked, the warning is shown if CheckForDrawnBelowWarning asks for it;
			// otherwise the DLC new-game menu opens directly.
			if(SaveGameManager.instance.CheckForDrawnBelowWarning())
			{
				drawnBelowMainGameWarning.Show();
			}
			else
			{
				_newGameMenu.Show(true);
			}
		}
		else
		{
			// Opens the Steam overlay on the DLC store page with the DLC added to the cart.
			SteamFriends.ActivateGameOverlayToStore(DLCManager.drawnBelowDLCAppID, EOverlayToStoreFlag.k_EOverlayToStoreFlag_AddToCartAndShow);
		}
	}

	public IEnumerator FakeOverlay()
	{
		// Three scaled seconds of spinner, followed by the same install check that runs when the
		// Steam overlay closes.
		spinner.SetActive(true);
		yield return new WaitForSeconds(3f);
		spinner.SetActive(false);
		SteamOverlayClosed();
	}

	public void SteamOverlayClosed()
	{
		if(DLCManager.instance.DLCInstalling)
		{
			Debug.Log ("DLC is installing");
			StartCoroutine(DLCInstalling());
		}
	}

	public IEnumerator DLCInstalling()
	{
		// Polls every 0.2 s and resets the counter while an install is reported, so it needs six
		// polls in a row without an install, about 1.2 s, before moving on. After that the
		// new-game button stays disabled until DLCInstalling is false, which is checked once a
		// second.
		var cycles = 0;

		while(cycles < 6)
		{
			if(DLCManager.instance.DLCInstalling)
			{
				cycles = 0;
				SetText();
				yield return new WaitForSeconds(0.2f);
			}
			else
			{
				cycles ++;
				DLCManager.instance.GetDLCInstallStatus();
				SetText();
				yield return new WaitForSeconds(0.2f);
			}
		}
		
		SetText();
		drawnBelowNewGameButton.isEnabled = false;

		while(DLCManager.instance.DLCInstalling)
		{
			yield return new WaitForSeconds (1f);
		}
		
		SetText();
		drawnBelowNewGameButton.isEnabled = true;
	}

	public void DrawnBelowContinueButton()
	{
		// Loads the scene at once, without SceneLoader or the delay used by WaitLoadLevel.
		UnityEngine.SceneManagement.SceneManager.LoadScene("DLCLoadingScreen");
	}

	public void TryPurchaseDrawnBelow()
	{
		// The spinner stays on until the purchase success callback or GenericFailure runs.
		drawnBelowFreeMenu.Hide();
		spinner.SetActive(true);
		PurchaseService.instance.Purchase("drawnbelow", OnDrawnBelowPurchaseSucess, GenericFailure);
	}

	public void OnDrawnBelowPurchaseSucess()
	{
		spinner.SetActive(false);
		// The unlock is saved before the DLC new-game menu opens; that menu also waits for the
		// free menu to be gone.
		SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked = true;
		SaveGameManager.instance.SavePurchaseData();
		StartCoroutine(WaitShowNewGameMenu(true));
	}

	/// <summary>
	/// Shared failure handler for purchase and restore; the exception is not inspected.
	/// </summary>
	public void GenericFailure(Exception exc)
	{
		spinner.SetActive(false);
		genericError.SetActive(true);
	}

	public void RestorePurchases()
	{
		spinner.SetActive(true);
		PurchaseService.instance.RestorePurchases(RestoreSuccess, GenericFailure);
	}

	public void RestoreSuccess()
	{
		spinner.SetActive(false);
		purchasesRestored.SetActive(true);
		
		// RefreshUI re-runs SetText so that restored purchases update the DLC labels.
		StartCoroutine(RefreshUI());
	}

	public void HidePurchasesRestored()
	{
		purchasesRestored.SetActive(false);
	}
}
