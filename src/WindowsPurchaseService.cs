/*
 * Windows Store purchase service that keeps all of the base class's immediate-unlock behavior
 * unchanged.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;

public class WindowsPurchaseService : PurchaseService
{
    public WindowsPurchaseService()
    {
    }
}
