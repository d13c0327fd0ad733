/*
 * Maps the slider's 0–1 value to a thickness of 0.1–1.0 (0.5 gives 0.55) and sends it to
 * DrawingManager.
 */
using UnityEngine;

public class UIThicknessSlider : MonoBehaviour
{
    public float thickness;
    private UISlider _slider;

    public void Start()
    {
        _slider = GetComponent<UISlider>();

    }
    public void UpdateThickness()
    {
        thickness = _slider.value * 0.9f + 0.1f;
        DrawingManager.instance.SetThickness(thickness);
    }
}
