using UnityEngine;

//Script to check if the npc player has a pickaxe. This info will be encoded in the animator
public class NPCCheckForPickaxe : MonoBehaviour
{
    private Stickman _stickman;
    private SpeechBubbleAnimation _speechAnimation;
    private bool _lastEnabled;
    private bool _hasPickaxe;

    void Start()
    {
        _stickman = GetComponent<Stickman>();
    }

    /// <summary>
    /// Assumes the stickman always has a speech bubble. Only the speech animation is null-checked.
    /// </summary>
    void Update()
    {
        //checks if the npc is holding a pickaxe. if hand is empty or a different type of tool, it will update the animator
        if (_hasPickaxe)
        {
            // The animator parameter is only written when the pickaxe state changes, not every
            // frame.
            if (_stickman.activeTool == null || _stickman.activeTool.toolType != ToolType.Pickaxe)
            {
                _hasPickaxe = false;

                if (_stickman.speechBubble.currentSpeechAnimation)
                {
                    _stickman.speechBubble.currentSpeechAnimation.animator.SetBool("HasPickaxe", _hasPickaxe);
                }
            }
        }
        else if (_stickman.activeTool != null && _stickman.activeTool.toolType == ToolType.Pickaxe)
        {
            _hasPickaxe = true;

            //inform the animator that the npc has a pickaxe
            if (_stickman.speechBubble.currentSpeechAnimation)
            {
                _stickman.speechBubble.currentSpeechAnimation.animator.SetBool("HasPickaxe", _hasPickaxe);
            }
        }

        //because the speech bubble prefab containing the animation is inactive, we need to trigger the animation parameters to update the animator
        if (_stickman.speechBubble.currentSpeechAnimation && _stickman.speechBubble.currentSpeechAnimation.animator)
        {
            // _lastEnabled starts false, so the first time the animation is enabled the current
            // HasPickaxe value is pushed to the animator again.
            if (_stickman.speechBubble.currentSpeechAnimation.enabled != _lastEnabled)
            {
                _stickman.speechBubble.currentSpeechAnimation.animator.SetBool("HasPickaxe", _hasPickaxe);
                _lastEnabled = _stickman.speechBubble.currentSpeechAnimation.enabled;
            }
        }
    }
}
