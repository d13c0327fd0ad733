// Stand-in for NGUI's UIInput (NGUI package): a text field that keeps its value and runs onChange when the value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] private string _value = "";

    public string value
    {
        get { return _value; }
        set
        {
            string v = value ?? "";
            if (v == _value) return;
            _value = v;
            EventDelegate.Execute(onChange);
        }
    }
}
