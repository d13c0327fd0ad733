/*
 * Windows Store sharing service that keeps the base SharingService behavior unchanged.
 */
using UnityEngine;

public class WindowsSharingService : SharingService
{
    public WindowsSharingService()
    {
    }
}
