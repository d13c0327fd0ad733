using UnityEngine;

// Dynamite that a wire can be drawn to (its Wireable is tagged "Dynamite"). Level4Bucket sets it off
// once a wire joins it to the watered bucket: the stick disappears and the explosion shows.
public class Dynamite : MonoBehaviour
{
    // Shown when the dynamite goes off (an inactive child holding the explosion's particles).
    public GameObject explosion;

    // The dynamite stick itself, hidden when it goes off.
    public GameObject model;

    public bool exploded;

    public void Explode()
    {
        if (exploded)
        {
            return;
        }
        exploded = true;

        if (explosion)
        {
            explosion.SetActive(true);
        }

        if (model)
        {
            model.SetActive(false);
        }
    }
}
