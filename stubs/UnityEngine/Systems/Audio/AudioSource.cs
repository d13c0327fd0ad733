// Stand-in for UnityEngine.AudioSource (Unity engine): keeps its settings and whether it is playing; makes no sound, but
// lists the clips it starts (UnityEngine.StandIn.AudioLog).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float spatialBlend;
        public float dopplerLevel = 1f;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;

        private bool _playing;
        private float _startTime;   // Time.unscaledTime (audio ignores timeScale) at which time 0 of the clip is (or would be) heard
        private float _pausedAt;    // clip time while not playing

        public AudioSource()
        {
        }

        public bool isPlaying
        {
            get
            {
                if (_playing && !loop && clip != null && clip.length > 0f && Time.unscaledTime - _startTime >= clip.length)
                {
                    _playing = false;
                    _pausedAt = 0f;
                }
                return _playing;
            }
        }

        // Playback position in seconds.
        public float time
        {
            get
            {
                if (!isPlaying)
                {
                    return _pausedAt;
                }
                float t = Time.unscaledTime - _startTime;
                if (t < 0f)
                {
                    return 0f;
                }
                if (loop && clip != null && clip.length > 0f)
                {
                    t = t % clip.length;
                }
                return t;
            }
            set
            {
                if (_playing)
                {
                    _startTime = Time.unscaledTime - value;
                }
                else
                {
                    _pausedAt = value;
                }
            }
        }

        public void Play()
        {
            StartAt(0f);
        }

        public void PlayDelayed(float delay)
        {
            StartAt(delay);
        }

        // The delay of a scheduled play (DSP time) counts from now.
        public void PlayScheduled(double time)
        {
            StartAt(0f);
        }

        public void Stop()
        {
            _playing = false;
            _pausedAt = 0f;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                _pausedAt = time;
                _playing = false;
            }
        }

        public void PlayOneShot(AudioClip clip)
        {
            StandIn.AudioLog.Add(clip);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            StandIn.AudioLog.Add(clip);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            StandIn.AudioLog.Add(clip);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            StandIn.AudioLog.Add(clip);
        }

        private void StartAt(float delay)
        {
            _startTime = Time.unscaledTime + delay;
            _pausedAt = 0f;
            _playing = true;
            StandIn.AudioLog.Add(clip);
        }
    }
}
