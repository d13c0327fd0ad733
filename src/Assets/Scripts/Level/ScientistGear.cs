/*
 * Frees the scientist once every rock in rocks is dead. He turns happy and kinematic and walks to
 * this object; on entering its trigger he thanks the player, walks home and this object destroys
 * itself once he is within 4 units of the house. Before that, an "activated" scientist message
 * makes him sad.
 */
using System.Collections;
using UnityEngine;

public class ScientistGear : MonoBehaviour 
{
	
	public NPC scientist;
    public Transform scientistHouse;
    public ChoppableRock[] rocks;

    private bool _rocksDestroyed;

	void Start () {
		Messenger.instance.Subscribe ("scientist", OnScientistMessage);
	}

    public void Update () {
        // The rock scan stops for good after the first frame on which all rocks are dead; an empty
        // array passes at once.
        if (!_rocksDestroyed)
        {
            bool destroyed = true;

            foreach (ChoppableRock rock in rocks)
            {
                if (!rock.dead)
                {
                    destroyed = false;
                    break;
                }
            }

            _rocksDestroyed = destroyed;

            if (_rocksDestroyed)
            {
                scientist.SetStickman(StickmanVariant.Happy, true);
                scientist.rigidbody.isKinematic = true;
                scientist.cutsceneSpeedMod = 0.7f;
                scientist.WalkToPoint(transform.position);
            }
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Scientist")
        {
            StartCoroutine(ReturnToHouse());
        }
    }

    private IEnumerator ReturnToHouse()
    {
        scientist.WalkToPoint(scientistHouse.position);
        scientist.speechBubble.SetTextKey("Thanks");
        scientist.speechBubble.Show(2.5f);

        for (int i = 0; i < transform.childCount; i++)
        {
            // Child objects are hidden at once, while this object lives on until the coroutine
            // finishes.
            transform.GetChild(i).gameObject.SetActive(false);
        }

        // 16 is the squared distance, so the loop ends within 4 units of the house.
        while (Vector3.SqrMagnitude(scientistHouse.position - scientist.transform.position) > 16.0f)
        {
            yield return null;
        }

        scientist.speechTrigger.ignore = false;
        Destroy(gameObject);
    }

	private void OnScientistMessage(Message message)
    {
        if (!_rocksDestroyed && message.message == "activated")
        {
            scientist.SetStickman(StickmanVariant.Sad, true);
        }
    }

    void OnDestroy()
    {
        if (Messenger.instance)
        {
            Messenger.instance.Unsubscribe("scientist", OnScientistMessage);
        }
    }
}
