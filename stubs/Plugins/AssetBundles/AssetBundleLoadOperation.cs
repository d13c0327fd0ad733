// Stand-in for AssetBundles.AssetBundleLoadOperation (Unity's AssetBundleManager sample): an operation that a coroutine can
// yield on (an IEnumerator that runs until IsDone).
using System.Collections;

namespace AssetBundles
{
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return !IsDone();
        }

        public void Reset()
        {
        }

        public abstract bool IsDone();

        public abstract float progress { get; }
    }
}
