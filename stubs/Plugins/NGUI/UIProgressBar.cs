// Stand-in for NGUI's UIProgressBar (NGUI package): keeps its value (0..1) and runs onChange when the value changes. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] private float _value = 1f;

    public float value
    {
        get { return _value; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == _value) return;
            _value = v;
            EventDelegate.Execute(onChange);
        }
    }

    // NGUI redraws the bar here; there is nothing to redraw.
    public void ForceUpdate()
    {
    }
}
