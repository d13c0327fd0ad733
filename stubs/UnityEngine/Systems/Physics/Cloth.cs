// Stand-in for UnityEngine.Cloth (Unity engine): cloth simulation settings; nothing is simulated.
namespace UnityEngine
{
    public class Cloth : Component
    {
        public CapsuleCollider[] capsuleColliders = new CapsuleCollider[0];
        public bool enabled = true;

        internal Cloth()
        {
        }

        // Fading is not simulated: the state is set at once.
        public void SetEnabledFading(bool enabled)
        {
            this.enabled = enabled;
        }

        public void SetEnabledFading(bool enabled, float interpolationTime)
        {
            this.enabled = enabled;
        }
    }
}
