// Stand-in for NGUI's UICamera (NGUI package): the UI's input. No UI is hit by rays here; hoveredObject is what the host or a test sets.
// Stand-in only: StandInClick(go) clicks an object as NGUI does, sending it the OnClick message.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject;

    static UICamera()
    {
        UnityEngine.StandIn.Runner.Resetting += StandInReset;
    }

    // Whether a UI collider lies under the screen position: none does here.
    public static bool Raycast(Vector3 inPos)
    {
        return false;
    }

    // Stand-in only: a click on the object, as NGUI's UICamera delivers it: OnClick is sent to the object's behaviours
    // (a UIButton runs its onClick list, a UIEventListener calls its onClick). An inactive object, a disabled collider or
    // a disabled UIButton takes no click, as in NGUI. Returns whether the click was delivered.
    public static bool StandInClick(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider collider = go.GetComponent<Collider>();
        if (collider != null && !collider.enabled) return false;
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && !button.isEnabled) return false;
        go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        return true;
    }

    private static void StandInReset()
    {
        hoveredObject = null;
    }
}
