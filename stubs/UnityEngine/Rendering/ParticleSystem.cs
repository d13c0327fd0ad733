// Stand-in for UnityEngine.ParticleSystem (Unity engine): keeps its play state and settings; no particles exist.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField] bool _playOnAwake = true;
        [SerializeField] bool _emissionEnabled = true;
        [SerializeField] float _startRotation;
        bool _playing;
        bool _paused;
        bool _awoken;
        float _time;

        public ParticleSystem()
        {
        }

        // Like a scene's particle system with "Play On Awake": playing until stopped.
        public bool isPlaying
        {
            get { WakeUp(); return _playing && !_paused; }
        }

        public bool isPaused
        {
            get { WakeUp(); return _paused; }
        }

        public bool isStopped
        {
            get { WakeUp(); return !_playing && !_paused; }
        }

        public float time
        {
            get { return _time; }
            set { _time = value; }
        }

        public float startRotation
        {
            get { return _startRotation; }
            set { _startRotation = value; }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            ForEach(withChildren, p => { p._awoken = true; p._playing = true; p._paused = false; });
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            ForEach(withChildren, p => { p._awoken = true; p._playing = false; p._paused = false; });
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            ForEach(withChildren, p => { p.WakeUp(); if (p._playing) p._paused = true; });
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool withChildren)
        {
        }

        // Advances the system by t seconds (restarting first when asked) and leaves it paused, as Unity does.
        public void Simulate(float t)
        {
            Simulate(t, true, true);
        }

        public void Simulate(float t, bool withChildren)
        {
            Simulate(t, withChildren, true);
        }

        public void Simulate(float t, bool withChildren, bool restart)
        {
            ForEach(withChildren, p =>
            {
                p._awoken = true;
                p._time = restart ? t : p._time + t;
                p._playing = true;
                p._paused = true;
            });
        }

        void WakeUp()
        {
            if (!_awoken)
            {
                _awoken = true;
                _playing = _playOnAwake;
            }
        }

        void ForEach(bool withChildren, System.Action<ParticleSystem> action)
        {
            if (!withChildren)
            {
                action(this);
                return;
            }
            ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
            bool sawSelf = false;
            for (int i = 0; i < systems.Length; i++)
            {
                action(systems[i]);
                if (systems[i] == this)
                    sawSelf = true;
            }
            if (!sawSelf)
                action(this);
        }

        public struct EmissionModule
        {
            readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system)
            {
                _system = system;
            }

            public bool enabled
            {
                get { return _system._emissionEnabled; }
                set { _system._emissionEnabled = value; }
            }
        }
    }
}
