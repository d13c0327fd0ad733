/*
 * Breaks a set of ribs: DestroyRibs turns off every child collider at once, then fires each child
 * animator's Destroy trigger 0.33 seconds apart, so three ribs go at 0, 0.33 and 0.66 seconds. The
 * arrays are filled in Start, which must run first.
 */
using UnityEngine;
using System.Collections;

public class RibGate : MonoBehaviour {
	
	Animator[] _animators;
	Collider[] _colliders;
	
	// Use this for initialization
	void Start () {
		_animators = GetComponentsInChildren<Animator>();
		_colliders = GetComponentsInChildren<Collider>();
	}

	public void DestroyRibs() {
		for(int i = 0; i < _colliders.Length; i++) {
			_colliders[i].enabled = false;
		}
		StartCoroutine(AnimateDestroy());
	}

	public IEnumerator AnimateDestroy() {
		for(int i = 0; i < _animators.Length; i++) {
			_animators[i].SetTrigger("Destroy");
			yield return new WaitForSeconds(0.33f);
		}
	}
}
