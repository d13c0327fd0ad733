// Stand-in for UnityEngine.Renderer (Unity engine): keeps its settings and materials; `material(s)` hand out this
// renderer's own copies of the shared materials the first time, like Unity. Nothing is drawn.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool _enabled = true;
        [SerializeField] Material[] _materials = new Material[0];
        bool[] _owned = new bool[0];

        public bool receiveShadows = true;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;

        public Renderer()
        {
        }

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set
            {
                if (_materials.Length == 0)
                {
                    _materials = new Material[1];
                    _owned = new bool[1];
                }
                if (_owned.Length != _materials.Length)
                    System.Array.Resize(ref _owned, _materials.Length);
                _materials[0] = value;
                _owned[0] = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])_materials.Clone(); }
            set
            {
                _materials = value == null ? new Material[0] : (Material[])value.Clone();
                _owned = new bool[_materials.Length];
            }
        }

        public Material material
        {
            get
            {
                if (_materials.Length == 0)
                    return null;
                return Instance(0);
            }
            set
            {
                sharedMaterial = value;
            }
        }

        public Material[] materials
        {
            get
            {
                Material[] result = new Material[_materials.Length];
                for (int i = 0; i < result.Length; i++)
                    result[i] = Instance(i);
                return result;
            }
            set
            {
                sharedMaterials = value;
            }
        }

        Material Instance(int index)
        {
            if (_owned.Length != _materials.Length)
                System.Array.Resize(ref _owned, _materials.Length);
            if (!_owned[index] && _materials[index] != null)
            {
                Material copy = new Material(_materials[index]);
                copy.name = _materials[index].name + " (Instance)";
                _materials[index] = copy;
                _owned[index] = true;
            }
            return _materials[index];
        }
    }
}
