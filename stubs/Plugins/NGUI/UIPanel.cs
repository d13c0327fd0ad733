// Stand-in for NGUI's UIPanel (NGUI package): a panel that keeps its alpha. Nothing is drawn.
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] private float _alpha = 1f;

    public override float alpha
    {
        get { return _alpha; }
        set { _alpha = Mathf.Clamp01(value); }
    }
}
