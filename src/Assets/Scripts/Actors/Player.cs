using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/**
 * Handles updating player actions and character input.
 */
public class Player : Stickman
{
	//	Player Logic
	public static Player instance;

	public delegate void DeathDelegate();

	[Header("Player-Specific Variables")]
	[Tooltip("Layermask to check for interactable objects (Pickaxe, Sword, Key, etc.)")]
	public LayerMask interactable;
	public static float enemySpeed = 5f;
	public static bool evil = false;
	public AudioClip monologue;
	
	//	Private Helpers
	private int _lastInteraction = 0;
	private bool _finishedDeath = false;
	private bool _allowMovement = true;

	//	Particle System Shortcuts
	private ParticleSystem _inkHurtParticles;
	
	//	Damage
	private DamageSource _fatalSource;
	
	// First update hack
	private bool _firstInputRecieved = false;
	private Vector3 _tempPosition;
	private float _walkTargetOffset = 2.5f;
	
	//	Keep track of player deaths
	public DeathDelegate OnDeath;
	
	// Base Player Console
	public bool showConsole;
	public string input;
	
	// Commands
	public bool noclip;
	public bool god;
	public static bool npcHealth;
	public static bool npcRigid;
	public bool flight;
	public bool mpflight;
	public GameObject levelEnemy;
	public GameObject spawnNpc;
	public GameObject spawnCube;
	public GameObject heartpiece;
	public static bool boyom;
	public static bool bloodlust;
	public bool sickness;
	public int originalHealth;
	public bool hell;
	public bool lag;
	public GameObject camera;
	public static bool jorge;
	public GameObject rat;
	public GameObject cockroach;
	
	// Level Related
	private string currentLevel;
	
	// Secret Stuff
	public bool hitEnter;
	
	public bool allowMovement { get { return _allowMovement; } }
	
	protected override void Awake()
	{
		//	Instance
		Player.instance = this;
		
		//	Base 
		base.Awake();
	}

	public override void Start()
	{
		// Max health comes from the save; originalHealth copies it later so the sickness and hell
		// commands can restore it.
		maxHealth = SaveGameManager.instance.GetPlayerMaxHealth();
		health = maxHealth;
		
		//	Cache the walk target gameobject
		if (WalkTarget.instance) {
			// The walk target starts hidden and only appears after a terrain click.
			WalkTarget.instance.gameObject.SetActive(false);
		}
		
		//	Base 
		base.Start();
		
		//	Particle System
		_inkHurtParticles = GetComponentInChildren<ParticleSystem>();

		//	Subscription
		Messenger.instance.Subscribe("player", OnPlayerMessage);
		
		// Seeds the resting position that UpdateInput compares against when no mouse button is
		// held.
		_tempPosition = transform.position;
		
		// Create New Cube	
		spawnCube = GameObject.CreatePrimitive(PrimitiveType.Cube);
		
		// Command Stuff (Related to Level Start)
		
		currentLevel = SceneManager.GetActiveScene().name;
		
		heartpiece = GameObject.Find("HeartCrystal");
		
		originalHealth = maxHealth;
				
		// Scenes not listed here leave levelEnemy unset.
		switch (currentLevel)
			{
			case "Level 1":
					{
						levelEnemy = GameObject.Find("Rat");
						break;	
					}
			case "Level 2":
					{
						levelEnemy = GameObject.Find("Turtle");
						break;	
					}
			case "Level 3":
					{
						levelEnemy = GameObject.Find("Bat");
						break;	
					}
			case "Level 4":
					{
						levelEnemy = GameObject.Find("EnemyFlameRock");
						break;	
					}
			case "Level 5":
					{
						levelEnemy = GameObject.Find("Snake2");
						break;	
					}
			case "Level 6":
					{
						levelEnemy = GameObject.Find("Ghost");
						break;	
					}
			case "Level 7":
					{
						levelEnemy = GameObject.Find("Goblink_Rogue1");
						break;	
					}
			}
			
	}
	
