/*
 * A collectible page that can play a cinematic and waits pickUpTime. Then it unlocks the next
 * level in the save data, shows the chapter-complete drop-down, and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class PageFragments : Collectible
{
    public int level;

    protected override IEnumerator StartCollection () {
        yield return new WaitForEndOfFrame();

        if (cutsceneInfo.enabled) {
            MusicController.instance.ItemCollect();
            MainCamera.instance.StartCinematic(transform.position + cutsceneInfo.targetOffset, cutsceneInfo.zoomLevel, true, true, true);
        }
        yield return new WaitForSeconds(pickUpTime);
        if (cutsceneInfo.enabled) {
            MainCamera.instance.EndCinematic(true);
            Player.instance.DisableMovement();
            yield return new WaitForSeconds(0.5f);
        }

        // Runs before Destroy so that the unlock and the UI happen while the object still exists.
        OnCollectFinished();
        Destroy(gameObject);
    }

    public override void OnCollectFinished()
    {
        base.OnCollectFinished();

        // Only ever raises the count: level 2 with levelsUnlocked 2 sets both fields to 3, while
        // replaying an earlier level saves nothing but still shows the drop-down.
        if (SaveGameManager.instance.saveData.levelsUnlocked < level + 1)
        {
            SaveGameManager.instance.saveData.levelsUnlocked = level + 1;
            SaveGameManager.instance.saveData.lastLevel = SaveGameManager.instance.saveData.levelsUnlocked;
            SaveGameManager.instance.SaveGameData();

            LevelManager.justUnlocked = true;
        }
        
        UIChapterCompleteDropDown.instance.Show();
        AnalyticsService.instance.TrackLevelCompleted();
    }
}
