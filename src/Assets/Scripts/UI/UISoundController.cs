/*
 * Plays the menu, bar and error clips through NGUITools, either at once or after a delay. Awake
 * sets the static instance that other UI code calls. Start begins a one-second wait, and until it
 * ends every play request is dropped, so sounds fired while the scene sets up stay silent. Delays
 * are measured with realtimeSinceStartup instead of WaitForSeconds, so they still elapse when
 * Time.timeScale is zero.
 */
using System.Collections;
using UnityEngine;

public class UISoundController : MonoBehaviour
{
    public static UISoundController instance;

    private bool _readyForSounds;

    public AudioClip menuShowSound;
    public AudioClip menuHideSound;
    public AudioClip barShowSound;
    public AudioClip barHideSound;
    public AudioClip errorSound;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        StartCoroutine(ReadySounds());
    }

    public void PlayMenuHideSound(float delay = 0)
    {
        if (!_readyForSounds) return;
        // A delay of exactly zero plays at once; any other value goes through the coroutine, and a
        // negative one ends the wait loop on its first check.
        if (delay == 0f)
        {
            NGUITools.PlaySound(menuHideSound);
        }
        else
        {
            StartCoroutine(PlaySoundDelayed(menuHideSound, delay));
        }
    }

    public void PlayMenuShowSound(float delay = 0)
    {
        if (!_readyForSounds) return;
        if (delay == 0f)
        {
            NGUITools.PlaySound(menuShowSound);
        }
        else
        {
            StartCoroutine(PlaySoundDelayed(menuShowSound, delay));
        }
    }

    public void PlayBarShowSound(float delay = 0)
    {
        if (!_readyForSounds) return;
        if (delay == 0f)
        {
            NGUITools.PlaySound(barShowSound);
        }
        else
        {
            StartCoroutine(PlaySoundDelayed(barShowSound, delay));
        }
    }

    public void PlayBarHideSound(float delay = 0)
    {
        if (!_readyForSounds) return;
        if (delay == 0f)
        {
            NGUITools.PlaySound(barHideSound);
        }
        else
        {
            StartCoroutine(PlaySoundDelayed(barHideSound, delay));
        }
    }

    public void PlayErrorSound(float delay = 0)
    {
        if (!_readyForSounds) return;
        if (delay == 0f)
        {
            NGUITools.PlaySound(errorSound);
        }
        else
        {
            StartCoroutine(PlaySoundDelayed(errorSound, delay));
        }
    }

    private IEnumerator PlaySoundDelayed(AudioClip clip, float delay)
    {
        yield return StartCoroutine(WaitForRealSeconds(delay));
        NGUITools.PlaySound(clip);
    }

    private IEnumerator ReadySounds()
    {
        yield return StartCoroutine(WaitForRealSeconds(1f));
        _readyForSounds = true;
    }

    public IEnumerator WaitForRealSeconds(float time)
    {
        var start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }
}