	public override void SetInInk(bool flag)
	{
		//  Base
		base.SetInInk(flag);

		//  InkHurt effect
		if (inInk && !_inkHurtParticles.isPlaying) {
			_inkHurtParticles.Play();
		} else if (!inInk  && _inkHurtParticles.isPlaying) {
			_inkHurtParticles.Stop();
		}
	}
	
	public override void UpdateAlive()
	{
		//	Don't update movement while viewing a drawing
		if (DrawingManager.instance && DrawingManager.instance.currentDrawing && !DrawingManager.instance.currentDrawing.completed) {

			//	If we want to walk to a stationary drawing, here's the trigger to do so
			if (walkTrigger)
			{
				WalkToPoint(walkLocation);
				walkTrigger = false;
			}
			
			//	Stop any movement while viewing a drawing
			if (_anim) {
				// While a drawing is being viewed, the animator is zeroed and any target walk is
				// dropped, but leaving ink is still tracked below.
				_anim.SetFloat("Horiz", 0f);
				_anim.SetFloat("Vert", 0f);
				movingTowardTarget = false;
				_anim.SetBool("Moving", false);
			}
			
			//	Update out of ink
			if (Liquids.instance && !Liquids.instance.CheckCollision(this))
			{
				//	Set the last position
				lastPosition = transform.position;

				//	Set in ink
				if (inInk) {
					SetInInk(false);
				}
			}
			
		} else {
		
			//	Stickman updates
			base.UpdateAlive();
		}
	}
	
