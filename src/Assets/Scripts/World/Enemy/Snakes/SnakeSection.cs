/*
 * Fires Fade on its animator. An unassigned animator is found in the children, with its warnings
 * muted.
 */
using UnityEngine;

public class SnakeSection : MonoBehaviour
{
	public Animator animator;

	void Start ()
	{
		if(animator == null)
		{
			animator = GetComponentInChildren<Animator>();
			animator.logWarnings = false;
		}
	}

	public void Fade ()
	{
		animator.SetTrigger("Fade");
	}
}
