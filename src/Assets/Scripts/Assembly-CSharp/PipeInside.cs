/*
 * Scrolls the object downward while enabled, wrapping it back up by twice wrapPosition whenever it
 * falls past -wrapPosition. Once the timer runs out, the camera is lifted once, and the pages keep
 * sliding down until they are picked up.
 */
using UnityEngine;

public class PipeInside : MonoBehaviour {

	public float speed = 1f;
	public float timer = 3f;
	public float wrapPosition = 10f;
	public bool disabled = true;

	private bool _zoomedOut;
	public PageFragments pages;

	// Update is called once per frame
	void Update ()
	{
		if (!disabled)
		{
			transform.position += new Vector3(0, -Time.deltaTime * speed, 0);
			
			// With wrapPosition 10, reaching y = -10 moves the object up to y = 10.
			if (transform.position.y <= -wrapPosition)
			{
				transform.position += new Vector3(0, wrapPosition * 2f, 0);
			}
			
			if (timer > 0)
			{
				timer -= Time.deltaTime;
			}
			else
			{
				if (!_zoomedOut)
				{
					_zoomedOut = true;
					MainCamera.instance.transitionMode = CameraTransitionType.Decelerating;
					MainCamera.instance.UpdateCinematic(MainCamera.instance.targetVector + new Vector3(0, 10, 0), 0.7f);
				}
				if (pages && !pages.pickedUp)
				{
					pages.transform.position += new Vector3(0, -Time.deltaTime * speed, 0);
				}
			}
		}
	}
}
