/*
 * Moves a Player-tagged collider from this trigger to an exit, which is exitOverride or else the
 * first child. It carries over the player's height offset from the entrance, or the whole offset
 * when keepXY is set. Flags can also shift the camera and walk target by the same jump, refresh
 * billboards, clear velocity, stop movement and change the background colour.
 */
using UnityEngine;

public class Teleporter : MonoBehaviour {

	public Transform exitOverride;
	Transform _exit;

	public GameObject enableOnEnter;

	public Teleporter sisterTeleporter;

	public bool changeBackgroundColor;
	public Color newBackgroundColor;

	public bool forceCameraUpdate;
	public bool keepXY;
	public bool keepY;
	public Billboard[] forceUpdate;

	public bool preserveMomentum = true;

	void Start () {

		if (exitOverride) {
		
			_exit = exitOverride;
		
		} else {
		
			_exit = transform.GetChild (0);
		
		}

		if (enableOnEnter) {

			enableOnEnter.SetActive(false);

		}
		
	}
	
	private void OnTriggerEnter(Collider other) {

		if (other.tag == "Player") {

			if (enableOnEnter) {

				enableOnEnter.SetActive(true);

			}

			Vector3 previousPos = other.transform.position;

			Vector3 exitPosition = _exit.position;
			if(keepXY) {
				// Example: entrance at (0,0,0), player at (1,2,0) and exit at (10,0,0) gives
				// (11,2,0); without keepXY only y carries over, giving (10,2,0).
				exitPosition -= transform.position - other.transform.position;
			
			} else {

				exitPosition.y -= (transform.position.y - other.transform.position.y);

			
			}

			if(forceCameraUpdate) {

				// The camera moves by the same delta as the player, so their relative framing is
				// unchanged after the jump.
				MainCamera.instance.transform.position -= previousPos - exitPosition;
				MainCamera.instance.ResetShakePos();
			
			}

			other.transform.position = exitPosition;

			if(forceCameraUpdate) {

				foreach(Billboard board in forceUpdate) {
				    for(int i = 0; i < 3; i++) {
				        board.LateUpdate();
				    }
				}


				if (WalkTarget.instance.isActiveAndEnabled) {

					WalkTarget.instance.transform.position -= previousPos - exitPosition;
					Player.instance.WalkToPoint (WalkTarget.instance.transform.position);

				}

			}

			if (!preserveMomentum) {
			
				Player.instance.rigidbody.velocity = Vector3.zero;
				Player.instance.rigidbody.angularVelocity = Vector3.zero;
			
			}

			if (!keepXY) {

				Player.instance.moving = false;
				Player.instance.StopMovement();

			}

			if (changeBackgroundColor) {

				MainCamera.instance.SetBackgroundColor(newBackgroundColor);

			}

		}
	}

}
