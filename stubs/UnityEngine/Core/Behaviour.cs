// Stand-in for UnityEngine.Behaviour (Unity engine): a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public Behaviour()
        {
        }

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                MonoBehaviour mono = this as MonoBehaviour;
                if (mono != null)
                {
                    Lifecycle.Refresh(mono);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledFlag && go != null && go.activeInHierarchy; }
        }
    }
}
