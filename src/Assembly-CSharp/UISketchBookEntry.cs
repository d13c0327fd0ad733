/*
 * Shows one slot of the sketchbook list: either a loaded drawing with its name, or an empty slot.
 * Clicks on an unlocked slot pass its index to UISketchbook.instance.TrySelectEntry.
 */
using UnityEngine;

public class UISketchBookEntry : MonoBehaviour {

    public short index;
    public UISprite selected;
    public UILabel drawingName;
    public UILabel newLabel;

    private UIDrawing _uiDrawing;
    private bool _locked;

    public void Awake() {
        _uiDrawing = GetComponentInChildren<UIDrawing>();
        // The drawing stays hidden until LoadDrawingData fills it.
        _uiDrawing.gameObject.SetActive(false);
    }

    public void Clicked() {
        if (!_locked) {
            UISketchbook.instance.TrySelectEntry(index);
        }
    }

    public void LoadDrawingData(DrawingData data, bool locked) {
        _locked = locked;
        newLabel.gameObject.SetActive(false);
        drawingName.gameObject.SetActive(true);
        drawingName.text = data.name;
        _uiDrawing.gameObject.SetActive(true);
        _uiDrawing.LoadDrawing(data, false);
    }

    public void ClearDrawing(bool locked) {
        _locked = locked;
        // The new label shows only on an empty, unlocked slot; the drawing's lines are cleared but
        // its object stays active.
        if (!_locked) {
            newLabel.gameObject.SetActive(true);
        } else {
            newLabel.gameObject.SetActive(false);
        }
        drawingName.gameObject.SetActive(false);
        _uiDrawing.lines.Clear();
    }

}
