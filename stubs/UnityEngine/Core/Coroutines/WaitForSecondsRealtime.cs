// Stand-in for UnityEngine.WaitForSecondsRealtime (Unity engine): a coroutine waits this long in unscaled time.
namespace UnityEngine
{
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float waitUntil = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (waitUntil < 0f)
                {
                    waitUntil = Time.realtimeSinceStartup + waitTime;
                }
                bool wait = Time.realtimeSinceStartup < waitUntil;
                if (!wait)
                {
                    waitUntil = -1f;
                }
                return wait;
            }
        }
    }
}
