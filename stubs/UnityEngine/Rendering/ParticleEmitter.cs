// Stand-in for UnityEngine.ParticleEmitter (Unity engine, legacy particles removed in 2018.3): keeps whether it emits.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public bool emit = true;

        internal ParticleEmitter()
        {
        }
    }
}
