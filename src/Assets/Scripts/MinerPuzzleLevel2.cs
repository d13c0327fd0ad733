/*
 * Polls the miner's held tool every frame for the level 2 wall puzzle. Picking up a pickaxe makes
 * the miner happy and walks him to the wall, which only happens once; after a one-second countdown
 * he starts chopping. Losing the pickaxe makes him sad and idle. When the wall dies, the speech
 * bubble switches to a thank-you and the script stops doing anything further.
 */
using UnityEngine;

public class MinerPuzzleLevel2 : MonoBehaviour
{
    private NPC _miner;
    private bool _hasPickaxe;
    private bool _walkedToWall;
    private bool _wallIsBroken;
    /// <summary>
    /// The timer counts down only while a pickaxe is held and is never reset. After the first
    /// second, any later pickup goes straight to chopping.
    /// </summary>
    private float _walkTimer = 1f;

    public InteractableMiner wall;
    public Transform walkDestination;
    public AudioClip celebrate;
    public AudioClip sad;

    void Start()
    {
        _miner = GetComponent<NPC>();
    }

    void Update()
    {
        // Once the wall is broken, every later frame returns here.
        if (_wallIsBroken)
        {
            return;
        }

        if (_hasPickaxe)
        {
            // The tool is gone or was swapped, so the loss is handled once, on the frame it is
            // noticed.
            if (_miner.activeTool == null || _miner.activeTool.toolType != ToolType.Pickaxe)
            {
                _hasPickaxe = false;
                //show doesn't have a pickaxe anymore
                if (_miner.speechBubble && _miner.speechBubble.currentSpeechAnimation)
                {
                    _miner.speechBubble.ShowAnimation(0, "NoPickaxe");
                }

                OnPickaxeUnequipped();
            }

            if (_walkTimer > 0f)
            {
                _walkTimer -= Time.deltaTime;

                // The walk is issued only on the first frame with a pickaxe.
                if (!_walkedToWall)
                {
                    _walkedToWall = true;

                    //when walking front of the wall, point speech bubble to the left to not cover the wall
                    if (_miner.speechBubble)
                    {
                        _miner.speechBubble.bubbleAlignment = HorizontalAlignment.Left;
                    }

                    _miner.WalkToPoint(walkDestination.transform.position);
                }
            }
            else
            {
                //start cutting if miner has pickaxe and wall isn't dead yet
                if (!wall.dead && _hasPickaxe && !_miner.moving && _miner.currentAction != StickmanAction.Chopping)
                {
                    // The condition rechecks _hasPickaxe because the loss branch above can clear
                    // it in this same frame. The moving and Chopping checks stop the action from
                    // being restarted every frame.
                    _miner.SetInteractTarget(wall);
                    _miner.SetAction(StickmanAction.Chopping);
                }
            }
        }
        else
        {
            if (_miner.activeTool != null && _miner.activeTool.toolType == ToolType.Pickaxe)
            {
                _hasPickaxe = true;
                //show has a pickaxe
                if (_miner.speechBubble && _miner.speechBubble.currentSpeechAnimation)
                {
                    // Proximity speech is suppressed while the pickaxe animation shows; it is
                    // switched back on when the wall breaks.
                    _miner.speechTrigger.ignore = true;
                    _miner.speechBubble.ShowAnimation(0, "MorePickaxes");
                }

                OnPickaxeEquipped();
            }
        }

        if (wall.dead)
        {
            // This is latched so the bubble reset below runs only once.
            _wallIsBroken = true;

            //when wall is broken, stop showing speech bubble animation for the rest of the game and and go back to trigger on proximity
            if (_miner.speechBubble)
            {
                _miner.speechTrigger.ignore = false;
                _miner.speechTrigger.showAnimation = false;
                _miner.speechBubble.bubbleAlignment = HorizontalAlignment.Center;
                _miner.speechBubble.HideAnimation();
                _miner.speechBubble.SetTextKey("Thanks", 36);
            }
        }
    }

    public void OnPickaxeEquipped()
    {
        _miner.SetInteractTarget(wall);
        _miner.activeHand = Hand.Left;
        _miner.SetStickman(StickmanVariant.Happy, true);
        _miner.audioSource.PlayOneShot(celebrate);
    }

    public void OnPickaxeUnequipped()
    {
        _miner.SetAction(StickmanAction.Idle);
        _miner.SetStickman(StickmanVariant.Sad, true);
        _miner.audioSource.PlayOneShot(sad);
    }
}
