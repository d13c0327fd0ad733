// Stand-in machinery (no Unity counterpart): the messages the frame loop and the object model send to MonoBehaviours.
namespace UnityEngine
{
    internal enum Message
    {
        Awake,
        OnEnable,
        Start,
        Update,
        LateUpdate,
        FixedUpdate,
        OnDisable,
        OnDestroy,
        OnLevelWasLoaded,
        OnApplicationPause,
        OnApplicationQuit,
        OnApplicationFocus
    }
}
