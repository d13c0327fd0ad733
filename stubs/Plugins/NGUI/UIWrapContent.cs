// Stand-in for NGUI's UIWrapContent (NGUI package): wraps a scroll view's children; there is no scroll view layout here, so both calls do nothing.
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
    public void SortBasedOnScrollMovement()
    {
    }

    public void WrapContent()
    {
    }
}
