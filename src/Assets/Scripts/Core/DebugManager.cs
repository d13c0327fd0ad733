/*
 * Backs a debug menu whose public methods edit the shared SaveGameManager data or load a test
 * scene. Each edit is written out straight away with the matching save call. Edits that change a
 * shown count then call UpdateLabels, so the five labels and the DLC line match the saved state.
 * Unlocks walk every value of an enum and add only the missing ones, so repeated presses add no
 * duplicates.
 */
using System;
using UnityEngine;

public class DebugManager : MonoBehaviour
{
	/// <summary>
	/// UpdateLabels writes indices 0 to 4, so the array needs at least five entries.
	/// </summary>
	public UILabel[] labels; // Collection, Level, Heart, Puzzles, Colors
	public UILabel dlcPurchased;

	public void Start()
	{
		UpdateLabels();
	}

	public void TitleScreen()
	{
		SceneLoader.Load("StartUp");
	}

	public void UnlockAllPencils()
	{
		foreach (DrawingType type in Enum.GetValues(typeof(DrawingType)))
			if (!SaveGameManager.instance.saveData.collectedPencils.Contains(type))
				SaveGameManager.instance.saveData.collectedPencils.Add(type);

		SaveGameManager.instance.SaveGameData();
		UpdateLabels();
	}

	/// <summary>
	/// Works like UnlockAllPencils but fills the DLC pencil list, which is still persisted through
	/// SaveGameData.
	/// </summary>
	public void UnlockAllPencilsDLC()
	{
		foreach (DrawingType type in Enum.GetValues(typeof(DrawingType)))
			if (!SaveGameManager.instance.drawnBelowData.collectedPencils.Contains(type))
				SaveGameManager.instance.drawnBelowData.collectedPencils.Add(type);

		SaveGameManager.instance.SaveGameData();
		UpdateLabels();
	}

	public void ClearPurchases()
	{
		// Only the full-game flag is cleared; the DLC flag is left to ToggleDLCPurchase, and no
		// label shows this flag, so no refresh is needed.
		SaveGameManager.instance.purchaseData.fullGameUnlocked = false;
		SaveGameManager.instance.SaveGameData();
	}

	public void ClearTools()
	{
		SaveGameManager.instance.pickaxes.Clear();
		SaveGameManager.instance.swords.Clear();
		SaveGameManager.instance.keys.Clear();
		// Tools are persisted with SaveDrawingData rather than SaveGameData.
		SaveGameManager.instance.SaveDrawingData();
		UpdateLabels();
	}

	public void ClearPencils()
	{
		SaveGameManager.instance.saveData.collectedPencils.Clear();
		SaveGameManager.instance.SaveGameData();
		UpdateLabels();
	}

	public void ToggleDLCPurchase()
	{
		SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked =
			!SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked;
		// This is reset in both directions, so the DLC counts as not yet visited after any toggle.
		SaveGameManager.instance.drawnBelowVisited = false;
		if (!SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked)
			ClearDLCProgress();
		SaveGameManager.instance.SavePurchaseData();
		UpdateLabels();
	}

	public void Unlock1Level()
	{
		SaveGameManager.instance.saveData.levelsUnlocked++;
		SaveGameManager.instance.SaveGameData();
		UpdateLabels();
	}

	public void ClearLevels()
	{
		// The floor is one unlocked level, not zero.
		SaveGameManager.instance.saveData.levelsUnlocked = 1;
		SaveGameManager.instance.SaveGameData();
		UpdateLabels();
	}

	public void UnlockAllHearts()
	{
		foreach (LevelID levelID in Enum.GetValues(typeof(LevelID)))
			if (!SaveGameManager.instance.saveData.collectedHeartCrystals.Contains(levelID))
				SaveGameManager.instance.saveData.collectedHeartCrystals.Add(levelID);

		SaveGameManager.instance.SaveGameData();
		UpdateLabels();
	}

	public void ClearHearts()
	{
		SaveGameManager.instance.saveData.collectedHeartCrystals.Clear();
		SaveGameManager.instance.SaveGameData();
		UpdateLabels();
	}

	public void TestLevel()
	{
		SceneLoader.Load("TestLevel");
	}

	public void BossLevel()
	{
		SceneLoader.Load("TestLevelFinalBoss");	
	}

