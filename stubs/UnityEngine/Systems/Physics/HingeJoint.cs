// Stand-in for UnityEngine.HingeJoint (Unity engine): keeps whether its limits are used; nothing is simulated.
namespace UnityEngine
{
    public class HingeJoint : Joint
    {
        public bool useLimits;

        public HingeJoint()
        {
        }
    }
}
