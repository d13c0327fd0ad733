/*
 * Gives a stickman NPC its swappable emotion looks, its following and wandering movement and its
 * reaction to broadcast commands. Start runs its body once: it loads the shared fallback drawing,
 * applies the default variant, registers with the cutscene controller and the messenger, and adds
 * a click collider and a rigidbody. SetStickman uses an assigned material for a variant when there
 * is one. Otherwise it loads a drawing named from the type and variant, caches it in variants, and
 * falls back to the shared drawing if loading throws. UpdateAlive moves the NPC each frame, and
 * OnDestroy drops the same message channels that Start subscribed to.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPC : Stickman
{
    /// <summary>
    /// Dictionary key and resource name of the shared fallback drawing; SetStickman's catch block
    /// reads this entry.
    /// </summary>
    public const string npcDefault = "NPCDefault";

	public StickmanVariant defaultVariant;
    public StickmanVariant currentVariant;
    public bool setNPCTrigger;
    public string initialState;
    public SpeechTrigger speechTrigger;

    public bool followPlayer;
    public float followDistance = 7;
    public bool wanderToStart;
    /// <summary>
    /// True from the moment the player gets more than twice followDistance away until the distance
    /// drops to followDistance or less.
    /// </summary>
    private bool _following;
    /// <summary>
    /// Set in Start from stickmanType; it is used to build resource names and the drawing object's
    /// name.
    /// </summary>
    private string _typeString;

    public Material defaultMaterial;
    public Material angryMaterial;
    public Material happyMaterial;
    public Material sadMaterial;
    public Material scaredMaterial;

    /// <summary>
    /// Loaded drawings keyed by resource name (for example "NPCMinerSad"); an entry is added only
    /// after LoadDrawing reports success.
    /// </summary>
    private Dictionary<string, DrawingData> variants = new Dictionary<string, DrawingData>();

    /// <summary>
    /// Guards Start, because a second pass would throw on the duplicate dictionary key and would
    /// add subscriptions and components twice.
    /// </summary>
    private bool _setup;
    private Vector3 _startingPosition;

    public override void Start()
    {
        if (_setup)
        return;

        _setup = true;

        base.Start();
        // Anchor that wanderToStart walks back to in UpdateAlive.
        _startingPosition = transform.position;

        Destroy(transform.GetChild(0).gameObject);

        _typeString = stickmanType.ToString();

        // Add this drawing to the dict
        variants.Add(npcDefault, SaveGameManager.instance.LoadFromResources(NPC.npcDefault));

        // _anim is assigned at the end of SetStickman, so the initial animation state can only be
        // played after this call.
        SetStickman(defaultVariant, true);
        if (!string.IsNullOrEmpty(initialState))
            _anim.Play(initialState);
        if (CutsceneController.instance)
            CutsceneController.instance.AddStickman(this, (int)stickmanType);

        if (!speechTrigger)
            speechTrigger = GetComponentInChildren<SpeechTrigger>();

        // Every channel subscribed here has a matching Unsubscribe in OnDestroy; a new type case
        // must be added in both places.
        if (Messenger.instance) {
            Messenger.instance.Subscribe("npc", OnNPCMessage);

            // Also subscribe to this NPC's type-specific message
            switch (stickmanType)
            {
                case (StickmanType.Miner):
                    Messenger.instance.Subscribe("miner", OnNPCMessage);
                    break;
                
                case (StickmanType.Farmer):
                    Messenger.instance.Subscribe("farmer", OnNPCMessage);
                    break;

                case (StickmanType.Scientist):
                    Messenger.instance.Subscribe("scientist", OnNPCMessage);
                    break;

                case (StickmanType.Chef):
                    Messenger.instance.Subscribe("chef", OnNPCMessage);
                    break;
                
                case (StickmanType.Fisherman):
                    Messenger.instance.Subscribe("fisherman", OnNPCMessage);
                    break;	    
                        
                default:
                    break;
            }
        }
		
		// SetStickman with true only updates defaultVariant, so currentVariant is synced here.
		currentVariant = defaultVariant;

        // Add a collider to the root of this NPC so the player can
        // click on it
        CapsuleCollider sc = stickman.gameObject.AddComponent<CapsuleCollider>();
        // Sizes the new collider from the existing capsuleCollider so the clickable area matches
        // the body.
        sc.height = capsuleCollider.height;
        sc.radius = capsuleCollider.radius;
        sc.center = capsuleCollider.center;

        // Add a rigidbody to this NPC so they can be dragged
        Rigidbody rigid = gameObject.AddComponent<Rigidbody>();
        rigid.useGravity = true;
    }

    public void SetVariantToDefault()
    {
        SetStickman(defaultVariant, true);
    }

    /// <summary>
    /// With newDefault true the variant becomes the new default; with false only currentVariant
    /// changes, which SetVariantToDefault later undoes.
    /// </summary>
    public override void SetStickman(StickmanVariant newVariant, bool newDefault = true)
    {
	    if (newDefault)
		    defaultVariant = newVariant;
	    else
		    currentVariant = newVariant;

        // The drawing object is created on the first call and reused by every later call.
        if (_stickmanDrawing == null) {
            _stickmanDrawing = new GameObject().AddComponent<StickmanDrawing>();
            _stickmanDrawing.SetStickman(this);
        }

        // Set when the variant's material is unassigned; a variant outside these five cases loads
        // nothing new.
        bool nonPrefabFallback = false;
        switch (newVariant)
        {
            case StickmanVariant.Default:
                if (defaultMaterial) _stickmanDrawing.LoadImage(defaultMaterial, false);
                else nonPrefabFallback = true;
                break;

            case StickmanVariant.Happy:
                if (happyMaterial) _stickmanDrawing.LoadImage(happyMaterial, false);
                else nonPrefabFallback = true;
                break;

            case StickmanVariant.Sad:
                if (sadMaterial) _stickmanDrawing.LoadImage(sadMaterial, false);
                else nonPrefabFallback = true;
                break;

            case StickmanVariant.Scared:
                if (scaredMaterial) _stickmanDrawing.LoadImage(scaredMaterial, false);
                else nonPrefabFallback = true;
                break;

            case StickmanVariant.Angry:
                if (angryMaterial) _stickmanDrawing.LoadImage(angryMaterial, false);
                else nonPrefabFallback = true;
                break;
        }

        if (nonPrefabFallback) {
            // Example: a Miner asking for Sad builds "NPCMinerSad" from the type string and the
            // enum name.
            string variantString = "NPC" + _typeString + newVariant;

            DrawingData saveData;
            if (variants.TryGetValue(variantString, out saveData))
                _stickmanDrawing.LoadDrawing(saveData, false);
            else {
                try {
                    // If it doesn't exist, lets see if this emotion is in a resource
                    DrawingData d = SaveGameManager.instance.LoadFromResources(variantString);

                    // Only a successful load is cached, so a load that returns false is retried on
                    // the next call.
                    if (_stickmanDrawing.LoadDrawing(d, false))
                        variants.Add(variantString, d);
                }
                catch { // Otherwise, load in the default
                    // Any exception from the resource load or LoadDrawing ends here, which shows
                    // the shared default drawing that Start cached.
                    _stickmanDrawing.LoadDrawing(variants[NPC.npcDefault], false);
                }
            }
			// Only drawings loaded this way are distorted; the material path skips this step.
			_stickmanDrawing.ForceDistort();
        }

        _stickmanDrawing.name = "NPC " + _typeString;
        _stickmanDrawing.transform.parent = transform;
        _stickmanDrawing.transform.localPosition = Vector2.zero;
        // The animator belongs to the drawing's distortion, so _anim is refreshed after every
        // swap.
        _anim = _stickmanDrawing.distortion.animator;
    }

    public override void UpdateAlive()
    {
        base.UpdateAlive();

        // Following is skipped while the NPC walks a path.
        if (followPlayer && !pathWalking) { // Follow the player
            float d = Vector3.Distance(Player.instance.transform.position, transform.position);
            if (_following) { // Continue following the player
                // Lets speed up if we're falling behind, if it's jumpy too bad
                if (d > followDistance) {
                    // Example with followDistance 7: d 14 gives 14/21 ≈ 0.67, d 9 gives 0.43
                    // clamped to 0.5, and d 30 is clamped to 1.
                    cutsceneSpeedMod = Mathf.Clamp(d / (followDistance * 3), 0.5f, 1);
                    // Aims for the point on the line from the player toward the NPC that lies
                    // followDistance from the player, not the player itself.
                    Vector3 followPoint = Player.instance.transform.position + (transform.position - Player.instance.transform.position).normalized * followDistance;
                    WalkToPoint(followPoint);
                    CorrectAnimatorSpeed();
                } else _following = false;
            } else { // Start following the player
                // Hysteresis: with followDistance 7, following starts beyond 14 and stops at 7 or
                // less, so small moves don't restart walking.
                if (d > followDistance * 2) _following = true;
            }
        }
        else if (wanderToStart && !movingTowardTarget && Vector3.Distance(_startingPosition, transform.position) > 2)
            WalkToPoint(_startingPosition);

        // This should be only set to true during editor testing (not saved)
        if (setNPCTrigger) {
            // The flag is cleared first so the reset runs only once per toggle.
            setNPCTrigger = false;
            SetStickman(defaultVariant, true);
        }
    }

    /// <summary>
    /// The same handler serves the "npc" channel and the type channel, so every case here applies
    /// to both broadcasts.
    /// </summary>
    private void OnNPCMessage(Message message) {
        switch (message.message) {
            case "switchactivehand":
                // Swaps the hand, then moves any held tool to that hand's world transform.
                activeHand = (activeHand == Hand.Left) ? Hand.Right : Hand.Left;
                if (activeTool != null)
                    activeTool.SetHand(activeHand, (activeHand == Hand.Left) ? stickman.leftHandWorld : stickman.rightHandWorld);
                break;

            case "followplayer":
                followPlayer = true;
                break;

            case "stopfollow":
                followPlayer = false;
                break;

            case "speechbubbleshowspecial":
                if (speechBubble) {
                    speechBubble.Show(-1f);
                    speechBubble.ShowAnimation(0, string.Empty);
                }
                break;

            case "speechbubblehide":
                if (speechBubble)
                    speechBubble.Hide();
                break;

            case "toggleoffsba": // 'speechBubbleAnimation'
                if (speechTrigger)
                    speechTrigger.showAnimation = false;
                break;
            case "toggleoffspeechtrigger": // 'speechTrigger'
                if (speechTrigger)
                    speechTrigger.ToggleOff(true);
                break;
        }
    }

    /// <summary>
    /// Mirrors the subscriptions made in Start.
    /// </summary>
    void OnDestroy() {
        if (Messenger.instance) {
            Messenger.instance.Unsubscribe("npc", OnNPCMessage);

            // Also unsubscribe from this NPC's type-specific message
            switch (stickmanType) {
                case (StickmanType.Miner):
                    Messenger.instance.Unsubscribe("miner", OnNPCMessage);
                    break;
                
                case (StickmanType.Farmer):
                    Messenger.instance.Unsubscribe("farmer", OnNPCMessage);
                    break;

                case (StickmanType.Scientist):
                    Messenger.instance.Unsubscribe("scientist", OnNPCMessage);
                    break;

                case (StickmanType.Chef):
                    Messenger.instance.Unsubscribe("chef", OnNPCMessage);
                    break;
                
                case (StickmanType.Fisherman):
                    Messenger.instance.Unsubscribe("fisherman", OnNPCMessage);
                    break;	    
                        
                default:
                    break;
            }
        }
    }

    // DLC setting: NPCs can be thrown around if the setting is on them
    public void Update()
    {

        // Runs every frame: when npcRigid is true physics moves the body, otherwise the body is
        // kinematic.
        if (Player.npcRigid == true)
        {
            rigidbody.isKinematic = false;
        }
        else if (Player.npcRigid == false)
        {
            rigidbody.isKinematic = true;
        }
    }
}
