/*
 * Holds one shared instance that does no setup work and whose full-screen check always reports
 * true.
 */
using UnityEngine;

public class WindowsSnapService
{
	private WindowsSnapService()
    {
    }

    public static readonly WindowsSnapService instance
                    = new WindowsSnapService();

    public void Initialize()
    {
    }

    public bool IsFullScreen()
    {
        return true;
    }
}