	public override void UpdateInput()
	{
		//	Ask for movement
		if (_allowMovement) {
	
			//	Base Stickman Update (keyboard and joystick input)
			bool previousFlag = _walkTargetJustUpdated;	//	Keep track of whether or not this is the first click
			// previousFlag is read before the base call, so the click sound below plays only when
			// the flag was false going into this frame.
			base.UpdateInput();
			
			//	Mouse Input
			if (Input.GetMouseButton(0))
			{
				Vector3 mousePosition = Input.mousePosition;
				UICamera.Raycast(mousePosition);
				// A click on a UI element with a collider is consumed by the UI and does not move
				// the player.
				if (UICamera.hoveredObject != null && UICamera.hoveredObject.GetComponent<Collider>() != null)
					return;
				
				if (!_firstInputRecieved) {
					_firstInputRecieved = true;
					if (Liquids.instance)
						Liquids.instance.RequestBoundsUpdate(0,true);
				}
						
				//	Input overrides joystick movement
				_walkTargetJustUpdated = true;
				
				//	Check for new interactivity!
				bool overrideTarget = false;
				Ray ray = MainCamera.instance.camera.ScreenPointToRay(mousePosition);
				RaycastHit hit;
				// Interactables are tested before terrain; a valid interactable hit sets
				// overrideTarget so the terrain ray cannot replace the target.
				if (Physics.Raycast(ray, out hit, 10000f, interactable)) {

					//	See if we've hit a different interactive object
					int interactionId = hit.collider.GetInstanceID();
					// _lastInteraction is 0 when nothing is targeted; CancelAction resets it.
					// Clicking the same collider again keeps the current action.
					if (_lastInteraction != interactionId) {
						
						//	Cancel the last action
						if (_interactTarget)
							CancelAction();
						
						//	Set the last interaction
						_lastInteraction = interactionId;
						
						//	Ready for interaction, dawg!
						InteractableBounds interactableBounds = hit.collider.GetComponent<InteractableBounds>();
						if (interactableBounds != null) {
							//	Leaky abstraction!
							InteractableObject obj = interactableBounds.interactableObject;
							if (obj != null) {
								//	Check to see if it's something we can interact with!
								bool doInteraction = false;
								
								// An object that accepts ToolType.None is interacted with
								// regardless of the active tool and of enableInteraction, because
								// of the || precedence below.
								if (obj.supportedToolTypes.Contains(ToolType.None)) {
									doInteraction = true;
								}
								
								if (doInteraction || activeTool != null && obj.enableInteraction && _interactTarget != obj && obj.supportedToolTypes.Contains(activeTool.toolType))  {
									//	Awesome. Interact! 
										
									//	Set the target and cache the action
									_interactTarget = obj;
									// _target is a ground-plane point: world x and z, or x and y
									// while yWalking.
									_target.x = hit.point.x;
									_target.y = hit.point.z;
									movingTowardTarget = true;
									
									//	Hide walk target, if any
									WalkTarget.instance.gameObject.SetActive(false);							
									
									//	Only update the action if the player is close up
									if(obj.playerTrigger.playerIsPresent) {
										if (doInteraction) {
											SetAction(StickmanAction.Interacting);
										} else {
											SetAction(GetAction(activeTool.toolType));	
										}
									}
									
									//	Don't process the next raycast (terrain), move directly to interaction
									overrideTarget = true;
									
									//	Mark the object as being targeted
									_interactTarget.SetTargeted(true);
								} else {
									//	Cancel the action, this isn't something we can interact with
									CancelAction();
								}
							}
						}
						
					} else {
						
						//	Skip the next raycast (terrain)
						overrideTarget = true;
					}
				
				} else if (_lastInteraction != 0) {
					CancelAction();	
				}
				
				//	Raycast for terrain
				RaycastHit[] hits = Physics.RaycastAll(ray, 10000f,LayerMaskConstants.Terrain);
				if (!overrideTarget && hits.Length > 0) {
					
					//	Pick the raycast closest to us, this should be the same depth, 
					float yPos = transform.position.y;				
					// Of all terrain hits, the one closest in height to the player wins, so clicks
					// through stacked terrain pick the current level.
					hit = hits[0];
					foreach(var h in hits) {
						if (Mathf.Abs(yPos - h.point.y) < Mathf.Abs(yPos - hit.point.y)) {
							hit = h;
						}
					}
			
					//	Remove any interaction target, this isn't an object...unless!)
					if (!overrideTarget && _interactTarget != null) 
						CancelAction();
					
					if (!_pathAroundWater) {
						//	Set the target - account for initial hack by adding the bounds height
						if (yWalking) {
							_target.x = hit.point.x;
							// Adds 2.5 to the hit coordinate; a hit at z = 10 targets 12.5.
							_target.y = hit.point.y + _walkTargetOffset;
						} else {
							_target.x = hit.point.x;
							_target.y = hit.point.z + _walkTargetOffset;
						}
						movingTowardTarget = true;
					}
					
					//	Update the walk target at hit location
					if (WalkTarget.instance) {
						WalkTarget.instance.gameObject.SetActive(true);
						WalkTarget.instance.transform.position = hit.point;
						
						//	Play Sound
						if (!previousFlag && WalkTarget.instance.sound)
							audioSource.PlayOneShot(WalkTarget.instance.sound);
												
						//	Reset Stuck Check
						_stuckUpdates = 0;
					}
				}
			} else {
					
				// A small drift where the x and z error both exceed the y error is undone.
				// Example: 0.05 in x and z, 0 in y gives 0.005, under 0.01, so the player snaps
				// back. Otherwise the stored position follows the player.
				Vector3 playerError = _tempPosition - transform.position;
				if (playerError.x > playerError.y && playerError.z > playerError.y && playerError.sqrMagnitude < 0.01f) {
					Debug.Log("Correcting Player Position");
					transform.position = _tempPosition;
				} else {
					_tempPosition = transform.position;
				}
				
			}
		}
	}
	
