/*
 * Counts fills of the final-boss ink well and, on the third, runs the ending sequence. That
 * sequence awards achievements from the save data, saves, plays the ending cutscene, then waits
 * for the player before loading the ending level from an asset bundle.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;

public class FinalBossInkWell : MonoBehaviour
{
	public bool fillTrigger;
	public AudioClip fillSound;
	public Cutscene endingCutscene;
	public PlayerTrigger endingTrigger;
	private Animator _animator;
	private AudioSource _audioSource;
    private int _filled;

	public void Start ()
	{
		this._animator = GetComponent<Animator>();
		this._audioSource = GetComponent<AudioSource>();
	}

	public void Update ()
	{
		// This is an inspector switch that calls Fill once and then clears itself.
		if (this.fillTrigger)
		{
			this.fillTrigger = false;
			this.Fill();
		}
	}

	public void Fill ()
	{
		this._animator.SetTrigger("Fill");

		this._audioSource.PlayOneShot(this.fillSound);

        this._filled++;

        // The check is >= 3, so every Fill from the third onward starts another ending coroutine.
        if (this._filled >= 3)
        {
            // start playing ending
            StartCoroutine(this.GoToEnding());
        }
    }

    public IEnumerator GoToEnding()
	{
        yield return new WaitForSeconds(0.5f);

        AchievementService.instance.EarnAchievement(GameAchievement.DrawnBelowFinalFinalBoss);

        yield return new WaitForSeconds(0.5f);

        if (SaveGameManager.instance.drawnBelowData.isHardCore)
        {
            AchievementService.instance.EarnAchievement(GameAchievement.DrawnBelowHardcore);
        }

        yield return new WaitForSeconds(0.5f);

        if (SaveGameManager.instance.drawnBelowData.collectedHeartCrystals.Count <= 0)
        {
            AchievementService.instance.EarnAchievement(GameAchievement.DrawnBelowNoHearts);
        }

        yield return new WaitForSeconds(0.5f);

        SaveGameManager.instance.drawnBelowData.CalculateGameTimeSeconds();

        // Whole minutes are truncated before the test: 2159 seconds is 35.98 minutes, which
        // becomes 35 and earns the achievement, while 2160 seconds becomes 36 and does not.
        if ((int)(SaveGameManager.instance.drawnBelowData.gameTimeSeconds / 60f) <= 35)
        {
            AchievementService.instance.EarnAchievement(GameAchievement.DrawnBelowSpeedRun);
        }

        // The game is saved before the cutscene starts.
        SaveGameManager.instance.SaveGameData();

		CutsceneController.instance.StartCutscene(this.endingCutscene);

		// The level loads only once the cutscene is over and the player stands in the ending
		// trigger.
		while (MainCamera.instance.inCutscene || !this.endingTrigger.playerIsPresent)
		{
			yield return null;
		}
        
		AssetBundleLoadOperation request =
            AssetBundleManager.LoadLevelAsync("drawnbelow-bundle", "DLCEnding", false);
		yield return StartCoroutine(request);
	}
}
