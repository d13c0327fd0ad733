/*
 * Thickness choice in the drawing canvas. Start scales the preview line by thickness on x and y,
 * so 0.5 shows it at half size. A click sets DrawingManager's thickness, runs the scale tween and
 * tells UICanvasDraw to select this button.
 */
using UnityEngine;

public class UILineButton : MonoBehaviour
{
    public UISprite lineSprite;
    public float thickness = .5f;
    public TweenScale tweenScale;
    public void Start()
    {
        lineSprite.transform.localScale = new Vector3(thickness, thickness, 1);
        tweenScale = GetComponent<TweenScale>();
    }
    public void OnClick()
    {
        DrawingManager.instance.SetThickness(thickness);
        tweenScale.enabled = true;
        UICanvasDraw.instance.selectLine(this);
    }
}
