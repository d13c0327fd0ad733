/*
 * A tool that a Stickman holds in one hand. It equips itself to a parent Stickman at Start, and
 * Update re-equips it whenever it has a character but is not carried. Equipping makes it the
 * character's active tool. The tool is then either parented to the hand transform, offset by
 * handlePoint, or, with avoidParenting, it stores the hand and copies its position every frame.
 * Power and speed are fixed at 1, and their setters discard values.
 */
using UnityEngine;

public class CarriedObject : MonoBehaviour, ITool
{
    public ToolType type;

    public Hand hand;

    public Stickman character;

    public bool carried;

    public Vector3 handlePoint;

    public bool rotateOnCarry;

    public Vector3 rotationOnCarry;

    public Animator animator;

    public bool avoidParenting;

    private Transform _handTransform;

    public Rigidbody rigidbody;

    public bool masterTool { get; set; }

    public ToolType toolType
    {
        get
        {
            return type;
        }
        set
        {
            type = value;
        }
    }

    public EpicColor toolColor { get; set; }

    public float toolPower
    {
        get
        {
            return 1f;
        }
        set
        {
        }
    }

    public float toolSpeed
    {
        get
        {
            return 1f;
        }
        set
        {
        }
    }

    private void Awake()
    {
        rigidbody = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();
    }

    protected virtual void Start()
    {
        if (!animator)
        {
            // Falls back to a child animator when the object itself has none.
            animator = GetComponentInChildren<Animator>();
        }
        if (base.transform.parent)
        {
            character = base.transform.parent.GetComponent<Stickman>();
            if (character)
            {
                EquipTo(character);
            }
        }
    }

    protected virtual void Update()
    {
        if (!carried && character)
        {
            EquipTo(character);
        }
        // Follows the stored hand every frame, with handlePoint subtracted as a world-space
        // offset.
        if (carried && avoidParenting)
        {
            base.transform.position = _handTransform.position - handlePoint;
        }
    }

    public virtual void EquipTo(Stickman stickman)
    {
        if (stickman && stickman.stickman)
        {
            if (rotateOnCarry)
            {
                base.transform.localRotation = Quaternion.Euler(rotationOnCarry);
            }
            character = stickman;
            // Hand.None means using whichever hand the character currently has active; an
            // explicitly set hand is kept.
            if (hand == Hand.None)
            {
                hand = character.activeHand;
            }
            carried = true;
            character.activeTool = this;
            // Any hand other than Left resolves to the right hand transform.
            SetHand(hand, (hand != Hand.Left) ? character.stickman.rightHandWorld : character.stickman.leftHandWorld);
        }
    }

    public void SetHand(Hand newHand, Transform handTransform)
    {
        if (avoidParenting)
        {
            _handTransform = handTransform;
            return;
        }
        // The rotation set before parenting, such as rotationOnCarry, is captured and restored, so
        // it applies as a local rotation under the hand.
        Quaternion localRotation = base.transform.localRotation;
        base.transform.parent = handTransform;
        base.transform.localPosition = -handlePoint;
        base.transform.localRotation = localRotation;
    }

    public void PlayInteractAnimation()
    {
        animator.SetTrigger("Use");
    }
}
