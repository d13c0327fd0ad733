/*
 * The breakable shell on an EnemyTurtle's back. Setup widens the animator set to the whole parent
 * hierarchy, so breaking the shell fires "ShellBroken" on all of them. Death then swaps the shell
 * click bounds for the sword ones, disables the player trigger and notifies the turtle.
 */
using UnityEngine;

public class ChoppableTurtleBack : InteractableDestructable
{
    public GameObject shellClickBounds;

    public GameObject swordClickBounds;

    private EnemyTurtle _turtle;

    public override void Setup()
    {
        base.Setup();
        _animators = base.transform.parent.GetComponentsInChildren<Animator>();
        _turtle = base.gameObject.GetComponentInParent<EnemyTurtle>();
    }

    public override void OnDeath()
    {
        base.OnDeath();
        Animator[] animators = _animators;
        foreach (Animator animator in animators)
        {
            animator.SetTrigger("ShellBroken");
        }
        shellClickBounds.SetActive(false);
        swordClickBounds.SetActive(true);
        playerTrigger.enabled = false;
        _turtle.ShellBroken();
    }

    public override void OnInteraction()
    {
        base.OnInteraction();
    }
}
