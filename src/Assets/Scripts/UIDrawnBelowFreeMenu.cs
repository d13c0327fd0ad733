/*
 * Title-screen panel for the upgrade offer: the label shows the localized prompt with the price
 * filled in. Continue replaces any existing data with new hard-core data, saves it and loads the
 * loading scene. Unlock passes the purchase to TitleScreenManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIDrawnBelowFreeMenu : UITitleScreenDropDown
{
    public UILabel text;
    public void Start()
    {
        // The text is uppercased before the replace, so the price itself stays in its own case.
        text.text = Localization.Get("DLCUpgradeContinue").ToUpperInvariant().Replace("<PRICE>", PurchaseService.instance.GetPrice("drawnbelow"));
    }
    public void Continue()
    {
        SaveGameManager.instance.drawnBelowData = new DrawnBelowData();
        SaveGameManager.instance.drawnBelowData.isHardCore = true;
        SaveGameManager.instance.SaveGameData();
        SceneManager.LoadScene("DLCLoadingScreen");
    }
    public void Unlock()
    {
        TitleScreenManager.instance.TryPurchaseDrawnBelow();
    }
}
