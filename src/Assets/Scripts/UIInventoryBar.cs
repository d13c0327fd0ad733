/*
 * Shows the tool buttons in the inventory bar and highlights the selected one. Start sends each
 * button's click to the matching DrawingManager toggle. RefreshButtons shows a button only when
 * DLCManager's collected pencils include that drawing type. It then marks the tool saved as
 * selected with the red sprite and its marker, and sets the others to tan with their markers
 * hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIInventoryBar : MonoBehaviour
{
    public UIButton pickAxeButton;
    public UIButton swordButton;
    public UIButton keyButton;
    public UISprite pickAxeSelected;
    public UISprite swordSelected;
    public UISprite keySelected;
    private List<DrawingType> _collectedPencils;
    private string _deselected = "ui_button_circle_tan";
    private string _selected = "ui_button_circle_red";

    void Start()
    {
        UIEventListener.Get(pickAxeButton.gameObject).onClick += DrawingManager.instance.TogglePickaxe;
        UIEventListener.Get(swordButton.gameObject).onClick += DrawingManager.instance.ToggleSword;
        UIEventListener.Get(keyButton.gameObject).onClick += DrawingManager.instance.ToggleKey;
    }

    public void RefreshButtons()
    {
        // Nothing is refreshed when no player exists.
        if (Player.instance)
        {
            pickAxeButton.gameObject.SetActive(DLCManager.instance.collectedPencils.Contains(DrawingType.Pickaxe));
            keyButton.gameObject.SetActive(DLCManager.instance.collectedPencils.Contains(DrawingType.Key));
            swordButton.gameObject.SetActive(DLCManager.instance.collectedPencils.Contains(DrawingType.Sword));
            // With ToolType.None every button is deselected. A value not listed in the switch
            // leaves sprites and markers as they were.
            switch (SaveGameManager.instance.saveData.selectedTool)
            {
                case ToolType.None:
                    pickAxeButton.normalSprite = _deselected;
                    swordButton.normalSprite = _deselected;
                    keyButton.normalSprite = _deselected;
                    pickAxeSelected.gameObject.SetActive(false);
                    swordSelected.gameObject.SetActive(false);
                    keySelected.gameObject.SetActive(false);
                    break;
                case ToolType.Pickaxe:
                    pickAxeButton.normalSprite = _selected;
                    swordButton.normalSprite = _deselected;
                    keyButton.normalSprite = _deselected;
                    pickAxeSelected.gameObject.SetActive(true);
                    swordSelected.gameObject.SetActive(false);
                    keySelected.gameObject.SetActive(false);
                    break;
                case ToolType.Sword:
                    pickAxeButton.normalSprite = _deselected;
                    swordButton.normalSprite = _selected;
                    keyButton.normalSprite = _deselected;
                    pickAxeSelected.gameObject.SetActive(false);
                    swordSelected.gameObject.SetActive(true);
                    keySelected.gameObject.SetActive(false);
                    break;
                case ToolType.Key:
                    pickAxeButton.normalSprite = _deselected;
                    swordButton.normalSprite = _deselected;
                    keyButton.normalSprite = _selected;
                    pickAxeSelected.gameObject.SetActive(false);
                    swordSelected.gameObject.SetActive(false);
                    keySelected.gameObject.SetActive(true);
                    break;
            }
        }
    }
}
