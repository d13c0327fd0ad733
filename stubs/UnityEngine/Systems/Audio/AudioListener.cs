// Stand-in for UnityEngine.AudioListener (Unity engine): the ears of the scene; keeps the global volume and pause state.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;

        static AudioListener()
        {
            UnityEngine.StandIn.Runner.Resetting += StandInReset;
        }

        public AudioListener()
        {
        }

        private static void StandInReset()
        {
            volume = 1f;
            pause = false;
        }
    }
}
