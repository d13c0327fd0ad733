/*
 * Makes a tree light up as leaves are drawn on it. CheckForGlow grows the TreeGlow, plays the
 * activate or zap animation, may drop a heart and publishes a tree glow message. Zap replays the
 * zap on a glowing tree, and GrowAnimation switches once to the grown animations. The animator
 * stays disabled from Awake until CheckForGlow or Zap enables it.
 */
using UnityEngine;

public class TreeBehavior : MonoBehaviour
{
    public bool needsCanopy = true;
    public string activateAnimation = "Tree_Dead_Activate";
    public string zapAnimation = "Tree_Dead_Zap";
    public string growDeadAnimation = "Tree_Dead_GrowthDead";
    public string growAliveAnimation = "Tree_Dead_GrowthAlive";
    public string grownActivateAnimation = "Tree_XL_Dead_Activate";
    public string grownZapAnimation = "Tree_XL_Dead_Zap";

    public TreeGlow glowComponent;
    public float minGlow = 3f;
    public float maxGlow = 6f;

    [Tooltip("The lower the trunkTolerance, the closer leaves need to be to the trees center to initially attach")]
    public float trunkTolerance = 0.2f;
    public float glowDamage = 2f;
    public bool glowing;
    public bool grown;
    public bool leavesOnTrunk;
    public float leavesOnLastGlow;
    public float leafLength;
    public bool maxLeavesDrawn;

    private float _leafThreshold = 1f; //if a leaf exceeds this length, the tree will glow

    private Animator _animator;

    [Header("Sounds")]
    protected AudioSource _audioSource;
    public AudioClip glowSound;
    public AudioClip zapSound;

    private HeartSpawner _heartSpawner;

    private void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
        _animator = GetComponent<Animator>();
        _animator.enabled = false;

        _heartSpawner = GetComponent<HeartSpawner>();
    }

    public void CheckForGlow(bool fromLoad = false)
    {
        // Glows only when leaves touch the trunk, reach the threshold length, and are longer than
        // at the last glow, so the same drawing cannot retrigger it.
        if (leavesOnTrunk && leafLength >= _leafThreshold && leafLength > leavesOnLastGlow)
        {
            // Scale is a quarter of the leaf length, clamped to the glow range; with defaults,
            // length 8 gives 2, clamped to 3, and length 30 gives 7.5, clamped to 6, which marks
            // max leaves drawn.
            float newScale = Mathf.Clamp(leafLength / 4.0f, minGlow, maxGlow);
            if(newScale == maxGlow)
            {
                maxLeavesDrawn = true;
            }

            glowComponent.Grow(newScale);

            if (_animator)
            {
                _animator.enabled = true;

                if (!glowing)
                {
                    // Sound and heart drops are skipped when fromLoad is set.
                    if (!fromLoad)
                    {
                        _audioSource.PlayOneShot(glowSound);

                        if (_heartSpawner)
                        {
                            // Drop chance rises linearly from 0 at minGlow to 0.35 at maxGlow;
                            // with defaults, scale 4.5 gives 0.35 * 0.5 = 0.175.
                            _heartSpawner.dropChance = 0.35f * ((newScale - minGlow) / (maxGlow - minGlow));
                            _heartSpawner.TrySpawnHeart();
                        }
                    }

                    _animator.Play(activateAnimation);
                }
                else
                {
                    _animator.Play(zapAnimation);
                }
            }

            glowing = true;

            Messenger.instance.Publish("tree", new Message(this, "glow"));
            leavesOnLastGlow = leafLength;

            if(Liquids.instance)
            {
                Liquids.instance.RequestBoundsUpdate(1f, false);
            }
        }
    }

    public void Zap()
    {
        if (_animator && glowing)
        {
            _animator.enabled = true;
            _animator.Play(zapAnimation);

            if(zapSound && !_audioSource.isPlaying)
            {
                _audioSource.PlayOneShot(zapSound);
            }
        }
    }

    public void GrowAnimation()
    {
        if(!grown)
        {
            grown = true;

            activateAnimation = grownActivateAnimation;
            zapAnimation = grownZapAnimation;

            if (glowing)
            {
                _animator.Play(growAliveAnimation);
            }
            else
            {
                _animator.Play(growDeadAnimation);
            }
        }
    }
}
