/*
 * Loads the player's selected friend drawing from save data and builds a StickmanDrawing child
 * under this object. While evil has not been defeated, it turns that drawing evil and reparents
 * six scene-assigned overlay transforms onto its eye, hand and center anchors. After setup, a
 * coroutine waits for the drawing's distortion animator, slows it for a while, then restores
 * normal speed. If no friend drawing is selected, nothing is created and the overlays keep their
 * scene state.
 */
using UnityEngine;
using System.Collections;

/* TitleScreenFriend is similar to TitleScreenStickman and manages drawing friends who walk around on the TitleScreen scene. */
public class TitleScreenFriend : MonoBehaviour 
{	
	/// <summary>
	/// The six evil overlays are assigned in the inspector and are only activated and reparented
	/// when evil is not yet defeated.
	/// </summary>
	public Transform evilEyeRight;
	public Transform evilEyeLeft;
	public Transform evilHandRight;
	public Transform evilHandLeft;
	public Transform evilBodyFront;
	public Transform evilBodyBack;

	private StickmanDrawing _stickmanDrawing;

	void Start()
	{
		DrawingData data;
		// GetSelectedData returning false skips everything: no drawing, no overlays and no
		// coroutine.
		if(SaveGameManager.instance.GetSelectedData(out data, DrawingType.Friend))
		{
			_stickmanDrawing = new GameObject().AddComponent<StickmanDrawing>();
			_stickmanDrawing.transform.parent = transform;
			// The child takes this object's layer so that layer-based camera culling treats it the
			// same way.
			_stickmanDrawing.gameObject.layer = gameObject.layer;
			_stickmanDrawing.transform.localPosition = Vector3.zero;
			_stickmanDrawing.transform.localScale = Vector3.one;
			_stickmanDrawing.name = "Friend";
			_stickmanDrawing.LoadDrawing(data);

			if(!SaveGameManager.instance.saveData.evilDefeated)
			{
				_stickmanDrawing.combinedMesh.MakeEvil();

				evilEyeLeft.gameObject.SetActive(true);
				// Parenting to the eye anchor makes the overlay follow the eye as the drawing
				// moves; it sits at local z -0.25, on the same side as evilBodyFront.
				evilEyeLeft.transform.parent = _stickmanDrawing.leftEyeWorld.transform;
				evilEyeLeft.transform.localPosition = new Vector3(0.0f,0.0f,-0.25f);
				// This multiplies the existing scale rather than replacing it, so a head width of
				// 10 doubles the prefab scale and a width of 5 leaves it unchanged.
				evilEyeLeft.transform.localScale *= _stickmanDrawing.head.width / 5f;
				evilEyeLeft.transform.localRotation = Quaternion.Euler(Vector3.zero);

				evilEyeRight.gameObject.SetActive(true);
				evilEyeRight.transform.parent = _stickmanDrawing.rightEyeWorld.transform;
				evilEyeRight.transform.localPosition = new Vector3(0.0f,0.0f,-0.25f);
				evilEyeRight.transform.localScale *= _stickmanDrawing.head.width / 5f;
				evilEyeRight.transform.localRotation = Quaternion.Euler(Vector3.zero);
				
				evilHandLeft.gameObject.SetActive(true);
				evilHandLeft.transform.parent = _stickmanDrawing.leftHandWorld.transform;
				evilHandLeft.transform.localPosition = new Vector3(0.0f,0.0f,-0.25f);
				// The hands get fixed rotations of 200 and 160 degrees, 20 degrees either side of
				// 180, and keep their own scale.
				evilHandLeft.transform.localRotation = Quaternion.Euler(0.0f,0.0f,200.0f);
				
				evilHandRight.gameObject.SetActive(true);
				evilHandRight.transform.parent = _stickmanDrawing.rightHandWorld.transform;
				evilHandRight.transform.localPosition = new Vector3(0.0f,0.0f,-0.25f);
				evilHandRight.transform.localRotation = Quaternion.Euler(0.0f,0.0f,160.0f);
				
				evilBodyFront.gameObject.SetActive(true);
				evilBodyFront.transform.parent = _stickmanDrawing.centerWorld.transform;
				evilBodyFront.transform.localPosition = new Vector3(0.0f,1.0f,-0.22f);
				// The body pieces get an absolute 8 by 8 scale, unlike the eyes, which are sized
				// from the head width.
				evilBodyFront.transform.localScale = new Vector3(8.0f,8.0f,1.0f);
				evilBodyFront.transform.localRotation = Quaternion.Euler(Vector3.zero);
				
				evilBodyBack.gameObject.SetActive(true);
				evilBodyBack.transform.parent = _stickmanDrawing.centerWorld.transform;
				// The back piece sits at local z +0.25 and the front piece at -0.22, both 1 unit
				// above the center anchor.
				evilBodyBack.transform.localPosition = new Vector3(0.0f,1.0f,0.25f);
				evilBodyBack.transform.localScale = new Vector3(8.0f,8.0f,1.0f);
				evilBodyBack.transform.localRotation = Quaternion.Euler(Vector3.zero);
			}

			StartCoroutine(OffsetAnimation());
		}
	}

	IEnumerator OffsetAnimation()
	{
		// This loops each frame until distortion and its animator both exist; if they never
		// appear, the coroutine never finishes.
		while(!_stickmanDrawing.distortion || !_stickmanDrawing.distortion.animator)
		{
			yield return null;
		}

		// Five seconds at half speed advances the animation by only 2.5 seconds. It therefore ends
		// 2.5 seconds behind a full-speed animator started at the same moment.
		_stickmanDrawing.distortion.animator.speed = 0.5f;
		yield return new WaitForSeconds(5.0f);
		_stickmanDrawing.distortion.animator.speed = 1.0f;
	}
}
