/*
 * Opens a door that also shows damaging tendrils, then hides them and closes the door once the
 * player leaves the tendril trigger. Open shows the tendrils and starts a 5-second grace period.
 * Update starts HideTendrils only when the door is open, the grace period is over, the player is
 * not present and no hide is already running.
 */
using UnityEngine;
using System.Collections;

public class MimicDoor : Door {
	public Animator mimicTendrils;
	public PlayerTrigger tendrilTrigger;
	public DamagePlayerTrigger tendrilDamage;
	public AudioClip tendrilHide;
	bool _hiding = false, _justOpened = false;
	
	public override void Start() {
		// The cast truncates the angle, so only an exact 0 or 180 gets the first orientation.
		int rotation = (int)transform.localRotation.eulerAngles.y;
		if(rotation == 0 || rotation == 180) {
			mimicTendrils.transform.localRotation = Quaternion.Euler(90, 90, 0);
		} else {
			mimicTendrils.transform.localRotation = Quaternion.Euler(0, 90, 0);
		}
		base.Start();
	}

	public override void Update () {
		base.Update();
		if(!_justOpened && open && !tendrilTrigger.playerIsPresent && !_hiding) {
			StartCoroutine(HideTendrils());
		}
	}
	
	public override void Open() {
		mimicTendrils.gameObject.SetActive(true);
		mimicTendrils.SetTrigger("Show");
		// Set to present so that Update can't hide the tendrils before the trigger has reported
		// anything.
		tendrilTrigger.playerIsPresent = true;
		tendrilDamage.gameObject.SetActive(true);
		tendrilTrigger.gameObject.SetActive(true);
		audioSource.Play();
		base.Open ();
		StartCoroutine(JustOpened());
	}
	
	public IEnumerator JustOpened() {
		_justOpened = true;
		yield return new WaitForSeconds(5f);
		_justOpened = false;
	}
	
	public IEnumerator HideTendrils() {
		_hiding = true;
		mimicTendrils.SetTrigger("Hide");
		audioSource.Stop();
		audioSource.PlayOneShot(tendrilHide);
		// Waits 1.5 s for the Hide animation to play before the tendrils are deactivated.
		yield return new WaitForSeconds(1.5f);
		tendrilDamage.gameObject.SetActive(false);
		tendrilTrigger.playerIsPresent = false;
		tendrilTrigger.gameObject.SetActive(false);
		mimicTendrils.gameObject.SetActive(false);
		Close();
		// Cleared only after Close, so Update can't start a second hide during the sequence.
		_hiding = false;
		enableInteraction = true;
		yield break;
	}
}
