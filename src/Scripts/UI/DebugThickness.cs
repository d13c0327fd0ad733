/*
 * Hooks OnChange to the sibling UIInput's change event and sets the current drawing's thickness
 * from its text; text that isn't a float is ignored.
 */
using UnityEngine;

public class DebugThickness : MonoBehaviour
{
    UIInput _input;
    // Use this for initialization
    public void Start ()
    {
        _input = GetComponent<UIInput>();
        _input.onChange.Add(new EventDelegate((MonoBehaviour)this, "OnChange"));
    }

    public void OnChange()
    {
        float value;

        if (float.TryParse(_input.value, out value))
        {
            DrawingManager.instance.currentDrawing.thickness = value;
        }
    }
}
