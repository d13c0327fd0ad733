/*
 * Drives a pipe segment through a cycle of growing taller and shrinking back, with sounds. Setting
 * isIdle starts a one-second wait, after which the segment extends toward its start height plus 3.
 * At a height of 4 it counts as fully extended, waits another second, then shrinks toward its
 * start scale until its height is 1.5 or less.
 */
using UnityEngine;

public class PipePunctureAnimation : MonoBehaviour {

	public bool isIdle;
	private float _timerExtend;
	private float _timerRetract;

	private float _timeDuringExtend = 1f;
	private float _timeDuringRetract = 1f;

	public bool _isRetracting;
	public bool _isExtending;
	public bool _isScaledMax;

	Vector3 _scaleMax;
	Vector3 _scaleMin;

	private AudioSource _audioSource;
	public AudioClip[] soundExtend;
	public AudioClip[] soundRetract;

	// Use this for initialization
	void Start () {

		_scaleMin = transform.localScale;
		// Only the height grows; with a start height of 1 the target is 4, the height at which
		// Update counts it as fully extended.
		_scaleMax = new Vector3(transform.localScale.x, transform.localScale.y + 3.0f, transform.localScale.z);

		_audioSource = GetComponent<AudioSource>();
	
	}
	
	// Update is called once per frame
	void Update () {

		if(isIdle) {

			UpdateTimerWaitToExtend();

		}

		if(_isScaledMax == false) {
			
			if(_isExtending == true) {
				
				
				if(transform.localScale.y >= 4.0f) {
					
					_isScaledMax = true;
					_isExtending = false;
					
				}
				
			}
			
			if(_isExtending == true) {
				
				if(transform.localScale.y <= _scaleMax.y) {
					
					transform.localScale = Vector3.Lerp (transform.localScale, _scaleMax, Time.deltaTime * 25.0f);
					
				}
				
			}
			
		}  else {

			if(_isRetracting == true) {
				
				if(transform.localScale.y <= 1.5f) {
					
					_isScaledMax = false;
					_isRetracting = false;
					// Returning here skips the retract timer for this frame; nothing here sets
					// isIdle back to true, so the next extension needs it set from outside.
					return;
					
				}
				
			}
			
			if(_isRetracting == true && transform.localScale.y >= _scaleMin.y) {
				
				transform.localScale = Vector3.Lerp (transform.localScale, _scaleMin, Time.deltaTime * 5.0f);
				
			} else {
				
				UpdateTimerWaitToRetract();
				
			}
			
		}
	
	}

	public void UpdateTimerWaitToRetract() {

		_timerRetract += Time.deltaTime;

		if(_timerRetract >= _timeDuringRetract) {
	
			_timerRetract = 0;

			_isRetracting = true;

			// Random.Range with integers excludes its maximum, so this picks clip 0 or 1.
			_audioSource.PlayOneShot(soundRetract[Random.Range (0,2)]);
		}

	}

	public void UpdateTimerWaitToExtend() {

		_timerExtend += Time.deltaTime;
		
		if(_timerExtend >= _timeDuringExtend) {
			
			_timerExtend = 0;

			_isExtending = true;
			isIdle = false;

			_audioSource.PlayOneShot(soundExtend[Random.Range (0,2)]);
		}


	}

}
