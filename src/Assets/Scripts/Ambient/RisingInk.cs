/*
 * Runs an ink flood in three phases. It waits spillDelay seconds before starting particle
 * emission, then widens the ink collider for riseDelay seconds. After that it swaps the mesh
 * collider for the box collider and raises the object at riseSpeed. On any frame the child trigger
 * reports the player, the player takes 0.125 ink damage and the flag is cleared.
 */
using UnityEngine;

public class RisingInk : MonoBehaviour 
{
	public float spillDelay = 15f;
	public float riseDelay = 0f;
	public float riseSpeed = 0f;
    public GameObject inkCollider;
    public MeshCollider collider1;
	public BoxCollider collider2;
	public bool switchedColliders = false;
	private PlayerTrigger _trigger;
	public ParticleSystem particleSystem;

	// Use this for initialization
	void Start () 
	{
		particleSystem = GetComponent<ParticleSystem>();
        collider1 = inkCollider.GetComponent<MeshCollider>();
        collider2 = inkCollider.GetComponent<BoxCollider>();
		_trigger = GetComponentInChildren<PlayerTrigger> ();
		ParticleSystem.EmissionModule emission = particleSystem.emission;
		// Emission stays off until spillDelay runs out.
		emission.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (spillDelay > 0f) {
			spillDelay -= Time.deltaTime;
			if (spillDelay <= 0f) {
				ParticleSystem.EmissionModule emission = particleSystem.emission;
				emission.enabled = true;
				particleSystem.Play();
			}
		} else if (riseDelay > 0f) {
			riseDelay -= Time.deltaTime;
            // Widens X and Z by 4.7 per second; for example, two seconds adds 9.4 to each axis.
            inkCollider.transform.localScale += Time.deltaTime * new Vector3(4.7f, 0f, 4.7f);
		} else {
			if (!switchedColliders) {
	            collider1.enabled = false;
	            collider2.enabled = true;
				switchedColliders = true;
				// Drops presence recorded before the collider swap.
				_trigger.playerIsPresent = false;
			}

			transform.position += new Vector3(0f, riseSpeed * Time.deltaTime, 0f);
		}

		if (_trigger.playerIsPresent) {
			Player.instance.Hurt (0.125f, DamageSource.Ink);
			_trigger.playerIsPresent = false;
		}
	}
}
