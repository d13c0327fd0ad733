// Stand-in for UnityEngine.LineRenderer (Unity engine): keeps its points, widths and colours (nothing is drawn).
namespace UnityEngine
{
    public sealed class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] _positions = new Vector3[0];

        public float startWidth = 1f;
        public float endWidth = 1f;
        public Color startColor = new Color(1f, 1f, 1f, 1f);
        public Color endColor = new Color(1f, 1f, 1f, 1f);

        public LineRenderer()
        {
        }

        public int positionCount
        {
            get { return _positions.Length; }
            set { System.Array.Resize(ref _positions, value < 0 ? 0 : value); }
        }

        public void SetVertexCount(int count)
        {
            positionCount = count;
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= _positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            _positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return index >= 0 && index < _positions.Length ? _positions[index] : new Vector3(0f, 0f, 0f);
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }
    }
}
