/*
 * Reads the local positions of the hand, foot and eye marker objects once, in Awake. It then
 * destroys those markers and the reference object, so only the captured Vector3 values remain.
 */
using UnityEngine;

public class StickmanFeatures : MonoBehaviour {

	[HideInInspector]
	public Vector3 leftHand;
	[HideInInspector]
	public Vector3 rightHand;

	[HideInInspector]
	public Vector3 leftFoot;
	[HideInInspector]
	public Vector3 rightFoot;

	[HideInInspector]
	public Vector3 leftEye;
	[HideInInspector]
	public Vector3 rightEye;

	public GameObject reference;

	public GameObject leftHandObject;
	public GameObject rightHandObject;

	public GameObject leftFootObject;
	public GameObject rightFootObject;

	public GameObject leftEyeObject;
	public GameObject rightEyeObject;

	private void Awake() {
	
		leftHand = leftHandObject.transform.localPosition;
		rightHand = rightHandObject.transform.localPosition;
		leftFoot = leftFootObject.transform.localPosition;
		rightFoot = rightFootObject.transform.localPosition;
		leftEye = leftEyeObject.transform.localPosition;
		rightEye = rightEyeObject.transform.localPosition;

		// The positions are copied above before any Destroy call, because later code can only use
		// the stored values once the markers are gone.
		Destroy (reference);
		Destroy (leftHandObject);
		Destroy (rightHandObject);
		Destroy (leftFootObject);
		Destroy (rightFootObject);
		Destroy (leftEyeObject);
		Destroy (rightEyeObject);


	}
	
}