	public void Credits()
	{
		SceneLoader.Load("Credits");
	}

	public void UnlockAllPuzzlePieces()
	{
		foreach (PuzzlePieceID puzzlePieceID in Enum.GetValues(typeof(PuzzlePieceID)))
			if (!SaveGameManager.instance.saveData.collectedPuzzlePieces.Contains(puzzlePieceID))
				SaveGameManager.instance.saveData.collectedPuzzlePieces.Add(puzzlePieceID);

		SaveGameManager.instance.SaveGameData();
		UpdateLabels();
	}

	public void ClearPuzzlePieces()
	{
		SaveGameManager.instance.saveData.collectedPuzzlePieces.Clear();
		SaveGameManager.instance.SaveGameData();
		UpdateLabels();
	}

	public void UnlockAllColors()
	{
		foreach (EpicColor epicColor in Enum.GetValues(typeof(EpicColor)))
			if (!SaveGameManager.instance.saveData.collectedColorBuddies.Contains(epicColor))
				SaveGameManager.instance.saveData.collectedColorBuddies.Add(epicColor);

		SaveGameManager.instance.SaveGameData();
		UpdateLabels();
	}

	public void ClearColors()
	{
		SaveGameManager.instance.saveData.collectedColorBuddies.Clear();
		SaveGameManager.instance.SaveGameData();
		UpdateLabels();
	}

	public void ClearCutscenes()
	{
		SaveGameManager.instance.saveData.cutscenesSeen.Clear();
		SaveGameManager.instance.SaveGameData();
	}

	public void ClearSketchbookLevel()
	{
		SaveGameManager.instance.saveData.sketchbookCollected = false;
		SaveGameManager.instance.SaveGameData();
	}

	public void ClearCollectionReward()
	{
		SaveGameManager.instance.saveData.collectionsComplete = false;
		SaveGameManager.instance.SaveGameData();
	}

	public void ClearShareExplained()
	{
		SaveGameManager.instance.saveData.sharingExplained = false;
		SaveGameManager.instance.saveData.hasShared = false;
		SaveGameManager.instance.SaveGameData();
	}

	public void ClearEasterEggs()
	{
		SaveGameManager.instance.saveData.collectedDevStickmenLevels.Clear();
		SaveGameManager.instance.saveData.collectedSecretStickmen.Clear();
		SaveGameManager.instance.SaveGameData();
	}

	public void ClearBossDefeated()
	{
		// lastLevel is pointed at the highest unlocked level before the boss flags are cleared.
		SaveGameManager.instance.saveData.lastLevel = SaveGameManager.instance.saveData.levelsUnlocked;
		SaveGameManager.instance.saveData.evilDefeated = false;
		SaveGameManager.instance.saveData.friendSaved = false;
		SaveGameManager.instance.SaveGameData();
	}

	public void ClearAchievements()
	{
		AchievementService.instance.ClearAchievements();
	}

	public void ClearDLCProgress()
	{
		// Replacing the whole object drops completed puzzles and DLC pencils together.
		SaveGameManager.instance.drawnBelowData = new DrawnBelowData();
		SaveGameManager.instance.SaveGameData();
	}

	public void ResetSave()
	{
		// Purchase and DLC data are kept; only the main and drawing save objects are replaced.
		SaveGameManager.instance.drawingSaveData = new DrawingSaveData();
		SaveGameManager.instance.saveData = new SaveData();
		SaveGameManager.instance.SaveGameData();

		UpdateLabels();
	}

	public void EnableFPS()
	{
		// This is a static flag on SaveGameManager, and no save call here writes it.
		SaveGameManager.fpsEnabled = true;
	}

	public void UpdateLabels()
	{
		labels[0].text = SaveGameManager.instance.saveData.collectedPencils.Count.ToString();
		labels[1].text = SaveGameManager.instance.saveData.levelsUnlocked.ToString();
		labels[2].text = SaveGameManager.instance.saveData.collectedHeartCrystals.Count.ToString();
		labels[3].text = SaveGameManager.instance.saveData.collectedPuzzlePieces.Count.ToString();
		labels[4].text = SaveGameManager.instance.saveData.collectedColorBuddies.Count.ToString();

		// bool.ToString gives True or False, for example "DLC Purchased: True".
		dlcPurchased.text = "DLC Purchased: " + SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked.ToString();
	}
}
