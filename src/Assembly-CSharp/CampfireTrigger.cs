/*
 * Douses the campfire once by setting the flag, firing the animator's "Rain" trigger and
 * destroying this object; later calls do nothing.
 */
using UnityEngine;

public class CampfireTrigger : MonoBehaviour
{
    public bool isDoused;

    public Animator animator;

    public void DouseCampfire()
    {
        if (!isDoused)
        {
            isDoused = true;
            animator.SetTrigger("Rain");
            Object.Destroy(base.gameObject);
        }
    }
}
