// Stand-in for UnityEngine.AnimatorStateInfo (Unity engine): the state an Animator layer is in, as set by Play/CrossFade.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string _name;
        private readonly float _normalizedTime;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            _name = name;
            _normalizedTime = normalizedTime;
        }

        public float normalizedTime
        {
            get { return _normalizedTime; }
        }

        // True for the state's own name and for "Layer.State" forms ending with it.
        public bool IsName(string name)
        {
            if (_name == null || name == null)
            {
                return false;
            }
            return name == _name || name.EndsWith("." + _name, System.StringComparison.Ordinal);
        }
    }
}
