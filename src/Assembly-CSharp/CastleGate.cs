/*
 * A gate opened by interaction: it plays "Open" and disables its collider before the base handling
 * runs. On a colour mismatch it shows an optional hint bubble that hides itself when done.
 */
using UnityEngine;

public class CastleGate : InteractableObject
{
    private Animator _animator;

    public SpeechBubble hintSpeechBubble;

    public override void Start()
    {
        _animator = GetComponent<Animator>();
        base.Start();
    }

    public override void OnColorMismatch()
    {
        base.OnColorMismatch();
        if (hintSpeechBubble)
        {
            hintSpeechBubble.hideOnComplete = true;
            hintSpeechBubble.ShowAnimation(0, string.Empty);
        }
    }

    public override void OnInteraction()
    {
        _animator.Play("Open");
        GetComponent<Collider>().enabled = false;
        base.OnInteraction();
    }
}
