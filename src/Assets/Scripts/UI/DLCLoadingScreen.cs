/*
 * Drives a loading screen for a downloadable content bundle. After a one-second hold, it loads the
 * asset bundle manifest and then the bundle from DLCManager.EnterDungeon, showing the manifest on
 * the first half of the slider and the bundle on the second. On any load error it shows a message,
 * along with retry and back buttons that animate in.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;

public class DLCLoadingScreen : MonoBehaviour
{
    public UISlider slider;
    public UILabel bigLabel;
    public UILabel label;
    public TweenScale retryButton;
    public TweenScale backButton;

    // Use this for initialization
    void Start ()
    {
        // Bundles are read from the local StreamingAssets/AssetBundles folder through a file URL.
        AssetBundleManager.SetSourceAssetBundleURL("file://" + Application.streamingAssetsPath + "/AssetBundles/");
        TryLoad();
    }

    /// <summary>
    /// Also used to retry; each attempt starts a new load coroutine, which hides the buttons again.
    /// </summary>
    public void TryLoad()
    {
		StartCoroutine(LoadBundle());
    }

    IEnumerator LoadBundle()
    {
        retryButton.gameObject.SetActive(false);
        backButton.gameObject.SetActive(false);
        bigLabel.text = Localization.Get("Loading").ToUpperInvariant();
        label.text = Localization.Get("Downloading").ToUpperInvariant();

        float temp = 0.0f;
        // Holds the slider at 1% for one second of unscaled time, so the hold still ends when the
        // time scale is zero.
        while (temp < 1f)
        {
            temp += Time.unscaledDeltaTime;
            slider.value = 0.01f;
            slider.ForceUpdate();

            yield return null;
        }

        bool isDone = false;
        string error = string.Empty;

        AssetBundleLoadManifestOperation op = AssetBundleManager.Initialize();
        StartCoroutine(op);

        while(!isDone)
        {
            isDone = op.IsDone();

            if(isDone)
            {
                // The error is read only once the operation reports that it is done. A non-empty
                // error stops the load and shows the retry screen.
                AssetBundleManager.GetLoadedAssetBundle(Utility.GetPlatformName(), out error);

                if (!string.IsNullOrEmpty(error))
                {
                    ErrorRetry(error);
                    yield break;
                }
            }

            // Manifest progress fills the first half of the slider; for example, progress 0.6
            // shows 0.3.
            slider.value = op.progress * 0.5f;
            yield return null;
        }

        AssetBundleLoadOperation assetbundlerequest = DLCManager.instance.EnterDungeon();

        isDone = false;
        // Cleared so that the bundle stage checks only its own error.
        error = string.Empty;

        while (!isDone)
        {
            isDone = assetbundlerequest.IsDone();

            if (isDone)
            {
                AssetBundleManager.GetLoadedAssetBundle("drawnbelow-bundle", out error);

                if (!string.IsNullOrEmpty(error))
                {
                    ErrorRetry(error);
                    yield break;
                }
            }

            // Bundle progress is added to 0.5; for example, progress 0.3 shows 0.8.
            slider.value = 0.5f + assetbundlerequest.progress;
            yield return null;
        }
    }

    public void ErrorRetry(string error)
    {
        bigLabel.text = Localization.Get("Sorry").ToUpperInvariant();
        label.text = Localization.Get("SomethingWentWrong").ToUpperInvariant();
        Debug.Log(error.ToString());
        retryButton.gameObject.SetActive(true);
        // The tweens are reset before playing, so the buttons animate in again on every failure.
        retryButton.ResetToBeginning();
        retryButton.PlayForward();
        backButton.gameObject.SetActive(true);
        backButton.ResetToBeginning();
        backButton.PlayForward();
    }

    public void Back()
    {
        StartCoroutine(WaitToLoadTitleScreen());
    }

    public IEnumerator WaitToLoadTitleScreen()
    {
        // WaitForSeconds uses scaled time, so the 0.3-second delay before the title screen loads
        // depends on the current time scale.
        yield return new WaitForSeconds(0.3f);
        SceneLoader.Load("TitleScreen");
    }
}
