/*
 * Tracks the gem puzzle of level 2. RockJewel reports each gem through CollectGem, which lights
 * the matching renderer; at four gems the scientist says "FollowMe" and walks the path whose first
 * point is nearest to him. Once four gems are counted and both player and scientist are inside
 * this trigger, a "TransformRocks" cutscene message is published once. Level 2 messages can
 * suspend the scientist's following at the hole or turn the rocks brown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class PuzzleRocks : MonoBehaviour {
    public List<int> gemsCollected = new List<int>();
    public bool playerPresent;
    public bool scientistPresent;
    public ChoppableRock[] grayBrownRocks;
    public bool finalCutsceneTriggered;
    public NPC scientist;
    public MeshRenderer[] gems;
    public bool needFollow;
    public Transform scientistHouse;
    public AudioClip[] scientistSounds;
    public List<Transform> pathJewel1;
    public List<Transform> pathJewel2;
    public List<Transform> pathJewel3;
    public List<Transform> pathJewel4;

    protected bool _followMeCutscene;
    private bool _checkingForPostDeathFollow;

	void Awake () {
        Messenger.instance.Subscribe("level2", OnLevel2Message);

        foreach (MeshRenderer gem in gems)
        {
            // Gems start black and turn white as each one is collected.
            gem.material.color = Color.black;
        }
	}

    private void OnLevel2Message(Message message)
    {
        switch (message.message)
        {
            case "hole":
                // Following is switched off and remembered in needFollow so CheckForFollow can
                // restore it.
                if (scientist.followPlayer) 
                {
                    scientist.followPlayer = false;
                    needFollow = true;
                }
                break;

            case "brownrocks":
                for (int i = 0; i < grayBrownRocks.Length; i++)
                {
                    // Rocks turn brown one after another, 0.25 s apart: rock 0 at 0 s, rock 3 at
                    // 0.75 s.
                    grayBrownRocks[i].TurnBrown(i * 0.25f);
                }
                break;
        }
    }

    public void CheckForFollow()
    {
        if (needFollow)
        {
            needFollow = false;
            scientist.followPlayer = true;
        }
    }
	
	void Update () {

        // Update requires exactly four entries, while CollectGem acts on four or more.
        if (!finalCutsceneTriggered && playerPresent && scientistPresent && gemsCollected.Count == 4)
        {
            finalCutsceneTriggered = true;
            Messenger.instance.Publish("cutscene", new Message(this, "TransformRocks"));
        }

        if (needFollow)
        {
            // The flag keeps a new coroutine from starting every frame while the player stays
            // dead.
            if (Player.instance.isDead && !_checkingForPostDeathFollow)
            {
                StartCoroutine(FollowPlayerWhenClose());
            }
        }
	}

    private IEnumerator FollowPlayerWhenClose()
    {
        _checkingForPostDeathFollow = true;

        // Waits each frame until the player is within sqrt(300), about 17.3 units, or needFollow
        // is cleared elsewhere.
        while (needFollow && (Player.instance.transform.position - scientist.transform.position).sqrMagnitude > 300)
        {
            yield return null;
        }

        CheckForFollow();

        _checkingForPostDeathFollow = false;
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            playerPresent = true;
        }

        if (collider.tag == "Scientist")
        {
            scientistPresent = true;
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Player")
        {
            playerPresent = false;
        }

        if (collider.tag == "Scientist")
        {
            scientistPresent = false;
        }
    }

    public void CollectGem(int id)
    {
        gemsCollected.Add(id);
        // Ids are 1-based: id 1 lights gems[0].
        gems[id - 1].material.color = Color.white;

        if (gemsCollected.Count >= 4)
        {
            StartCoroutine(ScientistFollowMe());
        }
    }


    private IEnumerator ScientistFollowMe()
    {
        scientist.SetStickman(StickmanVariant.Happy, true);
        scientist.audioSource.PlayOneShot(scientistSounds[Random.Range(0, scientistSounds.Length)]);
        scientist.followPlayer = false;
        scientist.cutsceneSpeedMod = 1.0f;
        scientist.speechBubble.Hide();

        yield return new WaitForSeconds(1.0f);

        scientist.speechBubble.SetTextKey("FollowMe");
        scientist.speechBubble.Show(-1f);

        yield return new WaitForSeconds(1.5f);

        scientist.speechBubble.Hide();

        List<Transform> pathClosest = null;
        float minDistance = 100000f;

        List<List<Transform>> paths = new List<List<Transform>>();
        paths.Add(pathJewel1);
        paths.Add(pathJewel2);
        paths.Add(pathJewel3);
        paths.Add(pathJewel4);

        for (int i = 0; i < paths.Count; i++)
        {
            // Only each path's first waypoint is compared, and the nearest one to the scientist is
            // chosen.
            float distance = Vector3.Distance(paths[i][0].position, scientist.transform.position);

            if (distance < minDistance)
            {
                minDistance = distance;
                pathClosest = paths[i];
            }
        }

        scientist.WalkOnPath(pathClosest);
    }


    void OnDestroy()
    {
        if (Messenger.instance)
        {
            Messenger.instance.Unsubscribe("level2", OnLevel2Message);
        }
    }
}
