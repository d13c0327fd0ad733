/*
 * Shows either the selected or the deselected sprite of a sketchbook tab, never both, and gives
 * both sprites the same alpha so the fade survives switching.
 */
using UnityEngine;

public class UISketchbookTab : MonoBehaviour
{
    public UISprite selectedTab;
    public UISprite deselectedTab;

    public void ToggleSelected(bool selected)
    {
        if (selected)
        {
            selectedTab.gameObject.SetActive(true);
            deselectedTab.gameObject.SetActive(false);
        }
        else
        {
            selectedTab.gameObject.SetActive(false);
            deselectedTab.gameObject.SetActive(true);
        }
    }

    public void SetAlpha(float alpha)
    {
        selectedTab.alpha = alpha;
        deselectedTab.alpha = alpha;
    }
}
