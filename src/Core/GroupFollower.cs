/*
 * Each frame moves to the mean position of the follow objects that still exist, so (0,0,0) and
 * (4,2,0) give (2,1,0); with none it stays put.
 */
using UnityEngine;

public class GroupFollower : MonoBehaviour
{
	public GameObject[] follow;
	
	// Update is called once per frame
	private void Update () {
	    Vector3 averagePosition = Vector3.zero;
	    float c = 0;

	    for (int f = 0; f < follow.Length; f++)
	    {
	        if (follow[f])
	        {
	            c ++;
	            averagePosition += follow[f].transform.position;
	        }
	    }
	    if (c > 0)
	    {
	        averagePosition /= c;
	        transform.position = averagePosition;
	    }
	
	}
}
