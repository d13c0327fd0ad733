// Stand-in for UnityEngine.Events.UnityAction (Unity engine): a parameterless callback.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