	/// <summary>
	/// preventDamage blocks the whole death sequence, including the UI and save changes below.
	/// </summary>
	public override void Die(DamageSource damageSource = DamageSource.Generic)
	{
		//	Handle Death Prevention
		if (MainCamera.instance.preventDamage)
			return;
			
		//	Check to see if we died during cutscene execution
		if (MainCamera.instance.inCutscene) {
			// Dying mid-cutscene resets the cutscene and hands the camera back to following the
			// player.
			CutsceneController.instance.Reset();
			MainCamera.instance.executingCutsceneAction = false;
			MainCamera.instance.followPlayer = true;
			MainCamera.instance.EndCinematic(true);
		}

		//	Hide the game UI
		if (GameScreen.instance)
			GameScreen.instance.HideGameUI();
		
		//	Cancel any current drawings
		if (DrawingManager.instance.currentDrawing)
			DrawingManager.instance.CancelCurrentDrawing(gameObject);
		
		//	Handle Hardcore Death
		if (DLCManager.instance.isDLC && DLCManager.instance.isHardcore) {
			Debug.Log("Player died during hardcore run. Erasing Save!");
			// In a hardcore DLC run, death backs up and clears the save data.
			SaveGameManager.instance.BackupAndClearDrawnBelowData();
		}
		
		//	Set the fatal source so that hurt text is correct
		_fatalSource = damageSource;
		
		//	Handle Particle Effect
		_inkHurtParticles.Stop();
		
		//	Stop Movement
		StopMovement();
		
		//	Base Logic
		base.Die(damageSource);
		
		//	Notify Listeners
		if (OnDeath != null) {
			// Listeners run after the base death logic has finished.
			OnDeath();
		}
	}
	
