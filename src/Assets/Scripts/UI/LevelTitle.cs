/*
 * Fills the chapter and title labels from the number after the first space in the active scene's
 * name, so a scene named "Level 3" sets level to 3; otherwise both labels are blanked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelTitle : MonoBehaviour {

	public int level;
	public UILabel chapter;
	public UILabel title;

	// Use this for initialization
	void Start () {
		string[] _n = SceneManager.GetActiveScene().name.Split(' ');
		if(_n.Length > 1 && int.TryParse(_n[1], out level)) {
			chapter.text = Constants.GetChapterFromLevelID((LevelID)level);
			title.text = Constants.GetChapterTitleFromLevel(level);
		} else {
			chapter.text = string.Empty;
			title.text = string.Empty;
		}
	}
}
