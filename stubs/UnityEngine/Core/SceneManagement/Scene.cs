// Stand-in for UnityEngine.SceneManagement.Scene (Unity engine): a handle to a scene the stand-in has loaded.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int handle;

        internal Scene(int handle)
        {
            this.handle = handle;
        }

        internal int Handle
        {
            get { return handle; }
        }

        SceneData Data
        {
            get { return SceneManager.Lookup(handle); }
        }

        public string name
        {
            get
            {
                SceneData data = Data;
                return data != null ? data.name : null;
            }
        }

        public int buildIndex
        {
            get
            {
                SceneData data = Data;
                return data != null ? data.buildIndex : -1;
            }
        }

        public bool isLoaded
        {
            get
            {
                SceneData data = Data;
                return data != null && data.isLoaded;
            }
        }

        public bool IsValid()
        {
            return Data != null;
        }
    }
}
