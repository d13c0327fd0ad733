/*
 * Gives the final reward once the collections are completed. Start keeps the panel only if
 * SaveGameManager reports the collections were just completed; otherwise it destroys it. The
 * coroutine waits, hides the game UI behind a spinner, and loads four bundled JSON drawings. It
 * saves each one to the first free slot and into its preview. It then marks the collections done,
 * grants the achievement, saves, and slides the panel in. Single-frame yields spread the heavy
 * steps over frames.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections;

public class UIFinalReward : UIDropDown
{
    public UIDrawing stickmanDrawing;
    public UIDrawing pickaxeDrawing;
    public UIDrawing swordDrawing;
    public UIDrawing keyDrawing;
    public TextAsset stickman;
    public TextAsset pickaxe;
    public TextAsset sword;
    public TextAsset key;
    /// <summary>
    /// Skips the base Awake so the object stays active. Start does not run on an inactive object,
    /// so this check can happen.
    /// </summary>
    protected override void Awake()
    {
        _tweenPosition = GetComponent<TweenPosition>();
        EventDelegate.Add(_tweenPosition.onFinished, TweenFinished);
    }
    void Start()
    {
        if (SaveGameManager.instance.CheckCollectionsJustCompleted())
        {
            StartGiveFinalReward();
        }
        else
        {
            Destroy(gameObject);
        }
    }
    public void StartGiveFinalReward()
    {
        StartCoroutine(GiveFinalReward());
    }
    IEnumerator GiveFinalReward()
    {
        yield return new WaitForSeconds(3f);
        GameScreen.instance.HideGameUI();
        GameScreen.instance.ShowSpinner();
        yield return new WaitForSeconds(1f);
        DrawingData data = JsonConvert.DeserializeObject<DrawingData>(stickman.ToString());
        SaveGameManager.instance.SaveDrawingToFirstAvailable(data, true);
        stickmanDrawing.LoadDrawing(data);
        yield return null;
        data = JsonConvert.DeserializeObject<DrawingData>(pickaxe.ToString());
        SaveGameManager.instance.SaveDrawingToFirstAvailable(data, true);
        pickaxeDrawing.LoadDrawing(data);
        yield return null;
        data = JsonConvert.DeserializeObject<DrawingData>(sword.ToString());
        SaveGameManager.instance.SaveDrawingToFirstAvailable(data, true);
        swordDrawing.LoadDrawing(data);
        yield return null;
        data = JsonConvert.DeserializeObject<DrawingData>(key.ToString());
        keyDrawing.LoadDrawing(data);
        SaveGameManager.instance.SaveDrawingToFirstAvailable(data, true);
        yield return null;
        // The flag is set before the save calls below, so it is written to disk with them.
        SaveGameManager.instance.saveData.collectionsComplete = true;

        AchievementService.instance.EarnAchievement(GameAchievement.CollectionComplete);
        yield return null;
        SaveGameManager.instance.SaveDrawingData();
        yield return null;
        SaveGameManager.instance.SaveGameData();
        yield return null;
        // Labels are uppercased only once the reward is ready, just before the panel shows.
        UILabel[] labels = GetComponentsInChildren<UILabel>();
        foreach (var label in labels)
        {
            label.text = label.text.ToUpperInvariant();
        }
        GameScreen.instance.HideSpinner();
        GameScreen.instance.menuBackground.SetActive(true);
        yield return new WaitForSeconds(1f);
        Show();
    }
    /// <summary>
    /// Game UI and background are restored at once, before the close tween begins.
    /// </summary>
    public override void Hide()
    {
        GameScreen.instance.menuBackground.SetActive(false);
        GameScreen.instance.ShowGameUI();
        base.Hide();
    }
}