	public override void UpdateDead()
	{
		base.UpdateDead();
		
		//	Show the death menu
		if (!_finishedDeath && !MainCamera.instance.inCutscene) {
			//	Show the game UI
			GameScreen.instance.ShowDeathMenu(_fatalSource);
			_finishedDeath = true;
		}
	}
	
	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		//	Always apply a downwards force when we're in motion 
		//	Used to fix an issue with stairs, but could be used to emphasize gravity at higher letter levels
		if (rigidbody.velocity.sqrMagnitude > 0.01f && !DrawingManager.instance.intro) {
			rigidbody.AddForce(Vector3.down * 9.81f, ForceMode.Force);
		}
	}
	
	public void EnableMovement()
	{
		_allowMovement = true;
	}
	
	public void IntroFinished()
	{
		_allowMovement = true;
		
		//	Audio 
		instance.audioSource.PlayOneShot( instance.monologue );
		
		//	Speech Bubble
		instance.speechBubble.SetTextKey("LetsGo", 36);
		instance.speechBubble.Show(2.5f);
	}
	
	public void EnableGravity()
	{
		if (rigidbody) {
			rigidbody.useGravity = true;
		}	
	}
	
	public void DisableMovement()
	{
		_allowMovement = false;
		
		//	Hide the walk target
		if (WalkTarget.instance) {
			WalkTarget.instance.gameObject.SetActive(false);	
		}
		
		//	Reset animation 
		if (_anim) {
			_anim.SetFloat("Horiz", 0f);
			_anim.SetFloat("Vert", 0f);
			_anim.SetBool("Moving", false);
		}
		
		//	No movement
		movingTowardTarget = false;
		// Clearing the target as well as the flag keeps a stale point from resuming movement.
		_target = Vector2.zero;
		
		//	Reset action to idle by default
		SetAction(StickmanAction.Idle);
	}
	
	public override void CancelAction()
	{
		//	Unset targeted flag
		if (_interactTarget) {
			_interactTarget.SetTargeted(false);	
		}
		
		//	Cancel Action
		base.CancelAction();
		
		//	Reset check
		_lastInteraction = 0;
	}
	
	public override void StopMovement()
	{
		base.StopMovement();
		
		//	Remove walk target
		if (WalkTarget.instance) {
			WalkTarget.instance.gameObject.SetActive(false);
		}
	}
	
	public override void Equip(ITool tool, bool removeOld = false)
	{
		//	Equip the new item
		base.Equip(tool, removeOld);
		
		//	If it's a drawing, store it in SaveGameData so we can load correctly on scene reset
		if (tool as CanvasDrawing) {
			// Only drawn tools are persisted, and the save is written only when the selection
			// actually changes.
			if (SaveGameManager.instance.saveData.selectedTool != tool.toolType) {
				SaveGameManager.instance.saveData.selectedTool = tool.toolType;
				SaveGameManager.instance.SaveGameData();
			}
			
			//	Show
			if (GameScreen.instance) {
				GameScreen.instance.RefreshGameUI();
			}
		}
	}
	
	public void Respawn(Vector3 position) 
	{	
		//	Try to pull the stickman data, build a user
		DrawingData data;
		if (SaveGameManager.instance.GetSelectedData(out data, DrawingType.Stickman)) {
			//	Remove any equipped tool
			Unequip(true);
			
			//	Reset the
			health = Mathf.Clamp(maxHealth/2, 3, maxHealth/2);
			_finishedDeath = false;
			isDead = false;
			_deathCounter = 0f;
			transform.position = position;

			//	Build out the new drawing
			GameObject obj = new GameObject();
			StickmanDrawing stickmanDrawing = obj.AddComponent<StickmanDrawing>();
			stickmanDrawing.name = "stickman";
			stickmanDrawing.LoadDrawing(data, true);
			SetStickmanDrawing(stickmanDrawing);
			// The new drawing is set on the player before Complete is called.
			stickmanDrawing.Complete();

			//	Destroy ink ball, if any
			Messenger.instance.Publish("destroy", new Message(this, "inkball"));
		} else {
			//	Informative error
			throw new System.Exception("Selected stickman data could not be loaded on respawn");
		}
	}
	
	public override void Unequip(bool remove = false)
	{
		//	Base Logic
		base.Unequip(remove);
		
		//	Store the tool type
		if (SaveGameManager.instance.saveData.selectedTool != ToolType.None) {
			SaveGameManager.instance.saveData.selectedTool = ToolType.None;
			SaveGameManager.instance.SaveGameData();
		}
		
		//	Refresh
		if (GameScreen.instance)
			GameScreen.instance.RefreshGameUI();
	}
	
	public override void AdaptToStickman()
	{
		//	Base
		base.AdaptToStickman();
		
		//	Player specific adaptations
		Vector3 localPosition = speechBubble.transform.localPosition;
		// The bubble sits 3.5 above the top of the capsule: height 4 puts it at 5.5.
		localPosition.y = capsuleCollider.height/2f + 3.5f;
		speechBubble.transform.localPosition = localPosition;
	}
	
	public override void SetStickmanDrawing(StickmanDrawing stickman)
	{
		base.SetStickmanDrawing(stickman);
		
		//	Update save game manager name, don't allow multiple stickmans yet
		SaveGameManager.instance.SetPlayerName(stickman.name);
		// Saves the name from the drawing; respawn names it "stickman".
		SaveGameManager.instance.SaveGameData();

		//	Notify Listeners
		Messenger.instance.Publish("player", new Message(this, "stickmanset"));
	}
	
	public override void SetYWalking(bool on)
	{
		yWalking = on;
		// In y-walking the target lies on the x-y plane, so gravity is off and the marker faces
		// the camera; otherwise it lies flat.
		if (yWalking) {
			if (WalkTarget.instance) {
				WalkTarget.instance.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
			}
			rigidbody.useGravity = false;
		} else {
			if (WalkTarget.instance) {
				WalkTarget.instance.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			}
			rigidbody.useGravity = true;
		}
	}
	
	//	Unsubscribe to Messenger
	public void OnDestroy()
	{
		// Clears the static reference; Messenger may already be gone during scene teardown, hence
		// the check.
		Player.instance = null;
		
		if(Messenger.instance)
			Messenger.instance.Unsubscribe("player", OnPlayerMessage);
	}
	
	public void OnPlayerMessage(Message message)
	{
		//	Disable the capsule collider
		if (message.message == "disablecollider")
		{
			capsuleCollider.enabled = false;
		}
		
		//	Enable the capsule collider
		if (message.message == "enablecollider")
		{
			capsuleCollider.enabled = true;
		}
		
		//	Fall down and die
		if (message.message == "fallhole")
		{
			// With the collider off, the downward velocity change of 35 carries the player through
			// the floor.
			capsuleCollider.enabled = false;
			rigidbody.AddForce(Vector3.down * 35f, ForceMode.VelocityChange);
		}
	}
	
	// Player Console Code
	
	// Console - TAB Key
	
	public void Update()
	{				
		// Tab toggles the console; commands run here in Update, not in OnGUI, once Enter has been
		// seen.
		if (!showConsole && Input.GetKeyDown(KeyCode.Tab)) {
			showConsole = true;
		} else if (showConsole && Input.GetKeyDown(KeyCode.Tab)) {
			showConsole = false;
		}
		
		if (hitEnter) {
			CommandList();
		}	
		
		
		// m+p flight buttons
		if (Input.GetKey(KeyCode.Space))
		{
			if (flight)
			{
			// Space lifts the player each frame: 50 in flight mode, 20 in mpflight; flight also
			// disables gravity.
			rigidbody.AddForce(0f,50f,0f);
			}
			else if (mpflight)
			{
			rigidbody.AddForce(0f,20f,0f);
			}
        }
	}
	
	public void OnGUI() {
		if (!showConsole) {
			return;	
		}
		
		float inputFieldX = 0;
		
		GUI.Box(new Rect(0, inputFieldX, Screen.width, 30), "");
		GUI.backgroundColor = new Color (0, 0, 0, 0);
		
		GUI.SetNextControlName("console");
		
		// Enter Key
		if (Event.current.keyCode == KeyCode.Return) {
			hitEnter = true;
		} else if (!hitEnter) {
		input = GUI.TextField(new Rect(10, inputFieldX + 5, Screen.width - 20, 20), input);
		}
		// Focus is forced every GUI pass so typing always goes to the console.
		GUI.FocusControl("console");
	}
	
	public void CommandList()
	{	
		// Input must match a case exactly, spaces included; anything else falls to default and is
		// discarded.
		switch (input) 
		{		
		// Debug Mode
		case "noclip":
			if (noclip)
			{
			noclip = false;
			rigidbody.useGravity = true;
			capsuleCollider.enabled = true;
			}
			else if (!noclip)
			{
			noclip = true;
			rigidbody.useGravity = false;
			capsuleCollider.enabled = false;
			}
			break;
		case "god":
			if (god)
			{
			god = false;
			// Turning god off sets health to 5, whatever maxHealth is.
			health = 5;
			}
			else if (!god)
			{
			god = true;
			health = Mathf.Infinity;
			}
			break;
		case "+playerspeed":
			// The player and enemy speed steps of 2 have no bounds, so repeated use can go to zero
			// or below.
			speedMod = speedMod + 2;
			break;
		case "-playerspeed":
			speedMod = speedMod - 2;
			break;
		case "+enemyspeed":
			// enemySpeed and the other static flags are shared across instances and keep their
			// values across scene loads.
			enemySpeed = enemySpeed + 2.0f;
			break;
		case "-enemyspeed":
			enemySpeed = enemySpeed + -2.0f;
			break;
		case "npchealth":
			
			if (npcHealth)
			{
			npcHealth = false;
			}
			else if (!npcHealth)
			{
			npcHealth = true;
			}
			break;
		case "npcrigid":
			
			if (npcRigid)
			{
			npcRigid = false;
			}
			else if (!npcRigid)
			{
			npcRigid = true;
			}
			break;
		case "flight":
			if (flight)
			{
			flight = false;
			rigidbody.useGravity = true;
			}
			else if (!flight)
			{
			flight = true;
			rigidbody.useGravity = false;
			}
			break;
		case "mpflight":
			if (mpflight)
			{
			mpflight = false;
			}
			else if (!mpflight)
			{
			mpflight = true;
			}
			break;
		case "spawn enemy":
			// Spawn commands clone whatever object currently has the given name in the scene.
			Instantiate(levelEnemy, gameObject.transform.position, Quaternion.identity);
			break;
		case "spawn chef":
			spawnNpc = GameObject.Find("NPCChef");
			Instantiate(spawnNpc, gameObject.transform.position, Quaternion.identity);
			break;
		case "spawn farmer":
			spawnNpc = GameObject.Find("NPCFarmer");
			Instantiate(spawnNpc, gameObject.transform.position, Quaternion.identity);
			break;
		case "spawn fisherman":
			spawnNpc = GameObject.Find("NPCFisherman");
			Instantiate(spawnNpc, gameObject.transform.position, Quaternion.identity);
			break;
		case "spawn miner":
			spawnNpc = GameObject.Find("NPCMiner");
			Instantiate(spawnNpc, gameObject.transform.position, Quaternion.identity);
			break;
		case "spawn scientist":
			spawnNpc = GameObject.Find("NPCScientist");
			Instantiate(spawnNpc, gameObject.transform.position, Quaternion.identity);
			break;
		case "spawn blankcube":
			Instantiate(spawnCube, gameObject.transform.position, Quaternion.identity);
			break;
		case "spawn heartpiece":
			Instantiate(heartpiece, gameObject.transform.position, Quaternion.identity);
			break;
		case "ink mode":
			if (evil)
			{
			evil = false;
			}
			else if (!evil)
			{
			evil = true;
			}
			break;
		case "boyom mode":
			if (boyom)
			{
			boyom = false;
			}
			else if (!boyom)
			{
			boyom = true;
			}
			break;
		case "bloodlust":
			if (bloodlust)
			{
			bloodlust = false;
			}
			else if (!bloodlust)
			{
			bloodlust = true;
			}
			break;
		case "sickness":
			if (sickness)
			{
			sickness = false;
			maxHealth = originalHealth;
			}
			else if (!sickness)
			{
			sickness = true;
			// sickness and hell only change maxHealth; current health is left as is.
			maxHealth = 1;
			}
			break;
		case "hell":
			if (hell)
			{
			hell = false;
			maxHealth = originalHealth;
			}
			else if (!hell)
			{
			hell = true;
			maxHealth = 1;
			}
			break;
		case "anticlimax":
			SceneManager.LoadScene("Credits");
			break;
		case "ratatouille":
			rat = GameObject.Find("Rat");
			for (int i = 0; i < 23; i++)
			{
				Instantiate(rat, gameObject.transform.position, Quaternion.identity);
			}
			break;
		case "lag":
			if (lag)
			{
			lag = false;
			// -1 hands the frame rate back to the platform default; 5 caps it at five frames per
			// second.
			Application.targetFrameRate = -1;
			}
			else if (!lag)
			{
			lag = true;
			Application.targetFrameRate = 5;
			}
			break;
		case "infestation":
			cockroach = GameObject.Find("Cockroach");
			for (int i = 0; i < 100; i++)
			{
				Instantiate(cockroach, gameObject.transform.position, Quaternion.identity);
			}
			break;
		case "australia":
			camera = GameObject.Find("Main Camera");
			camera.transform.rotation = new Quaternion(0f,180f,0f,0f);
			break;
		case "badcode":
			Application.ForceCrash(2);
			break;
		case "jorge":
			jorge = true;
			Hurt(9999, DamageSource.Jorge);
			break;
		default:
			break;
		}
		// Always cleared, so an unknown or failed command is not retried.
		input = "";
		hitEnter = false;
	}
}
