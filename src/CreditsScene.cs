/*
 * Holds one credits vignette whose child Animators stay off until it is played. Start switches
 * them off and either plays the scene at once or hides it; Play shows the object and, after
 * playDelay seconds, enables the animators so the vignette starts from its first frame.
 */
using System.Collections;
using UnityEngine;

public class CreditsScene : MonoBehaviour
{
    private Animator[] _anims;

    public bool playOnAwake;

    public float playDelay = 1.0f;

    public void Start()
    {
        // Gathered once in Start; animators added later under this object are not switched on by
        // Play.
        _anims = GetComponentsInChildren<Animator>();

        for (int i = 0; i < _anims.Length; i++)
        {
            _anims[i].enabled = false;
        }

        if (playOnAwake)
        {
            Play();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void Play()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        StartCoroutine(PlayDelayed(playDelay));
    }

    public IEnumerator PlayDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);

        PlayImmediate();
    }

    public void PlayImmediate()
    {
        for (int i = 0; i < _anims.Length; i++)
        {
            // Skips animators that have been destroyed, such as a stickman removing itself.
            if (_anims[i])
            {
                _anims[i].enabled = true;
            }
        }
    }

}
