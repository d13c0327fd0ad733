/*
 * Scripts the scientist's potion scene. When the scientist enters this trigger with at least four
 * gems collected, he walks to a spot and vanishes in smoke. After the player moves away he
 * reappears with his flask and follows the player. He then repeats a call until the final cutscene
 * starts.
 */
using UnityEngine;
using System.Collections;

public class PotionPuzzleController : MonoBehaviour
{
    public PuzzleRocks rocks;
    public ParticleSystem smoke;
    public NPC scientist;
    public AudioClip letsGoSound;
    public Collider collider;

    void Awake()
    {
        // This overwrites any inspector value with this object's own collider.
        collider = GetComponent<Collider>();
    }

    IEnumerator Start()
    {
        // The smoke runs for one second at scene start, then stops along with its child systems.
        yield return new WaitForSeconds(1f);

        smoke.Stop(true);
    }

    public void OnTriggerEnter(Collider other)
    {
        if (rocks.gemsCollected.Count >= 4 && other.tag == "Scientist")
        {
            // The collider is disabled first so later entries cannot start the sequence again.
            collider.enabled = false;
            StartCoroutine(PotionSequence());
        }
    }

    IEnumerator PotionSequence()
    {
        //stop the scientist
        scientist.rigidbody.isKinematic = true;
        // With physics kinematic and path walking stopped, only WalkToPoint moves him.
        scientist.pathWalking = false;
        scientist.StopMovement();

        //walk to the middle
        Vector3 dest = transform.position + new Vector3(4f, 0f, -9f);
        // The target keeps his current height so the walk stays level.
        dest.y = scientist.transform.position.y;
        scientist.WalkToPoint(dest);

        while (scientist.movingTowardTarget)
        {
            yield return null;
        }

        //dissapear
        smoke.Play();
        yield return new WaitForSeconds(2.5f);

        //wait for the player to walk away
        while (Vector3.SqrMagnitude(Player.instance.transform.position - dest) <= 144f)
        {
            // The loop compares squared distance: 144 is 12 squared, so the wait ends once the
            // player is more than 12 units from the spot.
            yield return null;
        }

        //play the scientist appear animation
        scientist.speechBubble.currentSpeechAnimation.animator.SetTrigger("HideProgress");
        scientist.speechBubble.hideOnComplete = true;
        CarriedObject flask = scientist.GetComponentInChildren<CarriedObject>();
        flask.animator.SetTrigger("Appear");
        smoke.Stop();

        //start sciwntist walking
        scientist.WalkToPoint(transform.position + new Vector3(15f, 0f, -3f));

        yield return new WaitForSeconds(1.25f);

        //restore his movements and have him talk a bit
        scientist.speechBubble.SetTextKey("LetsGo", 36);
        scientist.rigidbody.isKinematic = false;
        scientist.audioSource.PlayOneShot(letsGoSound);
        scientist.speechBubble.Show(1.5f);
        scientist.followPlayer = true;

        //keep him talking until the final cutscene is triggered
        yield return new WaitForSeconds(10f);

        // The inner loop waits until the cutscene flag is set, so the call and animation play once
        // and the bubble hides when the cutscene begins. If the flag is already set, both are
        // skipped.
        while (!rocks.finalCutsceneTriggered)
        {
            scientist.audioSource.PlayOneShot(letsGoSound);
            scientist.speechBubble.ShowAnimation(0, "SpeechBubbleAnimLv2Scientist_Gear");

            while (!rocks.finalCutsceneTriggered)
            {
                yield return null;
            }

            scientist.speechBubble.Hide();
        }
    }
}
