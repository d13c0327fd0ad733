/*
 * Moves a cutscene bird between points, turns it to face the way it travels and sets its flying
 * and page-carrying animator flags. MoveToPoint sets up a timed lerp that Update advances each
 * frame, or jumps straight to the target while the camera is skipping a cutscene. The same skip
 * flag also cuts every coroutine wait short. Most public methods use references cached in Start,
 * and Start needs a PageFragments object in the scene.
 */
using UnityEngine;
using System.Collections;

public class SmallBird : MonoBehaviour
{
	public float speed = 4;
	public Vector3 targetPos;
	public Vector3 startPos;
	public float moveTime;
	public float moveTimer;
	public bool moving;
	public Transform[] cutscenePoints;
	public int index;
	public Transform pagePoint;
	public Transform pagePoint2;

	private Animator _anim;
	private GameObject _pages;
	private SpeechBubble _speechBubble;

	private void Start ()
	{
		_anim = GetComponentInChildren<Animator>();
		_pages = FindObjectOfType<PageFragments>().gameObject;
		_speechBubble = GetComponentInChildren<SpeechBubble>();
	}

	private void Update ()
	{
		if(moving)
		{
			moveTimer += Time.deltaTime;

			// Lerp clamps the fraction to 1, so once the timer passes moveTime the bird sits
			// exactly on targetPos and the check below ends the move.
			transform.position = Vector3.Lerp(startPos, targetPos, moveTimer/moveTime);

			if(transform.position == targetPos)
			{
				moving = false;
			}
		}
	}

	public void MoveToPoint (Vector3 newTarget)
	{
		_speechBubble.Hide();
		targetPos = newTarget;
		startPos = transform.position;

		if(MainCamera.instance.skippingCutscene)
		{
			// Flips only when the horizontal direction of travel disagrees with the sign of the x
			// scale. The y and z scale are reset to 1.
			if((targetPos.x > startPos.x && transform.localScale.x < 0) || 
				(targetPos.x < startPos.x && transform.localScale.x > 0))
			{
				transform.localScale = new Vector3(-1 * transform.localScale.x, 1, 1);
			}

			transform.position = targetPos;
		}
		else
		{
			moveTimer = 0;
			// The duration comes from the distance, so the speed stays constant: 8 units at speed
			// 4 take 2 seconds.
			moveTime = Vector3.Distance(startPos, targetPos)/speed;

			if((targetPos.x > startPos.x && transform.localScale.x < 0) || 
				(targetPos.x < startPos.x && transform.localScale.x > 0))
			{
				transform.localScale = new Vector3(-1 * transform.localScale.x, 1, 1);
			}

			moving = true;
		}
	}

	public void TakeOff ()
	{
		_speechBubble.Hide();
		_anim.SetBool("Flying", true);
	}

	public void Land ()
	{
		_anim.SetBool("Flying", false);
	}

	public void PickUpPages ()
	{
		_speechBubble.Hide();
		_anim.SetBool("Pages", true);
		_anim.SetBool("Flying", true);
		StartCoroutine(DisablePages());
	}

	public void DropOffPages ()
	{
		_speechBubble.Hide();
		_anim.SetBool("Pages", false);
		StartCoroutine(EnablePages());
	}

	public IEnumerator MoveToPointDelayed (Vector3 newTarget, float delay = 0f)
	{
		float timer = 0;
		while(!MainCamera.instance.skippingCutscene && timer < delay)
		{
			timer += Time.deltaTime;
			yield return null;
		}

		MoveToPoint(newTarget);
	}

	public void MoveToNextPoint ()
	{
		// Each call uses the next cutscene point, and calls after the last point do nothing.
		if(index < cutscenePoints.Length)
		{
			MoveToPoint(cutscenePoints[index].position);
			index++;
		}
	}

	public void FlipBird ()
	{
		transform.localScale = new Vector3(-1 * transform.localScale.x, 1, 1);
	}

	private IEnumerator DisablePages ()
	{
		float timer = 0;
		while(!MainCamera.instance.skippingCutscene && timer < 4)
		{
			timer += Time.deltaTime;
			yield return null;
		}

		if(_pages)
		{
			// Runs four seconds after pickup and parks the pages at pagePoint2 before hiding them.
			_pages.transform.position = pagePoint2.position;
			_pages.SetActive(false);
		}
	}

	private IEnumerator EnablePages ()
	{
		float timer = 0;
		while(!MainCamera.instance.skippingCutscene && timer < 1.5f)
		{
			timer += Time.deltaTime;
			yield return null;
		}
		
		if(_pages)
		{
			_pages.SetActive(true);
		}
	}
}
