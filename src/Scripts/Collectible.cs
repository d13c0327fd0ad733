/*
 * Base behaviour for pickups: touching a Player-tagged collider starts collection. Collection
 * plays a pickup animation, optionally runs a camera cinematic, waits pickUpTime seconds, calls
 * the OnCollectFinished hook and destroys the object. Subclasses change it by overriding
 * OnCollectFinished, OnCollect or the StartCollection coroutine. Separately, HopTo starts an arc
 * movement that Update advances each frame.
 */
using UnityEngine;
using System.Collections;

public class Collectible : MonoBehaviour
{    
    public Collider collider;
    
    public SimpleCutscene cutsceneInfo;
    public bool pickedUp;
    public bool canCollect = true;
    public GameObject body;
    
    public float pickUpTime = 2.5f;
    
    protected Animator _animator;
    
    bool _hopping;
    Vector3 _hopStart;
    Vector3 _hopTarget;
    float _hopCounter;
    float _hopTime;
    float _hopHeight;
    
    #region Unity Lifecycle
    
    protected virtual void Awake()
    {
        collider = GetComponent<Collider>();
        _animator = GetComponentInChildren<Animator>();
    }
    
    protected virtual void Start () {
    	
	}
    
    public virtual void OnTriggerEnter(Collider other)
    {
        // Unity sends trigger events even to disabled components, so enabled is checked here, and
        // pickedUp stops a second collection from starting.
        if (enabled && canCollect && !pickedUp && other.tag == "Player")
        {
            OnCollect();
        }
    }
    
    public virtual void OnTriggerStay(Collider other)
    {
        // Stay also fires while the player is already inside, so a pickup whose canCollect turns
        // true later is still taken without the player leaving and re-entering.
        if (enabled && canCollect && !pickedUp && other.tag == "Player")
        {
            OnCollect();
        }
    }
    
    public virtual void Update()
    {
        if (_hopping)
        {
            if (_hopCounter <= _hopTime)
            {
                _hopCounter += Time.deltaTime;
            
                Vector3 position = Vector3.Lerp(_hopStart,_hopTarget,_hopCounter / _hopTime);
                // With t = counter / time, v rises from 0 to 1 and back to 0 as t goes 0, 0.5, 1;
                // t = 0.25 gives v = 0.5 and half the height. On the frame where counter
                // overshoots, Lerp and SmoothStep clamp, so the object sits on the target with no
                // lift before the else branch snaps it.
                float v = 1 - Mathf.Abs(1 - 2 * (_hopCounter / _hopTime));
                position.y += Mathf.SmoothStep(0, _hopHeight, v);
                
                transform.position = position;
            }
            else
            {
                transform.position = _hopTarget;
                _hopping = false;
            }
        }
    }
    
     #endregion
    
    #region Collectible
    
    public virtual void OnCollect()
    {
        if (!pickedUp)
        {
            pickedUp = true;
            if (_animator)
            {
                _animator.enabled = true;
                _animator.SetTrigger("PickedUp");
            }
            
            StartCoroutine(StartCollection());
        }
    }
    
    protected virtual IEnumerator StartCollection()
    {
        yield return new WaitForEndOfFrame();
        
        if (cutsceneInfo.enabled)
        {
            if (MusicController.instance)
            {
                MusicController.instance.ItemCollect();
            }
            
            MainCamera.instance.StartCinematic(transform.position + cutsceneInfo.targetOffset,cutsceneInfo.zoomLevel,true,true,true);
        }
        
        yield return new WaitForSeconds(pickUpTime);
        
        if (cutsceneInfo.enabled)
        {
            MainCamera.instance.EndCinematic();
            yield return new WaitForSeconds(0.5f);
        }
        
        OnCollectFinished();
        
        Destroy(this.gameObject);
    }    

    public virtual void OnCollectFinished()
    {
        
    }
    
    #endregion
    
    #region Hopping
    
    public void HopTo(Vector3 position,float time, float height = 2)
    {
        _hopping = true;
        _hopStart = transform.position;
        _hopTarget = position;
        _hopCounter = 0;
        _hopTime = time;
        _hopHeight = height;
    }
    
    #endregion
    
}
