using System.Collections;
using UnityEngine;

// One pooled effect (alert "!", bite, claw, hit, slash) that FXManager instantiates once and shows
// on demand: Show places it, scales and flips it, plays its animation and sound, and hides it again
// after `duration` seconds.
public class FXObject : MonoBehaviour
{
    public FXType fxType;
    public float duration = 1f;
    public string showState = "Show";
    public AudioClip showClip;

    private Animator _animator;
    private AudioSource _audioSource;
    private Transform _homeParent;
    private bool _homeKnown;

    private void Awake()
    {
        _animator = GetComponentInChildren<Animator>();
        _audioSource = GetComponentInChildren<AudioSource>();
        gameObject.SetActive(false);
    }

    public void Show(Vector3 position, float scale, bool flipped, Transform newParent = null)
    {
        if (!_homeKnown)
        {
            _homeParent = transform.parent;
            _homeKnown = true;
        }

        transform.parent = newParent ? newParent : _homeParent;
        transform.position = position;
        transform.localScale = new Vector3(flipped ? -scale : scale, scale, scale);

        if (gameObject.activeSelf)
        {
            StopAllCoroutines();
        }
        gameObject.SetActive(true);

        if (_animator)
        {
            _animator.Play(showState, 0, 0f);
        }
        if (_audioSource && showClip)
        {
            _audioSource.PlayOneShot(showClip);
        }

        StartCoroutine(HideAfterDuration());
    }

    private IEnumerator HideAfterDuration()
    {
        yield return new WaitForSeconds(duration);
        transform.parent = _homeParent;
        gameObject.SetActive(false);
    }
}
