/*
 * Sends every scene change through the "LoadingScreen" scene and leaves the target name in
 * levelName for that scene to read.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class SceneLoader {
	public static string levelName = string.Empty;

	public static bool Load (string level) {
		// Resets the time scale so a paused game does not freeze the loading screen's timed
		// coroutines.
		Time.timeScale = 1f;
		levelName = level;

		SceneManager.LoadScene("LoadingScreen");
		return SceneManager.GetActiveScene().name == "LoadingScreen";
	}

	public static void Reload() {
		// Reloading also goes through the loading screen.
		Load(SceneManager.GetActiveScene().name);
	}
}
