/*
 * Detects objects resting on the plate by counting the colliders in a box above it and comparing
 * that count with a baseline taken in Awake. Anything already overlapping at Awake, such as the
 * plate's own collider if the mask includes it, is part of the baseline. When the state changes,
 * the plate sinks 0.25 units or rises back at 1 unit/s and fires the first persistent listener of
 * the matching event.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class PressurePlate : MonoBehaviour {
	public LayerMask layerMask = ~LayerMaskConstants.Rainable;
	public EventTrigger.TriggerEvent activateMethod, deactivateMethod;
	public bool activated;	//For affecting how lights blink in room 20
	public AudioClip downSound, upSound;
	Vector3 extents;
	int initialResults;
	float _startY;
	AudioSource _audioSource;
	
	void Awake() {
		_startY = transform.position.y;
		Collider collider = GetComponent<Collider>();
		extents = collider.bounds.extents;
		// The box is centred 0.5 units above the plate and uses the collider's extents as its
		// half-size.
		initialResults = Physics.OverlapBox(transform.position + Vector3.up * 0.5f, extents, Quaternion.identity, layerMask).Length;
		_audioSource = GetComponent<AudioSource>();
	}
	
	public void Update() {
		// The count must exceed the baseline; for example, a baseline of 1 with one object on the
		// plate gives 2, which activates it.
		bool result = Physics.OverlapBox(transform.position + Vector3.up * 0.5f, extents, Quaternion.identity, layerMask).Length > initialResults;
		if(activated != result) {
			activated = result;
			if(activated && activateMethod != null) {
				StopAllCoroutines();
				StartCoroutine(Lower());
				FireMethod(activateMethod);
			} else if(!activated && deactivateMethod != null) {
				StopAllCoroutines();
				StartCoroutine(Raise());
				FireMethod(deactivateMethod);
			}
		}
	}
	
	//From DoorButton.cs
	public void FireMethod(EventTrigger.TriggerEvent method) {
		// Only listener 0 is used, its target must be a MonoBehaviour, and the method is called by
		// name through SendMessage with no argument.
		MonoBehaviour mono = (method.GetPersistentTarget(0) as MonoBehaviour);
		if(mono) {
			mono.SendMessage(method.GetPersistentMethodName(0));
		}
	}
	
	private IEnumerator Raise() {
		_audioSource.PlayOneShot(upSound);
		while(transform.position.y < _startY) {
			transform.position += Vector3.up * Time.deltaTime;
			yield return null;
		}
	}
	
	private IEnumerator Lower() {
		_audioSource.PlayOneShot(downSound);
		while(transform.position.y > _startY - 0.25f) {
			transform.position += Vector3.down * Time.deltaTime;
			yield return null;
		}
	}
}
