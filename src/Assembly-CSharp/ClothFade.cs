/*
 * A cloth that tears and then fades out. It tears when the player enters the trigger, when
 * tearTrigger is set, when Fade is called, or at start with fadeOnStart. After clothFadeDelay
 * seconds the cloth simulation is faded off and the material colour blends to transparent white
 * over clothFadeTime. The object is destroyed once the blend completes.
 */
using UnityEngine;

public class ClothFade : MonoBehaviour
{
    private Cloth _cloth;

    private SkinnedMeshRenderer _skinnedMeshRenderer;

    public bool fadeOnStart;

    public AudioClip tearSound;

    private bool _shouldFade;

    public bool tearTrigger;

    private bool _isFading;

    public float clothFadeDelay = 5f;

    public float clothFadeTime = 2f;

    private float _origFadeTime;

    private Color _origColor;

    private Color _fadeColor = new Color(1f, 1f, 1f, 0f);

    public bool isTorn
    {
        get
        {
            return _shouldFade;
        }
    }

    private void Start()
    {
        _cloth = GetComponentInChildren<Cloth>();
        _skinnedMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
        _origFadeTime = clothFadeTime;
        _origColor = _skinnedMeshRenderer.material.color;
        _shouldFade = fadeOnStart;
        // Only the player's capsule collides with the cloth; this replaces any capsule colliders
        // set up beforehand.
        _cloth.capsuleColliders = new CapsuleCollider[1] { Player.instance.GetComponent<CapsuleCollider>() };
    }

    private void Update()
    {
        // The tear sound belongs to the trigger path; Fade and fadeOnStart set the flag directly
        // and stay silent.
        if (!_shouldFade && tearTrigger)
        {
            _shouldFade = true;
            if (GetComponent<AudioSource>() && tearSound)
            {
                GetComponent<AudioSource>().PlayOneShot(tearSound);
            }
        }
        // The delay and fade time are counted down in place, so this sequence runs once per
        // object.
        if (_shouldFade && clothFadeDelay > 0f)
        {
            clothFadeDelay -= Time.deltaTime;
            if (clothFadeDelay <= 0f)
            {
                _cloth.SetEnabledFading(false, 30f);
                _isFading = true;
            }
        }
        if (_isFading && clothFadeTime > 0f)
        {
            clothFadeTime -= Time.deltaTime;
            // Progress is elapsed time over total time: with clothFadeTime 2, after 0.5 s the
            // colour is a quarter of the way to transparent.
            _skinnedMeshRenderer.material.color = Color.Lerp(_origColor, _fadeColor, (_origFadeTime - clothFadeTime) / _origFadeTime);
            if (clothFadeTime <= 0f)
            {
                Debug.Log("_cloth.Destroy(gameObject);");
                Object.Destroy(base.gameObject);
            }
        }
    }

    public void Fade()
    {
        _shouldFade = true;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (!tearTrigger && other.tag == "Player")
        {
            tearTrigger = true;
        }
    }
}
