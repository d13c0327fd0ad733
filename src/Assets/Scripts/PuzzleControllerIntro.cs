/*
 * Runs the intro level's scripted events: it listens on the "player", "friend" and "toggleactive"
 * message channels and responds by starting cutscenes, launching jumps toward the book, turning
 * the evil friend, and triggering the ink and paper-shred effects. It subscribes in `Start` and
 * unsubscribes in `OnDestroy`. `StartCheckForMovement` runs a coroutine that uses the player's
 * speech bubble to prompt the player to move, then repeatedly reminds them about the friend's
 * pencil, and finally gives out a secret stickman.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PuzzleControllerIntro : MonoBehaviour {
	public GameObject bookTarget;
	public CollectPencil friendPencil;
	public TextAsset easterEgg;

	private EvilFriend _evilFriend;
	private Animator _inkWellAnimator;
	private ParticleGroup _paperShreds;

	void Start() {
		_evilFriend = FindObjectOfType<EvilFriend>();

		_paperShreds = GameObject.Find("PaperShreds").GetComponent<ParticleGroup>();
		_inkWellAnimator = GameObject.Find("InkSpillGroup").GetComponent<Animator>();

		Messenger.instance.Subscribe("player", OnPlayerMessage);
		Messenger.instance.Subscribe("friend", OnFriendMessage);
		Messenger.instance.Subscribe("toggleactive", OnToggleMessage);
	}

	void OnPlayerMessage(Message message) {
		switch(message.message) {
			case "stickmanset":
				Messenger.instance.Publish("cutscene", new Message(this, "IntroNameCutscene"));
				break;
			case "jump":
				Player.instance.SetYWalking(false);
				Player.instance.rigidbody.AddForce(10, 20, 0, ForceMode.Impulse);
				break;
			// Scaling the normalized direction by the distance gives back the full offset to the
			// book target; the vertical part is then replaced with 20. For example, a target 6
			// units away along x gives an impulse of (6, 20, 0).
			case "jump2": {
				float distToTarget = Vector3.Distance(bookTarget.transform.position, Player.instance.transform.position);
				Vector3 direction = (bookTarget.transform.position - Player.instance.transform.position).normalized * distToTarget;
				direction.y = 20f;
				Player.instance.rigidbody.AddForce(direction, ForceMode.Impulse);
				Player.instance.Shrink(2.5f);
				}
				break;
		}
	}

	void OnFriendMessage(Message message) {
		switch(message.message) {
			case "stickmanset":
				Messenger.instance.Publish("cutscene", new Message(this, "IntroFriendJumpCutscene"));
				break;
			case "jump":
				_evilFriend.SetYWalking(false);
				_evilFriend.rigidbody.AddForce(5, 20, -3.5f, ForceMode.Impulse);
				break;
			case "jump2": {
				float distToTarget = Vector3.Distance(bookTarget.transform.position, _evilFriend.transform.position);
				Vector3 direction = (bookTarget.transform.position - _evilFriend.transform.position).normalized * distToTarget;
				direction.y = 20f;
				_evilFriend.rigidbody.AddForce(direction, ForceMode.Impulse);
				_evilFriend.Shrink(2.5f, true);
				}
				break;
			case "makeevil":
				_evilFriend.MakeEvil();
				break;
		}
	}

	void OnToggleMessage(Message message) {
		switch(message.message) {
			case "inkwell": {
				_inkWellAnimator.enabled = true;
				}
				break;
			case "papershreds": {
				_paperShreds.playTrigger = true;
				}
				break;
		}
	}

	/// <summary>
	/// Unsubscribes only while the messenger still exists; Unity's bool conversion of the instance
	/// is false once it has been destroyed.
	/// </summary>
	void OnDestroy() {
		if(Messenger.instance) {
			Messenger.instance.Unsubscribe("player", OnPlayerMessage);
			Messenger.instance.Unsubscribe("friend", OnFriendMessage);
			Messenger.instance.Unsubscribe("toggleactive", OnToggleMessage);
		}
	}

	public void StartCheckForMovement () {
		StartCoroutine(CheckForMovement());
	}

	/// <summary>
	/// Counts the player as moving once they are more than 2 units from where they stood when the
	/// coroutine began.
	/// </summary>
	IEnumerator CheckForMovement () {
		Vector3 firstPlayerPos = Player.instance.transform.position;
		yield return new WaitForSeconds(2f);

		//Text Introducing Controls

		bool checkIfMoving = Vector3.Distance(Player.instance.transform.position, firstPlayerPos) > 2f;
		if(!checkIfMoving) {	
			Player.instance.audioSource.PlayOneShot(Player.instance.monologue);
			Player.instance.speechBubble.SetTextKey("IntroTouchScreen",36);
			Player.instance.speechBubble.Show();
			//Let player read
			yield return new WaitForSeconds(1.5f);
			// Checks every frame until the player moves, then hides the prompt.
			while(!checkIfMoving) {
				checkIfMoving = Vector3.Distance(Player.instance.transform.position, firstPlayerPos) > 2f;
				if(checkIfMoving) {
					Player.instance.speechBubble.Hide();
				}
				yield return null;
			}
		}
		yield return new WaitForSeconds(6f);

		// Reminders only run while the pencil exists and has not been picked up.
		bool checkIfPickedUpColor = friendPencil && !friendPencil.pickedUp;
		if(checkIfPickedUpColor) {
			Player.instance.audioSource.PlayOneShot(Player.instance.monologue);
			Player.instance.speechBubble.SetTextKey("BluePencil",32);
			Player.instance.speechBubble.Show();
			//Let player read
			yield return new WaitForSeconds(1.5f);
		}

		//New Wait to View screen 
		float time = 0f;
		// Reminders appear at 12, 24, 36, 48, 60 and 72 s, and each bubble is hidden 5 s before
		// the next one, starting at 7 s. After the sixth message `showTime` stays at 72, so the
		// bubble hides after 75 s and the stickman is given after 76 s.
		float hideTime = 7f;
		float showTime = 12f;
		int messageNumber = 0;
		// If this secret stickman is already collected, no reminders are shown; the loop just
		// waits for the pencil to be picked up.
		bool easeterEggCollected = SaveGameManager.instance.saveData.collectedSecretStickmen.Contains("Derp");
		while(checkIfPickedUpColor) {
			time += Time.deltaTime;

			checkIfPickedUpColor = friendPencil && !friendPencil.pickedUp;
			// Once the pencil is picked up, the bubble is hidden and the loop ends on its next
			// check.
			if(!checkIfPickedUpColor) {
				Player.instance.speechBubble.Hide();
				yield return null;
			}
			if(!easeterEggCollected) {
				if(messageNumber <= 5) {
					if(time > hideTime && Player.instance.speechBubble.visible) {
						Player.instance.speechBubble.Hide();
					}
					if(time > showTime) {
						switch(messageNumber) {
							case 0:
								Player.instance.speechBubble.SetTextKey("BluePencilDraw",40);
								Player.instance.audioSource.PlayOneShot(Player.instance.monologue);
								break;
							case 1:
								Player.instance.speechBubble.SetTextKey("WalkBluePencil",48);
								Player.instance.audioSource.PlayOneShot(Player.instance.monologue);
								break;
							case 2:
								Player.instance.speechBubble.SetTextKey("LetsGo",48);
								Player.instance.audioSource.PlayOneShot(Player.instance.monologue);
								break;
							case 3:
								Player.instance.speechBubble.SetTextKey("LetsGo",48);
								Player.instance.audioSource.PlayOneShot(Player.instance.monologue);
								break;
							case 4:
								Player.instance.speechBubble.SetTextKey("SeriouslyDude",48);
								Player.instance.audioSource.PlayOneShot(Player.instance.monologue);
								break;
							case 5:
								Player.instance.speechBubble.SetTextKey("FineTakeThis",48);
								Player.instance.audioSource.PlayOneShot(Player.instance.monologue);
								break;
						}
						Player.instance.speechBubble.Show();
						
						//Reset timer
						if(messageNumber != 5) {
							showTime += 12f;
							hideTime = showTime - 5f;
						}
						
						messageNumber++;
					}
				} else {
					if(time > showTime + 3f) {
						if(Player.instance.speechBubble.visible) {
							Player.instance.speechBubble.Hide();
						}
						if(time > showTime + 4f) {
							easeterEggCollected = true;
							GameScreen.instance.GiveSecretStickman(easterEgg);
						}
					}
				}
			}
			yield return null;
		}
	}
}
