/*
 * A gem hidden in a rock. It appears once the rock is gone or dead, and draws the following
 * scientist to it when he comes within 20 units. It is collected when he touches its trigger: the
 * sound plays, PuzzleRocks is told the id, following resumes and the object removes itself 2 s
 * later.
 */
using UnityEngine;

public class RockJewel : MonoBehaviour
{
    public int id;
    public ChoppableRock rock;
    public bool appeared;
    public bool sighted;
    public bool collected;
    public NPC scientist;
    public GameObject image;

    private PuzzleRocks _puzzleRocks;
    private AudioSource _audioSource;
    private float _destroyCounter = 0;

	void Start () {
        _puzzleRocks = FindObjectOfType<PuzzleRocks>();
        _audioSource = GetComponent<AudioSource>();
	}

	void Update () {
        // The else-if chain orders the states: collected, then sighted, then appearing, then being
        // sighted.
        if (collected)
        {
            if (_destroyCounter > 0)
            {
                _destroyCounter -= Time.deltaTime;
            }
            else
            {
                Destroy(gameObject);
            }
            
        }
        else if (sighted)
        {
            // The walk is reissued whenever the scientist stops before reaching the gem.
            if (!scientist.moving)
            {
                scientist.WalkToPoint(transform.position);
            }
        }
        else if (!appeared && (!rock || rock.dead))
        {
            appeared = true;
        }
        else if (appeared && scientist.followPlayer && Vector3.Distance(scientist.transform.position, transform.position) < 20f) {
            scientist.followPlayer = false;
            scientist.WalkToPoint(transform.position);
            scientist.SetStickman(StickmanVariant.Happy, false);
            sighted = true;
        }
	}

    void OnTriggerEnter(Collider collider)
    {
        if (!collected && collider.tag == "Scientist" && appeared)
        {
            scientist.followPlayer = true;

            _audioSource.Play();
            _puzzleRocks.CollectGem(id);

            collected = true;
            // Destroying the object stops its AudioSource, so removal waits 2 s.
            _destroyCounter = 2;

            Destroy(image);
            scientist.SetStickman(scientist.defaultVariant, true);
        }
    }
}
