/*
 * Once at start, gives each direct child a random height between -0.3 and 0.3 and keeps its x and
 * z.
 */
using UnityEngine;

public class InkPositioner : MonoBehaviour
{
    void Start()
    {
        foreach (Transform t in transform)
        {
            t.position = new Vector3(t.position.x, Random.Range(-0.3f, 0.3f), t.position.z);
        }
    }
}
