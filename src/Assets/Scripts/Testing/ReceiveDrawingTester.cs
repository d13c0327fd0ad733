/*
 * Passes the set drawing ID to SharingService.instance.OnDrawing whenever the flag is on, checking
 * at Awake and every frame, and clears the flag so each setting fires once.
 */
using UnityEngine;

public class ReceiveDrawingTester : MonoBehaviour 
{
	public bool _recieveTestDrawing = false;
	public string recieveID = "b6bad1f021e140988ed89bfb951ffc76";

	void Awake()
	{
		if (_recieveTestDrawing) {
			_recieveTestDrawing = false;
			SharingService.instance.OnDrawing(recieveID);
		}
	}

	void Update()
	{
		if (_recieveTestDrawing) {
			_recieveTestDrawing = false;
			SharingService.instance.OnDrawing(recieveID);
		}
	}
}
