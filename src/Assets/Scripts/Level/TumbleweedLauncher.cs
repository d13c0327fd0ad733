/*
 * Launches the idle tumbleweed nearest the player every 8 to 10 seconds. The first launch comes on
 * the first Update.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TumbleweedLauncher : MonoBehaviour {

    private float _tumbleCounter;
    private List<Tumbleweed> _weeds;

    public void Start()
    {
        // The list is built once, so tumbleweeds created later are never launched.
        _weeds = FindObjectsOfType<Tumbleweed>().ToList();
    }

    public void Update () {

        if (_tumbleCounter > 0)
        {
            _tumbleCounter -= Time.deltaTime;
        }
        else
        {
            LaunchWeed();
        }

    }

    public void LaunchWeed()
    {
        // The float overload includes both ends; the timer restarts even when no weed is idle.
        _tumbleCounter = Random.Range(8.0f, 10.0f);

        Tumbleweed closest = null;
        float closest_distance = 10000f;

        foreach (Tumbleweed weed in _weeds)
        {
            if (!weed.tumbling)
            {
                if (closest == null)
                {
                    // The first idle weed becomes the candidate whatever its distance; later idle
                    // weeds replace it only when closer.
                    closest = weed;
                    closest_distance = Vector3.Distance(weed.transform.position, Player.instance.transform.position);
                    continue;
                }
                else
                {
                    float distance = Vector3.Distance(weed.transform.position, Player.instance.transform.position);

                    if (distance < closest_distance)
                    {
                        closest = weed;
                        closest_distance = distance;
                        continue;
                    }
                }
            }
        }

        if (closest)
        {
            closest.Tumble();
        }
    }
}
