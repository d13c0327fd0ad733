/*
 * Each LateUpdate, holds the transform at the position captured when locked became true, in world
 * or local space according to local.
 */
using UnityEngine;

public class LockPosition : MonoBehaviour {
	public bool local = false;
	public bool locked = false;
	
	private bool _lastLocked;
	private Vector3 _lockPos;
	
	void LateUpdate () {
		// On the frame locked changes, the position is only recorded or released; pinning starts
		// on the following frame.
		if (_lastLocked != locked) {
			_lastLocked = locked;
			if (locked) {
				if (!local) {
					_lockPos = transform.position;
				} else {
					_lockPos = transform.localPosition;
				}
			}
		} else if (locked) {
			if (!local) {
				transform.position = _lockPos;
			} else {
				transform.localPosition = _lockPos;
			}
		}
	}
}
