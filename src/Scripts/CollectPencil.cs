/*
 * Pencil pickup tied to one DrawingType. Awake gives it a material named after the type, and Start
 * removes it at once if that type is already collected and destroyIfCollected is set. Each pencil
 * listens on the "CollectPencil" channel. When one pencil finishes its collection coroutine it
 * publishes "Destroy" plus its type, so other live pencils of the same type remove themselves half
 * a second later. OnCollectFinished records the pencil, shows first-time UI, checks the DLC
 * completion achievement, refreshes the game UI and runs the onCollected delegates, and OnDestroy
 * drops the subscription.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[SelectionBase]
public class CollectPencil : Collectible
{    
    public DrawingType type;
    
    MeshRenderer _meshRenderer;
    public bool destroyIfCollected = true;
    /// <summary>
    /// Extra callbacks, run at the end of OnCollectFinished after saving and the UI refresh.
    /// </summary>
    public List<EventDelegate> onCollected = new List<EventDelegate>();
	
	protected override void Awake()
    {
        base.Awake();
        SetMaterial();
    }
    
    protected override void Start()
    {
        base.Start();
        
        if (destroyIfCollected && DLCManager.instance.collectedPencils.Contains(type))
        {
            Destroy(this.gameObject);
        }        
        
        Messenger.instance.Subscribe("CollectPencil",OnCollectPencil);        
    }

    public override void OnCollectFinished()
    {
        base.OnCollectFinished();
        
        // Friend pencils skip the save-data steps below but still get the UI refresh, the drawing
        // and the delegate steps.
        if (type != DrawingType.Friend)
        {
            // This check runs before the pencil is recorded further down, so it sees the state
            // from before this pickup.
            if (type == DrawingType.Leaf && GameScreen.instance.firstPencilPopup && !DLCManager.instance.collectedPencils.Contains(DrawingType.Leaf))
            {
                GameScreen.instance.firstPencilPopup.Show();
            }
            
            if (!SaveGameManager.instance.saveData.sketchbookCollected)
            {
                // Key, Sword or Pickaxe pencils also mark the sketchbook as collected.
                if (type == DrawingType.Key || type == DrawingType.Sword || type == DrawingType.Pickaxe)
                {
                    SaveGameManager.instance.saveData.sketchbookCollected = true;;
                }
            }

            SaveGameManager.instance.CollectPencil(type);
        }
        
        if (DLCManager.instance.isDLC && SaveGameManager.instance.CheckDrawnBelowCollectionsCompleted())
        {
            AchievementService.instance.EarnAchievement(GameAchievement.DrawnBelowAllItems, true);
        }
        
        GameScreen.instance.RefreshGameUI();
        DrawingManager.instance.DrawingForNewPencil(type);
        
        if (onCollected != null && onCollected.Count > 0)
        {
            EventDelegate.Execute(onCollected);    
        }
    }    
    
    protected override IEnumerator StartCollection()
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
            // Friend pencils also freeze the player once the cinematic ends.
            if (type == DrawingType.Friend)
            {
                Player.instance.DisableMovement();
            }
            yield return new WaitForSeconds(0.5f);
        }
        
        OnCollectFinished();
        
        // For type Leaf the message is "DestroyLeaf", and OnCollectPencil compares against the
        // same built string.
        Messenger.instance.Publish("CollectPencil", new Message(this, "Destroy" + type.ToString()));
        
        Destroy(this.gameObject);
    }
    
    void OnCollectPencil(Message message)
    {        
        if (message.message == "Destroy" + type.ToString())
        {
            Destroy(this.gameObject,0.5f);
        }
    }
    
    public void SetMaterial()
    {
        if (!_meshRenderer)
        {
            _meshRenderer = GetComponentInChildren<MeshRenderer>();
        }
        
        // The resource path comes from the lower-cased type name, e.g. Leaf loads
        // "Materials/pencil_leaf".
        _meshRenderer.material = Resources.Load<Material>("Materials/pencil_" + type.ToString().ToLower());
    }
    
    public void OnDestroy()
    {
        if (Messenger.instance)
        {
            Messenger.instance.Unsubscribe("CollectPencil",OnCollectPencil);
        }
        
    }
}
