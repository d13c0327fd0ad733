// Stand-in for SteamManager (the Steamworks.NET sample component): "initialises" the stand-in Steam client in Awake, which is
// always running; Initialized is true from then on until it is destroyed or the stand-in engine is reset.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    private static SteamManager s_instance;
    private static bool s_initialized;

    static SteamManager()
    {
        UnityEngine.StandIn.Runner.Resetting += StandInReset;
    }

    public static bool Initialized
    {
        get { return s_initialized; }
    }

    private void Awake()
    {
        if (s_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;
        DontDestroyOnLoad(gameObject);
        s_initialized = true;
    }

    private void OnDestroy()
    {
        if (s_instance != this)
        {
            return;
        }
        s_instance = null;
        s_initialized = false;
    }

    private static void StandInReset()
    {
        s_instance = null;
        s_initialized = false;
    }
}
