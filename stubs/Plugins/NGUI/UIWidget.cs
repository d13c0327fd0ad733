// Stand-in for NGUI's UIWidget (NGUI package): a widget that keeps its colour, alpha and size. Nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public override float alpha
    {
        get { return color.a; }
        set
        {
            Color c = color;
            c.a = value;
            color = c;
        }
    }
}
