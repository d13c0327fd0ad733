/*
 * Drops a cage onto the ground below it and, if an NPC is inside, frees that NPC. Fall, called
 * directly or through fallTrigger, raycasts down from bottomPoint to find the landing height.
 * Update then accelerates the cage body each frame until it reaches that height. On landing it
 * plays the break animation, hides the shadow and shakes the camera, then releases the NPC and
 * runs the NPCRun sequence.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The cage that falls out of the box when it gets "unlocked".
/// </summary>
public class LockboxCage : MonoBehaviour {
	public bool fallTrigger;
	public float speed = 0.05f;
	public GameObject bottomPoint;
	public GameObject cageBody;
	public GameObject anchoredChain;
	public GameObject shadow;
	public bool falling;
	public NPC npc;
	public AudioClip chainFall;
	public AudioClip npcVocal;
	
	private float _momentum;
	private float _fallY;
	private Animator _anim;
	private AudioSource _audioSource;
	
	public void Start() {
		_anim = GetComponentInChildren<Animator>();
		_audioSource = GetComponentInChildren<AudioSource>();
		if (!npc)
			npc = GetComponentInChildren<NPC>();
	}
	
	public void SetColor(Color c) {
		anchoredChain.GetComponent<Renderer>().material.color = c;
	}
	
	public void Update() {
		if (fallTrigger) {
			fallTrigger = false;
			Fall();
		}
		
		if (falling) {
			// Momentum grows by speed per 1/60 s, and the body moves by the whole momentum each
			// frame; at 60 fps with speed 0.05 it moves 0.05, 0.10, 0.15 units on successive
			// frames.
			_momentum += speed * Time.deltaTime * 60f;
			cageBody.transform.position += Vector3.down * _momentum;
			if ( cageBody.transform.position.y <= _fallY )
			{
				// Clamps to the landing height so a large final step cannot leave the cage below
				// the ground.
				Vector3 pos = cageBody.transform.position;
				pos.y = _fallY;
				cageBody.transform.position = pos;
				_fallY = 0f;
				falling = false;
				_anim.SetTrigger("Break");
				shadow.SetActive(false);
				MainCamera.instance.Shake(0.15f, 0.4f);
				// Start freeing the NPC if there is one.
				if (npc) {
					npc.transform.parent = null;
					// Set forward and move up.
					npc.stickman.transform.rotation = Quaternion.Euler(30f, Camera.main.transform.rotation.eulerAngles.y, 0f);
					npc.transform.position = new Vector3(npc.transform.position.x, 3.75f, npc.transform.position.z);
					// The collider stays off until NPCRun turns it back on, after the NPC has
					// changed to its happy variant.
					npc.capsuleCollider.enabled = false;
					// Add a Billboard.
					var billboard = npc.stickman.gameObject.AddComponent<Billboard>();
					billboard.x = true;
					billboard.y = true;
					billboard.forceUpdate = true;
					// Run away.
					StartCoroutine("NPCRun");
				}
			}
		}
	}
	
	/// <summary>
	/// Timed sequence: a camera cinematic on the NPC after 1 s, the happy variant and vocal after 2
	/// s, walking away after 3 s, the cinematic ending after 6 s, then an "npc" "freed" message.
	/// </summary>
	private IEnumerator NPCRun() {
		yield return new WaitForSeconds(1f);
		MainCamera.instance.StartCinematic(npc.transform.position, 0.8f, true, true, true);
		yield return new WaitForSeconds(1f);
		npc.SetStickman(StickmanVariant.Happy, true);
		npc.audioSource.PlayOneShot(npcVocal);
		npc.capsuleCollider.enabled = true;
		yield return new WaitForSeconds(1f);
		npc.runSpeed = 1.5f;
		npc.WalkToPoint(new Vector3(45f, 0f, -125f));
		yield return new WaitForSeconds(3f);
		MainCamera.instance.EndCinematic(true);
		
		Messenger.instance.Publish("npc", new Message(this, "freed"));
	}
	
	public void Fall() {
		RaycastHit hit;
		if ( Physics.Raycast(new Ray(bottomPoint.transform.position, Vector3.down), out hit, 100f) )
			_fallY = cageBody.transform.position.y - (bottomPoint.transform.position.y - hit.point.y);
		else
			_fallY = 0;
		falling = true;
		_momentum = 0;
		anchoredChain.SetActive(false);
		_audioSource.PlayOneShot(chainFall);
	}
}
