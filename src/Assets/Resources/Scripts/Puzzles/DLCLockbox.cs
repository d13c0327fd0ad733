/*
 * A coloured lockbox. Start tints its chain and box with the interactable colour. Interaction
 * unlocks it, which enables its animator, drops its cage and pulls the chain upward with growing
 * speed for about 3 seconds. A colour mismatch with the sword still unlocks it.
 */
using UnityEngine;

public class DLCLockbox : InteractableObject
{
    public float speed = 0.1f;

    public LockboxCage cage;
    public Renderer boxColor;
    public GameObject chain;

    public bool unlocked = false;

    public Animator anim;

    private float _chainTimer = 0f;
    private float _chainMomentum = 0f;
    private bool _lastUnlocked = false;

    private Color _color;
    private Collider _collider;

    public override void Start()
    {
        base.Start();

        _collider = GetComponent<Collider>();

        if (interactableColor != EpicColor.None)
        {
            _color = EpicColors.GetColorFromEnum(interactableColor);
            chain.GetComponent<Renderer>().material.color = _color;
            boxColor.material.color = _color;
        }
    }

    public override void Update()
    {
        base.Update();

        // Edge detection: this block runs once, on the frame unlocked first becomes true.
        // _lastUnlocked changes only on that transition.
        if (_lastUnlocked != unlocked && unlocked)
        {
            _lastUnlocked = unlocked;

            if (anim)
            {
                anim.enabled = true;
            }

            if (cage)
            {
                cage.Fall();
            }
        }

        if (unlocked && _chainTimer < 3f)
        {
            // Momentum grows by speed * 60 per second and is added to the position each frame, so
            // the chain accelerates. With speed 0.1 at 60 fps, momentum rises 0.1 per frame, and
            // on the tenth frame the chain moves 1 unit. It stops after 3 seconds.
            _chainMomentum += speed * Time.deltaTime * 60f;
            chain.transform.position += Vector3.up * _chainMomentum;
            _chainTimer += Time.deltaTime;
        }
    }

    public override void OnInteraction()
    {
        // The position is published to LockboxEnemies before base handling. The collider is then
        // disabled.
        LockboxEnemies.instance.lockboxPosition = transform.position;
        base.OnInteraction();
        unlocked = true;
        _collider.enabled = false;
    }

    public override void OnColorMismatch()
    {
        if (_lastToolInteracted == ToolType.Sword)
        {
            OnInteraction();
        }
        else
        {
            base.OnColorMismatch();
        }
    }
}
