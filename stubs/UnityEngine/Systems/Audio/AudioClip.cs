// Stand-in for UnityEngine.AudioClip (Unity engine): a sound asset with a name and a length; no samples.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float _length;

        internal AudioClip()
        {
        }

        // Length in seconds. Placeholder clips (Resources.Load) have length 0 unless set through StandInSetLength.
        public float length
        {
            get { return _length; }
        }

        // Stand-in only: gives a clip a length, so a non-looping AudioSource stops playing after it.
        public void StandInSetLength(float seconds)
        {
            _length = seconds < 0f ? 0f : seconds;
        }
    }
}
