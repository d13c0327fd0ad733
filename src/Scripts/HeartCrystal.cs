/*
 * Heart container pickup keyed by a LevelID. On Start, an already-collected crystal becomes a dark
 * translucent heart with its other renderers hidden and the component disabled, which stops
 * collection and later appearances. A hidden crystal starts uncollectable until a "show" message
 * on the "heartcontainer" channel runs the reveal cinematic, and one second later Appear makes it
 * collectable. Collecting it raises and refills the player's health, saves the crystal and
 * announces "collected" on the same channel. Jump instead launches it with physics, growing it to
 * full size until it lands on terrain.
 */
using UnityEngine;

public class HeartCrystal : Collectible
{
    public LevelID id;
    
    public MeshRenderer heartRenderer;
    
    private bool jumped;
    public bool jumpTrigger;
    public new Rigidbody rigidbody;
    
    public bool hidden;
    
    #region Unity Lifecycle

    protected override void Awake()
    {
        base.Awake();
        
        rigidbody = GetComponent<Rigidbody>();
    }
    
    protected override void Start()
    {       
        if (DLCManager.instance.collectedHeartCrystals.Contains(id))
        {
            _animator.enabled = false;
            
            // Black at 0.3 alpha marks a crystal that was already taken.
            heartRenderer.material.color = new Color(0.0f,0.0f,0.0f,0.3f);
            
            heartRenderer.gameObject.SetActive(true);
            
            enabled = false;
            
            foreach(Renderer currentRenderer in GetComponentsInChildren<Renderer>())
            {
                if (currentRenderer != heartRenderer)
                {
                    currentRenderer.enabled = false;
                }
            }
        }
        
        if (hidden)
        {
            canCollect = false;            
            _animator.Play("HeartCrystal_Hidden");
        }
        
        Messenger.instance.Subscribe("heartcontainer",OnHeartContainerMessage);
        
        base.Start();
    }
    
    #endregion
    
    #region Collectible
    
    public override void OnCollectFinished()
    {
        base.OnCollectFinished();
        
        Player.instance.maxHealth++;
        // E.g. a maxHealth of 3 becomes 4 and health is set to 4, a full refill.
        Player.instance.health = Player.instance.maxHealth;
        
        // Checked before CollectHeartCrystal below, so a count of 0 means this is the first
        // crystal.
        if (SaveGameManager.instance.saveData.collectedHeartCrystals.Count == 0)
        {
            AchievementService.instance.EarnAchievement(GameAchievement.FirstHeartContainer,false);
            if (GameScreen.instance.firstHeartPopup)
            {
                GameScreen.instance.firstHeartPopup.Show();
            }
        }
        SaveGameManager.instance.CollectHeartCrystal(id);
        
        if (DLCManager.instance.isDLC && SaveGameManager.instance.CheckDrawnBelowCollectionsCompleted())
        {
            AchievementService.instance.EarnAchievement(GameAchievement.DrawnBelowAllItems, true);
        }
        
        Messenger.instance.Publish("heartcontainer", new Message(this,"collected"));
    }
    
    public void OnHeartContainerMessage(Message message)
    {
        if (message.message == "show")
        {
            AppearWithCutscene();
        }
    }
    
    public void AppearWithCutscene()
    {
        if (enabled)
        {
            MusicController.instance.SecretFind();
            
            // Collection stays off for one second while the reveal plays; Appear then switches
            // canCollect on.
            Invoke("Appear",1);
            
            gameObject.SetActive(true);
        
            _animator.Play("HeartCrystal_Hidden");
            MainCamera.instance.StartCinematic(transform,0.5f,true);        
            MainCamera.instance.EndWhenTargetReached(2);
        }
    }
    
    void Appear()
    {
        _animator.Play("HeartCrystal_Appear");
        canCollect = true;
    }
    
    #endregion
    
    #region Jump
    
    public void Jump()
    {
        transform.parent = null;
        jumped = true;
        canCollect = true;
        rigidbody.isKinematic = false;
        rigidbody.useGravity = true;        
        // Launched upward and along +x; Awake must have found a Rigidbody.
        rigidbody.velocity = new Vector3(5,10,0);
    }
    
    #endregion
    
    public override void Update()
    {
        base.Update();
        
        if (jumped && transform.localScale != Vector3.one)
        {
            // Scale grows by one unit per second on each axis, e.g. from 0.5 it reaches 1 after
            // half a second, then is clamped once x passes 1.
            transform.localScale += Vector3.one * Time.deltaTime;
            if (transform.localScale.x > 1)
            {
                transform.localScale = Vector3.one;
            }
        }
        
        if (jumpTrigger)
        {
            // This flag can be set from outside Update; it is cleared first so Jump runs once per
            // setting.
            jumpTrigger = false;
            Jump();
        }
    }
    
    public void OnCollisionEnter(Collision c)
    {
        if (jumped && c.collider.tag == "Terrain")
        {
            // On hitting Terrain after a jump, the box collider is switched off and the body is
            // frozen in place.
            GetComponent<BoxCollider>().enabled = false;
            rigidbody.isKinematic = true;
            rigidbody.useGravity = false;
        }
    }
    
    private void OnDestroy()
    {
        if (Messenger.instance)
        {
            Messenger.instance.Unsubscribe("heartcontainer",OnHeartContainerMessage);
        }
    }
}
