/*
 * iOS sharing service that relies entirely on the base SharingService behavior.
 */
using UnityEngine;

public class iOSSharingService : SharingService
{
    public iOSSharingService()
    {
    }
}
