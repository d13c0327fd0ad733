/*
 * Plays a crush animation when the player enters its trigger, and a destroy animation when an ink
 * enemy carrying EnemyPitRat2 does.
 */
using UnityEngine;

public class CrushUnderFoot : MonoBehaviour
{
    public Animator animator;

    private void Start()
    {
        if (!animator)
        {
            // Falls back to this object's own Animator when none was assigned.
            animator = GetComponent<Animator>();
        }
    }

    public virtual void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            animator.SetTrigger("crush");
        }
        else if (collider.CompareTag("InkEnemy"))
        {
            // Other InkEnemy objects without this component leave the animator untouched.
            EnemyPitRat2 rat = collider.GetComponent<EnemyPitRat2>();
            if (rat)
            {
                animator.SetTrigger("destroy");
            }
        }
    }

}
