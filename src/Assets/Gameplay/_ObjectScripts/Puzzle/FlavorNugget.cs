using UnityEngine;
using System.Collections;

/// <summary>
/// Work with FlavaFlavMachine
/// </summary>
public class FlavorNugget : CarriedObject {
    
    /// <summary>
    /// The scientist that picks this up
    /// </summary>
    public NPC scientist;

    /// <summary>
    /// Reference to the scientist cutscene
    /// </summary>
    public Cutscene flavorCutscene;
    
    /// <summary>
    /// Landed on the ground in front of scientist
    /// </summary>
    public bool landed = false;
    
    /// <summary>
    /// Has been picked up by the scientist
    /// </summary>
    public bool wasPickedUp = false;

    /// <summary>
    /// Being tossed into the stew
    /// </summary>
    public bool isToss = false;
   
    /// <summary>
    /// The container point
    /// </summary>
    public Transform flavorContainerPoint;

    /// <summary>
    /// The drop point
    /// </summary>
    public Transform flavorDroppedPoint;

    /// <summary>
    /// The distance from container
    /// </summary>
    float _distanceContainer;

    /// <summary>
    /// The distance dropped.
    /// </summary>
    float _distanceDropped;

    /// <summary>
    /// Drop this
    /// </summary>
    bool _drop = false;

    /// <summary>
    /// The animator for the simple rotation, and disappearing
    /// </summary>
    public Animator animFlavor;

    /// <summary>
    /// Create, Pickup, Throw sounds
    /// </summary>
    public AudioClip soundFlavorCreate;
    public AudioClip soundFlavorThrow;
    public AudioClip soundFlavorPickup;
    private AudioSource _audioSource;

    /// <summary>
    /// Collider for landing
    /// </summary>
    private BoxCollider _boxCollider;
    
    /// <summary>
    /// Setup and subsctibe to toggle message
    /// </summary>
    protected override void Start()
    {
        base.Start();
        _audioSource = GetComponent<AudioSource>();
        _boxCollider = GetComponent<BoxCollider>();
        Messenger.instance.Subscribe("toggleactive",OnToggleMessage);
        //the animation trigger for the flavor
        animFlavor = GetComponentInChildren<Animator>();
        // Start runs only when the object is first active, so the create sound plays then, not at
        // scene load.
        _audioSource.PlayOneShot(soundFlavorCreate,1f);
    }
    
    /// <summary>
    /// Animate between the bucket and where it needs to go, nothing fancy
    /// </summary>
    protected override void Update()
    {
        base.Update();

        //the nugget is being tossed into the stew
        if(isToss == true)
        {
            //distance between the container and the flavornugget object
            _distanceContainer = Vector3.Distance(flavorContainerPoint.position, transform.position); 

            //distance between the dropped position and the flavornugget object
            _distanceDropped = Vector3.Distance(flavorDroppedPoint.position, transform.position);
        
            //The drop variable is false
            if (_drop == false)
            {
                //if the flavornugget object is close enough to the container
                if (_distanceContainer < 1.5f)
                {
                    //if the distancecontainer is less than 1.5f, set drop to true
                    _drop = true;
                }

                else
                {
                    //Move towards the flavorcontainerpoint Object by last X multiplier
                    transform.position = Vector3.MoveTowards(transform.position, flavorContainerPoint.position, 25f*Time.deltaTime);

                //Rotate around the flavorcontainerpoint Object by last X multiplier
                transform.RotateAround(flavorContainerPoint.position, Vector3.up, 5f * Time.deltaTime);

                // RotateAround changes both position and rotation. Resetting localRotation keeps
                // only the orbital shift in position, so the nugget does not spin.
                transform.localRotation = Quaternion.identity;
                }
            }

            else
            {
                //if the flavornugget object is close enough to the drop point
                if (_distanceDropped < 0.5f)
                {
                    //change the state of isToss to false
                    isToss = false;

                    //destroy the flavornugget object
                    Destroy(gameObject);
                }
                          
                else
                {
                    //Move towards the flavordroppedpoint Object by last X multiplier
                    transform.position = Vector3.MoveTowards(transform.position, flavorDroppedPoint.position, 5f * Time.deltaTime);

                    //Rotate around the flavordroppedpoint Object by last X multiplier
                    transform.RotateAround(flavorDroppedPoint.position, Vector3.up, 5f * Time.deltaTime);

                    transform.localRotation = Quaternion.identity;
                    
                }
            }
                    }
    }
    
    /// <summary>
    /// Begin cutscene
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {
        // Trigger contacts are ignored while carried or while being tossed.
        if(!carried && !isToss)
        {
            //it landed on the ground
            if(!landed && collider.tag == "Terrain")
            {
                // landed stops later Terrain contacts from restarting the pickup cutscene.
                landed = true;
                Destroy(_boxCollider);
                // With gravity off and kinematic on, the nugget stays where it landed while the
                // cutscene plays.
                rigidbody.useGravity = false;
                rigidbody.isKinematic = true;
                //begin animation,etc, so you can't 'miss' it
                StartCoroutine("BeginPickup");
            }
            // it was picked up by a scientist
            else if(!wasPickedUp && collider.tag == "Scientist")
            {
                // wasPickedUp keeps EquipTo from running more than once.
                wasPickedUp = true;
                _audioSource.PlayOneShot(soundFlavorPickup,1f);
                EquipTo(scientist);
            }
        }
    }

    /// <summary>
    /// Begin cutscene
    /// </summary>
    private IEnumerator BeginPickup()
    {
        yield return new WaitForSeconds(1f);
        //stop the scientist wandering back to the start
        scientist.wanderToStart = false;
        CutsceneController.instance.StartCutscene(flavorCutscene);
    }

    /// <summary>
    /// Unsubscribe from this thing when its time goes
    /// </summary>
    void OnDestroy () {
        if(Messenger.instance)
        {
            Messenger.instance.Unsubscribe("toggleactive",OnToggleMessage);
        }
    }
    
    /// <summary>
    /// The flavor is tossed into the stew
    /// </summary>
    public void OnToggleMessage(Message message)
    {
        if(message.message == "flavor")
        {
            // This needs a Level4Stew in the scene. FindObjectOfType returns null otherwise, and
            // the call would throw.
            FindObjectOfType<Level4Stew>().AddIngredient(StewIngredient.Flavor);
            // Setting isToss starts the two-phase movement in Update and also makes OnTriggerEnter
            // ignore contacts.
            isToss = true;
            rigidbody.useGravity = true;
            rigidbody.isKinematic = false;
            _audioSource.PlayOneShot(soundFlavorThrow,1f);
        }
    }

}
