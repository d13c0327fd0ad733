/*
 * Counts 60 Update calls (frames, not seconds) and then deactivates the middle and bottom objects
 * once.
 */
using UnityEngine;

public class Level3Top : MonoBehaviour {

    public int startDelay;
    public bool started;
    public GameObject middle;
    public GameObject bottom;

	void Update () {

        if (startDelay < 60)
        {
            startDelay++;
        }
        else if (!started)
        {
            middle.SetActive(false);
            bottom.SetActive(false);

            started = true;
        }
	}
}
