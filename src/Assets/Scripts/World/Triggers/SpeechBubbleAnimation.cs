/*
 * Holds one piece of animated bubble content. Show activates it and restarts its initial state,
 * and Complete publishes "complete" on the Messenger's speech channel before hiding it.
 */
using UnityEngine;

public class SpeechBubbleAnimation : MonoBehaviour
{
	public bool visible;
	public string initialState;

	[HideInInspector]
	public Animator animator;

	void Awake ()
	{
		animator = GetComponent<Animator>();
	}

	public void Show ()
	{
		visible = true;
		gameObject.SetActive(true);
		if(animator && !string.IsNullOrEmpty(initialState))
		{
			animator.Play(initialState);
		}
	}

	public void Hide ()
	{
		visible = false;
		gameObject.SetActive(false);
	}

	public void Complete ()
	{
		Messenger.instance.Publish("speech", new Message(this, "complete"));
		Hide();
	}
}
