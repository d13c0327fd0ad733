/*
 * Runs inside the loading scene. It reads the target scene name from SceneLoader, falling back to
 * "TitleScreen", then dresses the loading screen with that level's props, ground and sky colours
 * and label colour. Next it loads the target asynchronously while a slider shows progress. Load
 * holds the slider near empty for about a second before starting the async load, clears
 * SceneLoader.levelName, and runs UpdateProgressBar alongside its own wait for the load to finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneLoadManager : MonoBehaviour {
	public UISlider slider;
	public UILabel label;

	public string levelName;
	public float progress;
	public AsyncOperation async;
	
	public MeshRenderer ground;
	public Camera mainCamera;

	/// <summary>
	/// Chapter arrays are indexed by chapter number minus one, so "Level 1" uses index 0 and "Level
	/// 10" needs at least ten entries.
	/// </summary>
	public Transform[] levelObjects;
	public Color[] levelGroundColors;
	public Color[] levelSkyColors;

	public Transform levelSelectObjects;
	public Color levelSelectGroundColor;
	public Color levelSelectSkyColor;

	public Transform introObjects;
	public Color introGroundColor;
	public Color introSkyColor;

	public Transform genericObjects;
	public Color genericGroundColor;
	public Color genericSkyColor;

	public Transform sketchbookLevelObjects;
	public Color sketchbookLevelGroundColor;
	public Color sketchbookLevelSkyColor;

	public UIDrawing stickman;

	void Start () {
		levelName = SceneLoader.levelName;
		if (string.IsNullOrEmpty(levelName)) {
			levelName = "TitleScreen";
		}

		label.text = Constants.GetChapterTitleFromSceneName(levelName);

		if (mainCamera == null) {
			mainCamera = Camera.main;
		}

		SetUpLoadingScene();

		StartCoroutine(Load());
	}

	public void SetUpLoadingScene () {
		// When true, the label colour has been chosen explicitly and the dark-sky check at the end
		// is skipped.
		bool foundArmsRace = false;

		if (levelName == "Level 8") {
			if (stickman != null) {
				stickman.gameObject.SetActive(false);
			}
		}

		switch (levelName) {
		case "Level 1":
			foundArmsRace = true;
			label.color = Color.white;
			// Level 1 gets a white label, then falls through to the shared chapter setup.
			goto case "Level 2";
		case "Level 2":
		case "Level 3":
		case "Level 4":
		case "Level 5":
		case "Level 6":
		case "Level 7":
		case "Level 8":
		case "Level 9":
		case "Level 10":
			// Substring(6) drops the "Level " prefix: "Level 10" becomes "10", which selects index
			// 9.
			int chapterNumber = int.Parse(levelName.Substring(6));
			if (levelObjects[chapterNumber-1] != null) {
				Instantiate(levelObjects[chapterNumber-1]);
			}
			ground.material.color = levelGroundColors[chapterNumber - 1];
			mainCamera.backgroundColor = levelSkyColors[chapterNumber - 1];
			break;
		case "LevelSelect":
			if (levelSelectObjects != null) {
				Instantiate(levelSelectObjects);
			}
			ground.material.color = levelSelectGroundColor;
			mainCamera.backgroundColor = levelSelectSkyColor;
			stickman.gameObject.SetActive(false);
			break;

		case "Intro":
			if (introObjects != null) {
				Instantiate(introObjects);
			}
			ground.material.color = introGroundColor;
			mainCamera.backgroundColor = introSkyColor;
			stickman.gameObject.SetActive(false);
			foundArmsRace = true;
			break;

		case "SketchbookLevel":
			if (sketchbookLevelObjects != null) {
				Instantiate(sketchbookLevelObjects);
			}
			ground.material.color = sketchbookLevelGroundColor;
			mainCamera.backgroundColor = sketchbookLevelSkyColor;
			stickman.gameObject.SetActive(false);
			foundArmsRace = true;
			label.color = Color.white;
			break;
		// Any other name, including the "TitleScreen" fallback, gets the level-select look.
		default:
			if (levelSelectObjects != null) {
				Instantiate(levelSelectObjects);
			}
			ground.material.color = levelSelectGroundColor;
			mainCamera.backgroundColor = levelSelectSkyColor;
			stickman.gameObject.SetActive(false);
			break;
		}

		if (!foundArmsRace) {
			// A sky whose RGB channels sum below 1.5 counts as dark; (0.2, 0.3, 0.4) sums to 0.9,
			// so the label turns white.
			if (mainCamera.backgroundColor.r + mainCamera.backgroundColor.g + mainCamera.backgroundColor.b < 1.5f) {
				label.color = Color.white;
			}
		}
	}

	IEnumerator UpdateProgressBar(AsyncOperation operation) {
		// Polls each frame, copying the load progress into the slider, and snaps the slider to
		// full once progress reaches 1.
		while (operation.progress < 1f) {
			slider.value = operation.progress;
			yield return null;
		}

		slider.value = 1;
	}

	IEnumerator Load () {
		float timer = 0f;

		// Holds the slider at 1% for about one second, forcing a redraw each frame before the real
		// load begins.
		while (timer < 1f) {
			timer += Time.deltaTime;
			slider.value = 0.01f;
			slider.ForceUpdate();
			yield return null;
		}

		Application.backgroundLoadingPriority = ThreadPriority.High;

		Debug.LogWarning("ASYNC LOAD STARTED - DO NOT EXIT PLAY MODE UNTIL SCENE LOADS... UNITY WILL CRASH");

		async = Application.LoadLevelAsync(levelName);

		// Clearing the name means a loading scene entered without SceneLoader.Load falls back to
		// "TitleScreen" instead of repeating this level.
		SceneLoader.levelName = string.Empty;

		StartCoroutine(UpdateProgressBar(async));

		// The coroutine waits until the async load completes while UpdateProgressBar updates the
		// slider.
		yield return async;
	}
}
