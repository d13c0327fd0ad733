using System.Collections.Generic;
using UnityEngine;

// Base of every prop a stickman can use a tool on (doors, lockboxes, rocks, switches, NPCs...).
// The player targets it through an InteractableBounds collider; when the stickman's swing lands,
// Stickman calls Interact(tool, power, colour, actor). The hit is handled on the next Update:
// a supported tool of the right colour reaches OnInteraction, a wrong colour OnColorMismatch.
public class InteractableObject : MonoBehaviour
{
    [Header("Interaction")]
    public List<ToolType> supportedToolTypes = new List<ToolType>();
    [Tooltip("Colour a tool must have to work here (None = any colour)")]
    public EpicColor interactableColor = EpicColor.None;
    public bool enableInteraction = true;
    [Tooltip("Stop accepting tools after the first successful interaction")]
    public bool singleInteraction;

    [Tooltip("Tells whether the player stands close enough to interact; found in children if empty")]
    public PlayerTrigger playerTrigger;

    [Header("Sound")]
    public AudioSource audioSource;
    public AudioClip interactClip;

    [Tooltip("Holds the visible parts of the prop (SetColor tints the renderers under it)")]
    public GameObject renderersParent;

    protected Animator[] _animators = new Animator[0];
    protected Stickman _lastActor;
    protected ToolType _lastToolInteracted = ToolType.None;

    private bool _targeted;
    private bool _interactionPending;
    private bool _colorMismatchPending;

    public virtual void Start()
    {
        Setup();
    }

    public virtual void Setup()
    {
        if (!playerTrigger)
        {
            playerTrigger = GetComponentInChildren<PlayerTrigger>();
        }
        if (!audioSource)
        {
            audioSource = GetComponent<AudioSource>();
        }
        _animators = GetComponentsInChildren<Animator>();
    }

    public virtual void Update()
    {
        if (_interactionPending)
        {
            _interactionPending = false;
            if (_colorMismatchPending)
            {
                _colorMismatchPending = false;
                OnColorMismatch();
            }
            else
            {
                OnInteraction();
            }
        }

        if (_targeted && !enableInteraction)
        {
            SetTargeted(false);
        }
    }

    // A tool (or a bare hand, ToolType.None) lands on the prop.
    public virtual void Interact(ToolType tool = ToolType.None, float power = 0, EpicColor color = EpicColor.None, Stickman actor = null)
    {
        if (!enableInteraction)
        {
            return;
        }
        if (!supportedToolTypes.Contains(tool) && !supportedToolTypes.Contains(ToolType.None))
        {
            return;
        }

        _lastToolInteracted = tool;
        _lastActor = actor;
        _colorMismatchPending = interactableColor != EpicColor.None && color != interactableColor;
        _interactionPending = true;
    }

    public virtual void OnInteraction()
    {
        PlayInteractionSound();

        if (singleInteraction)
        {
            enableInteraction = false;
        }
    }

    // The tool had the wrong colour: nothing happens and the stickman stops trying.
    public virtual void OnColorMismatch()
    {
        if (_lastActor)
        {
            _lastActor.CancelAction();
        }
    }

    public virtual void PlayInteractionSound()
    {
        if (audioSource && interactClip)
        {
            audioSource.PlayOneShot(interactClip);
        }
    }

    public void SetColor(Color color)
    {
        GameObject root = renderersParent ? renderersParent : gameObject;
        foreach (Renderer r in root.GetComponentsInChildren<Renderer>())
        {
            r.material.color = color;
        }
    }

    // The player picked this prop as the target of the next action (or dropped it).
    public void SetTargeted(bool isTargeted)
    {
        _targeted = isTargeted;
    }
}
