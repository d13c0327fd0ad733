/*
 * Moves the lead segment of a jointed snake toward a target and bobs it up and down; the target is
 * the player at first, then a completed egg. Start records the rest positions, subscribes to "egg"
 * messages and starts HingeJointHack. OnEggMessage retargets the snake to the first completed egg
 * within 22 units. Update steers the head until it comes within 9 units of that egg, then starts
 * EatEgg, and the _eatingEgg flag stops Update from then on. EatEgg freezes the segments and
 * removes their joints, plays the swallow in a cinematic, moves the segments back to their rest
 * positions, swaps in the dummy snake, reports completion and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RockSnake : MonoBehaviour {
	public GameObject realSnake, dummySnake;
	public Transform target;
	public Animator head;
	public Transform leadSegment, neckAnchor, mouthPoint;
	/// <summary>
	/// _originalHeadY is the baseline the bob rises from; _headBounceTimer counts up to _bounceTime
	/// and then wraps to 0.
	/// </summary>
	float _originalHeadY, _headBounceTimer;
	float _bounceTime = 0.5f;
	public Transform[] physicsObjects;
	/// <summary>
	/// Matches physicsObjects by index and is filled once in Start, so EatEgg needs both to keep
	/// the same order and length.
	/// </summary>
	List<Vector3> _originalPositions = new List<Vector3>();
	HingeJoint[] _hingeJoints;
	public EggDrawing closestEgg;
	public bool _eatingEgg;
	public DestroyIfCompleted destroyIfCompeleted;

	// Use this for initialization
	void Start () {
		destroyIfCompeleted = GetComponent<DestroyIfCompleted>();
		target = Player.instance.transform;
		// Read before anything moves, so the bob baseline is the starting height.
		_originalHeadY = leadSegment.position.y;
		Messenger.instance.Subscribe("egg", OnEggMessage);
		
		foreach(Transform pObject in physicsObjects) {
			_originalPositions.Add(pObject.position);
		}
		
		//The hinge joint hack!
		_hingeJoints = GetComponentsInChildren<HingeJoint>();
		StartCoroutine(HingeJointHack());
	}
	
	IEnumerator HingeJointHack() {
		// The loop ends once realSnake is deactivated, which EatEgg does near its end.
		while(realSnake.activeInHierarchy) {
			//Turn off the hinge joint limits
			foreach(HingeJoint joint in _hingeJoints) {
				joint.useLimits = false;
			}
			// The limits stay off for exactly one frame before they are restored.
			yield return null;
			//Turn on the hinge joint limits
			foreach(HingeJoint joint in _hingeJoints) {
				joint.useLimits = true;
			}
			yield return new WaitForSeconds(5f);
		}
		yield break;
	}

	// Update is called once per frame
	void Update () {
		if(_eatingEgg) {
			return;
		}
		// Over each 0.5 s cycle the Sin term below runs from 0 to PI, so the head rises to 2.5
		// above its baseline and comes back down, never dropping below it.
		if(_headBounceTimer < _bounceTime) {
			_headBounceTimer += Time.deltaTime;
		} else {
			_headBounceTimer = 0;
		}
		// Clamped so the goal lies at most 12 units from the neck anchor, along the direction to
		// the target.
		float distance = Mathf.Clamp(Vector3.Distance(target.position, neckAnchor.position), 0, 12);
		// Once OnEggMessage has run, the target is the egg, so this measures how close the head is
		// to the egg.
		if(closestEgg && Vector3.Distance(leadSegment.position, target.position) < 9f) {
			if(!_eatingEgg){
				StartCoroutine(EatEgg());
			}
			return;
		}
		Vector3 dir = (target.position - neckAnchor.position).normalized;
		Vector3 goal = neckAnchor.position + dir * distance;
		goal.y = transform.position.y;
		// A closer target gives a faster head: a distance of 2 gives 18, clamped to 15, and a
		// distance of 12 gives 8.
		float lerpSpeed = Mathf.Clamp(20 - distance, 5, 15);
		Vector3 lerp = Vector3.MoveTowards(leadSegment.position, goal, lerpSpeed * Time.deltaTime);
		// The y value from MoveTowards is thrown away and replaced by the bob height.
		lerp.y = _originalHeadY + Mathf.Sin(_headBounceTimer/_bounceTime * Mathf.PI) * 2.5f;
		leadSegment.position = lerp;
		leadSegment.LookAt(Player.instance.transform.position);
		
		//Flip the sprite
		head.transform.localScale = Mathf.Sign(dir.x) > 0 ? new Vector3(-1, 1, 1) : Vector3.one;
	}
	
	public void OnEggMessage(Message message) {
		if(message.message == "complete") {
			EggDrawing egg = message.sender as EggDrawing;
			if(egg && egg.transform && head) {
				float distance = Vector3.Distance(neckAnchor.position, egg.transform.position);
				// Only the first qualifying egg is taken; later eggs are ignored while closestEgg
				// is set.
				if(!closestEgg && distance < 22f) {
					closestEgg = egg;
					closestEgg.inSnakeZone = true;
					target = closestEgg.transform;
				}
			}
		}
	}
	
	public IEnumerator EatEgg() {
		_eatingEgg = true;
		
		//Set the cameras, lerp it all
		float dir = closestEgg.transform.position.x - head.transform.position.x;
		Vector3 goalHead = closestEgg.transform.position;
		goalHead += dir > 0 ? Vector3.left * 5 : Vector3.right * 5;
	    goalHead.y = _originalHeadY;
		// MoveTowards lands exactly on its target, so this exact equality check does end; the
		// speed is 5 units/s.
		while(leadSegment.position != goalHead) {
			leadSegment.position = Vector3.MoveTowards(leadSegment.position, goalHead, 5 * Time.deltaTime);
			
			dir = closestEgg.transform.position.x - head.transform.position.x;
			//Flip the sprite
			head.transform.localScale = Mathf.Sign(dir) > 0 ? new Vector3(-1, 1, 1) : Vector3.one;
			
			yield return null;
		}
		//Once reached destination
		//Destroy all hinge joints hence disabling ragdoll
		HingeJoint[] hingeJoints = GetComponentsInChildren<HingeJoint>();
		foreach(HingeJoint joint in hingeJoints) {
			Rigidbody rigid = joint.GetComponent<Rigidbody>();
			// Making each body kinematic before its joint is destroyed stops physics from moving
			// the segments.
			rigid.isKinematic = true;
			Destroy(joint);
		}
		
		//Animate snake eating egg
		MainCamera.instance.StartCinematic(head.transform, 0, true);
		head.SetTrigger("Swallow");
		closestEgg.Eat(mouthPoint.position, 0.15f, 3);
		
		yield return new WaitForSeconds(2f);
		
		//Resume normal sprite
		head.transform.localScale = Vector3.one;
		
		//Lerp back physics objects
		bool doneLerping = false;
		// Every object moves at 10 units/s, and the loop ends only when all of them sit exactly on
		// their recorded positions.
		while(!doneLerping) {
			doneLerping = true;
			for(int index = 0; index < physicsObjects.Length; index ++) {
				Transform tf = physicsObjects[index];
				Vector3 goal = _originalPositions[index];
				tf.position = Vector3.MoveTowards(tf.position, goal, 10 * Time.deltaTime);
				if(tf.position != goal) { doneLerping = false; }
			}
			yield return null;
		}
		
		//Turn on the dummy snake
		realSnake.SetActive(false);
		dummySnake.SetActive(true);
		
		yield return new WaitForSeconds(2f);
		destroyIfCompeleted.Complete();
		MainCamera.instance.EndCinematic(true);
		Destroy(gameObject);
		
		yield break;
	}
}
