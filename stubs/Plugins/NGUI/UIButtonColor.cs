// Stand-in for NGUI's UIButtonColor (NGUI package): keeps the normal, hover and pressed colours of a button. No tinting is drawn.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public Color defaultColor = Color.white;
    public Color hover = new Color(0.88f, 0.78f, 0.59f, 1f);
    public Color pressed = new Color(0.72f, 0.64f, 0.48f, 1f);
}
