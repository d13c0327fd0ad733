/*
 * After the close tween ends, opens the sketchbook at the tab for drawingIndex, eight drawings per
 * tab; for example, index 13 opens tab 1. It does not bring back the game UI the way the base
 * class does.
 */
using UnityEngine;

public class UIExplainShareDropDown : UIDropDown
{
    public DrawingType drawingType;
    public int drawingIndex;

    public override void TweenFinished()
    {
        if (_hiding)
        {
            _hiding = false;
            gameObject.SetActive(false);
            GameScreen.instance.ShowSketchbookAtTab(drawingType, (int)Mathf.Floor(drawingIndex / 8));
        }
    }
}
