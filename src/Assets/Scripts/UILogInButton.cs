/*
 * Switches sign-in with the achievement service. A click shows the spinner and calls SignOut or
 * SignIn, depending on the current state. Both calls get SignInFinished as their callback. That
 * callback waits 0.25 s, then clears the busy flag, hides the spinner and refreshes the label and
 * the achievement button.
 */
using UnityEngine;
using System.Collections;

public class UILogInButton : MonoBehaviour
{
    UILabel _label;
    /// <summary>
    /// Busy flag: true from the click until 0.25 s after the service calls back. Clicks in that
    /// time only log.
    /// </summary>
    private bool _nGUIIsTerrible = false;

    public void Awake()
    {
        Destroy(gameObject);
    }

    public void OnClick()
    {
        ToggleSignIn();
    }

    private void ToggleSignIn()
    {
        if (!_nGUIIsTerrible)
        {
            _nGUIIsTerrible = true;
            TitleScreenManager.instance.spinner.SetActive(true);
            if (AchievementService.instance.isLoggedIn)
            {
                Debug.Log("ToggleSignIn calling: Sign Out");
                AchievementService.instance.SignOut(SignInFinished);
            }
            else
            {
                Debug.Log("ToggleSignIn calling: Sign In");
                AchievementService.instance.SignIn(SignInFinished);
            }
        }
        else
        {
            Debug.Log("NGUI IS TERRIBLE!");
        }
    }

    public void SignInFinished()
    {
        StartCoroutine(WaitForNGUIIsTerrible());
    }

    public IEnumerator WaitForNGUIIsTerrible()
    {
        yield return new WaitForSeconds(0.25F);
        _nGUIIsTerrible = false;
        TitleScreenManager.instance.spinner.SetActive(false);
        Refresh();
    }

    /// <summary>
    /// When logged in, all achievements are checked again after the label changes.
    /// TitleScreenManager is null-checked because this can also run without it.
    /// </summary>
    public void Refresh()
    {
        if (AchievementService.instance.isLoggedIn)
        {
            _label.text = Localization.Get("LogOut").ToUpperInvariant();
            SaveGameManager.instance.CheckForAllAchievements();
        }
        else
        {
            _label.text = Localization.Get("LogIn").ToUpperInvariant();
        }
        if (TitleScreenManager.instance)
        {
            TitleScreenManager.instance.ToggleAchievementButton();
        }
    }
}
