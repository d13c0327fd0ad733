/*
 * Shows the device's accelerometer reading as text every updateInterval seconds, using a countdown
 * that resets after each refresh.
 */
using UnityEngine;

[RequireComponent (typeof(GUIText))]

public class DevTest : MonoBehaviour
{
	private GUIText _text;
	private float _timeleft;
	
	public float updateInterval = 0.5F;
	
	void Start() {
		_text = GetComponent<GUIText>();
		_timeleft = updateInterval;
	}
	
	void Update() {
		_timeleft -= Time.deltaTime;
		if( _timeleft <= 0.0 )
		{
			string text = Input.acceleration.ToString();

			_text.text = text;
				
			_timeleft = updateInterval;
		}
	}
}
