// Stand-in for UnityEngine.Light (Unity engine): keeps its colour and intensity (nothing is lit).
namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public float intensity = 1f;
        public float range = 10f;

        public Light()
        {
        }
    }
}
