// Stand-in for UnityEngine.MeshFilter (Unity engine): holds the mesh a renderer draws; `mesh` hands out this
// filter's own copy of the shared mesh the first time, like Unity.
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        [SerializeField] Mesh _mesh;
        bool _ownsMesh;

        public MeshFilter()
        {
        }

        public Mesh sharedMesh
        {
            get { return _mesh; }
            set { _mesh = value; _ownsMesh = false; }
        }

        public Mesh mesh
        {
            get
            {
                if (!_ownsMesh || _mesh == null)
                {
                    Mesh copy = _mesh != null ? _mesh.StandInCopy() : new Mesh();
                    if (_mesh != null)
                        copy.name = _mesh.name + " Instance";
                    _mesh = copy;
                    _ownsMesh = true;
                }
                return _mesh;
            }
            set { _mesh = value; _ownsMesh = true; }
        }
    }
}
