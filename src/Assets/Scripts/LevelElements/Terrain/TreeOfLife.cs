/*
 * On start, enables root motion and plays the state named Default followed by level.
 */
using UnityEngine;

public class TreeOfLife : MonoBehaviour
{
    public Animator animator;
    public int level = 1;

    void Start()
    {
        animator.applyRootMotion = true;

        animator.Play("Default" + level.ToString());
    }
}
