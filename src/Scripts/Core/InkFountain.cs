/*
 * Leaves a trail of ink sprites as the object moves. Each time it has moved more than
 * distanceThreshold since the last drop, it turns to face its travel direction. It then spawns one
 * of two sprites at a random sideways offset and a small random height. lastPos only updates when
 * a sprite is dropped, so slow movement adds up until it crosses the threshold.
 */
using UnityEngine;

public class InkFountain : MonoBehaviour
{

    public Transform inkSprite;
	public Transform inkSprite2;

    public Vector3 lastPos;

    public float distanceThreshold = .25f;

    public float widthParam = 2f;

    public float yMod = 0.05f;

    void Start()
    {
        lastPos = transform.position;
    }

    void Update()
    {
        if (Vector3.Distance(transform.position, lastPos) > distanceThreshold)
        {
            Vector3 diff = transform.position - lastPos;
            diff.Normalize();

            transform.rotation = Quaternion.LookRotation(diff);

            // The cross product of forward and up gives a horizontal axis perpendicular to the
            // travel direction, used for the sideways scatter.
            Vector3 perp = Vector3.Cross(transform.forward, transform.up);

            // The integer Range(0, 2) returns 0 or 1, so each sprite is chosen with even odds.
            if (Random.Range(0, 2) == 0)
            {
                // With widthParam 2 the sideways offset lies between -1 and 1, and the height is
                // raised by 0 to yMod.
                Instantiate(inkSprite, transform.position + (perp * Random.Range(-widthParam / 2, widthParam / 2)) + new Vector3(0, Random.Range(0, yMod), 0), transform.rotation);
            }
            else
            {
                Instantiate(inkSprite2, transform.position + (perp * Random.Range(-widthParam / 2, widthParam / 2)) + new Vector3(0, Random.Range(0, yMod), 0), transform.rotation);
            }

            lastPos = transform.position;
        }
    }
}
