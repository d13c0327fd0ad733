using UnityEngine;

/* GameScreenLoader marks where a level's HUD belongs (under the level's UI root) and brings in the GameScreen prefab.
GameScreen moves itself beside the loader when it wakes. A level that already holds a GameScreen loads no second one. */
public class GameScreenLoader : MonoBehaviour
{
    public static GameScreenLoader instance;

    public GameObject gameScreenPrefab;

    void Awake()
    {
        instance = this;
        if (!GameScreen.instance && gameScreenPrefab != null)
        {
            Instantiate(gameScreenPrefab);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
