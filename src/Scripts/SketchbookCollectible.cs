/*
 * Sketchbook pickup that saves the sketchbook flag as soon as collection starts. It then runs its
 * own coroutine: an optional cinematic, a wait, ending the cinematic with false and publishing
 * "SketchbookCutscene" on the "cutscene" channel, then destroying itself.
 */
using UnityEngine;
using System.Collections;

public class SketchbookCollectible : Collectible
{
    public override void OnCollect()
    {
        base.OnCollect();
        
        // Written and saved at once, before the coroutine's delays.
        SaveGameManager.instance.saveData.sketchbookCollected = true;
        SaveGameManager.instance.SaveGameData();
    }
    
    protected override IEnumerator StartCollection()
    {
        yield return new WaitForEndOfFrame();
        
        if (cutsceneInfo.enabled)
        {
            MusicController.instance.ItemCollect();            
            MainCamera.instance.StartCinematic(transform.position + cutsceneInfo.targetOffset,cutsceneInfo.zoomLevel,true,true,true);            
        }
        
        yield return new WaitForSeconds(pickUpTime);        
        
        if (cutsceneInfo.enabled)
        {
            MainCamera.instance.EndCinematic(false);
            // Sent only when the cutscene is enabled.
            Messenger.instance.Publish("cutscene", new Message(this,"SketchbookCutscene"));
            yield return new WaitForSeconds(0.5f);
        }
        
        Destroy(this.gameObject);
    }    

    public override void OnCollectFinished()
    {
        base.OnCollectFinished();
        
        
    }
}
