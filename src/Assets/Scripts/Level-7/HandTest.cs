/*
 * Each frame snaps this object onto the stickman's left hand (hand 0) or right hand (hand 1);
 * setting stickmanTrigger finds the stickman in the scene again.
 */
using UnityEngine;

public class HandTest : MonoBehaviour
{
    [Range(0,1)]
    public int hand;

    public bool stickmanTrigger;

    public StickmanDrawing stickman;

    // Use this for initialization
	private void Start ()
	{
	    stickman = Player.instance.stickman;
	}
	
	// Update is called once per frame
	private void Update ()
	{
	    if (stickmanTrigger)
	    {
	        stickmanTrigger = false;
	        stickman = FindObjectOfType<StickmanDrawing>();
	    }
	    if(stickman != null)
	    {
	        // If a hand transform is missing, the object stays where it is.
	        if(hand == 0 && stickman.leftHandWorld != null)
	        {
	            transform.position = stickman.leftHandWorld.position;
	        }
	        if(hand == 1 && stickman.rightHandWorld != null)
	        {
	            transform.position = stickman.rightHandWorld.position;
	        }
	    }
	}
}
