// Stand-in for NGUI's UICenterOnChild (NGUI package): CenterOn makes the given child the centred one and calls onCenter with it (no scrolling is drawn).
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;

    private GameObject _centeredObject;

    public void CenterOn(Transform target)
    {
        if (target == null) return;
        _centeredObject = target.gameObject;
        if (onCenter != null) onCenter(_centeredObject);
    }
}
