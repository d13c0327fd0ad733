// Stand-in for UnityEngine.Joint (Unity engine): base of the physics joints; nothing is simulated.
namespace UnityEngine
{
    public class Joint : Component
    {
        internal Joint()
        {
        }
    }
}
