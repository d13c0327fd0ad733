/*
 * Carries the player on a moving point during a waterfall slide. Attaching parents the player to
 * this transform, makes them kinematic and turns off their collider; Update then pins them to the
 * recorded local offset each frame. Detaching undoes this and hides the point. Setting one of the
 * three public flags fires its action once, on the next Update.
 */
using UnityEngine;

public class WaterfallSlidePoint : MonoBehaviour {
	
	public bool attachTrigger = false;
	public bool detachTrigger = false;
	public bool animTrigger = false;
	public Animator anim;

	Vector3 offset;
	Vector3 start;

	// Use this for initialization
	void Start () {
		start = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if(attachTrigger) {
			AttachPlayer();
			attachTrigger = false;
		}

		if(detachTrigger) {
			DetachPlayer();
			detachTrigger = false;
		}

		if(animTrigger) {
			anim.enabled = true;
			animTrigger = false;
		}

		if(Player.instance.transform.parent == transform) {
			Player.instance.transform.localPosition = offset;
		}
	}

	public void AttachPlayer() {
		transform.position = start;
		gameObject.SetActive(true);
		Player.instance.transform.parent = transform;
		Player.instance.SetIsKinematic(true);
		// Recorded after parenting, so it is the player's position relative to this point, held
		// fixed while the animator moves the point.
		offset = Player.instance.transform.localPosition;
		Player.instance.collider.enabled = false;
	}

	public void DetachPlayer() {
		Player.instance.transform.parent = null;
		Player.instance.SetIsKinematic(false);
		Player.instance.collider.enabled = true;
		anim.enabled = false;
		gameObject.SetActive(false);
		transform.position = start;
	}

	public void Animate() {
		anim.enabled = true;
	}
}
