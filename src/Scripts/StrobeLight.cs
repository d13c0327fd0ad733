/*
 * Pulses a light between its starting intensity and minIntensity while tinting it toward light
 * purple, once StobeOn is called. The same call fades each light in disableLights to zero in turn
 * and then deactivates it.
 */
using UnityEngine;
using System.Collections;

public class StrobeLight : MonoBehaviour {

	public float strobeTime = 1f;
	float _strobeCounter;

	public float minIntensity = 0.2f;

	public bool strobeOn;
	Light _light;
	float _startingIntensity;

	public Light[] disableLights;

	Color _darkColor;

	void Start() {

		_light = GetComponent<Light> ();
		_startingIntensity = _light.intensity;

		_strobeCounter = strobeTime;

		_darkColor = Color.Lerp (Color.white, EpicColors.LightPurple, 0.35f);


	}

	void Update () {

		if (strobeOn) {

			if(_strobeCounter > 0f) {

				_strobeCounter -= Time.deltaTime;
			
			} else {

				_strobeCounter = strobeTime;
			
			}

			float lerpTime = strobeTime / 2f;
			// Ratio rises 0 to 1 and back to 0 over one period. With strobeTime 1, a counter of
			// 0.25 gives 0.5, a counter of 0.5 gives 1 (the dimmest point), and a counter of 0.75
			// gives (1 - 0.75) / 0.5 = 0.5.
			float ratio = (_strobeCounter < lerpTime) ? (_strobeCounter / lerpTime) : (strobeTime - _strobeCounter) / lerpTime;

			_light.intensity = Mathf.Lerp (_startingIntensity, minIntensity, ratio);
			_light.color = Color.Lerp (Color.white, _darkColor, ratio);
			
		} else if (_light.intensity != _startingIntensity) {

			_light.intensity = _startingIntensity;
		
		}
		
	}

	public void StobeOn() {

		strobeOn = true;
		StartCoroutine (DimLights ());
	
	}

	public IEnumerator DimLights() {

		for (int i = 0; i < disableLights.Length; i++) {

			while (disableLights [i].intensity > 0) {

				disableLights[i].intensity -= Time.deltaTime / 3f;
				yield return null;

			}

			disableLights[i].gameObject.SetActive(false);

		}

	}

}
