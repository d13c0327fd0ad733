// Stand-in for UnityEngine.Screen (Unity engine): the screen size and mode, state that the host or a test sets.
namespace UnityEngine
{
    public static class Screen
    {
        const int DefaultWidth = 1920;
        const int DefaultHeight = 1080;

        static int _width = DefaultWidth;
        static int _height = DefaultHeight;
        static bool _fullScreen = true;

        static readonly Resolution[] _resolutions =
        {
            MakeResolution(1024, 768),
            MakeResolution(1280, 720),
            MakeResolution(1280, 800),
            MakeResolution(1366, 768),
            MakeResolution(1600, 900),
            MakeResolution(1920, 1080),
            MakeResolution(2560, 1440),
        };

        public static int width
        {
            get { return _width; }
        }

        public static int height
        {
            get { return _height; }
        }

        public static bool fullScreen
        {
            get { return _fullScreen; }
            set { _fullScreen = value; }
        }

        public static Resolution currentResolution
        {
            get { return MakeResolution(_width, _height); }
        }

        public static Resolution[] resolutions
        {
            get { return (Resolution[])_resolutions.Clone(); }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            _width = width;
            _height = height;
            _fullScreen = fullscreen;
        }

        internal static void StandInReset()
        {
            _width = DefaultWidth;
            _height = DefaultHeight;
            _fullScreen = true;
            RenderTexture.active = null;
        }

        static Resolution MakeResolution(int width, int height)
        {
            Resolution r = new Resolution();
            r.width = width;
            r.height = height;
            r.refreshRate = 60;
            return r;
        }
    }
}
