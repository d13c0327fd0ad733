// Stand-in for UnityEngine.Animator (Unity engine): keeps parameters, layer weights and the state named by Play/CrossFade;
// nothing animates and animation events never fire.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public bool applyRootMotion;
        public bool logWarnings = true;
        public RuntimeAnimatorController runtimeAnimatorController;

        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
        private readonly HashSet<string> _triggers = new HashSet<string>();
        private readonly Dictionary<int, float> _layerWeights = new Dictionary<int, float>();
        private readonly Dictionary<int, string> _states = new Dictionary<int, string>();
        private readonly Dictionary<int, float> _stateTimes = new Dictionary<int, float>();

        public Animator()
        {
        }

        public void SetBool(string name, bool value) { _bools[name] = value; }
        public bool GetBool(string name) { bool v; return _bools.TryGetValue(name, out v) && v; }

        public void SetFloat(string name, float value) { _floats[name] = value; }
        public float GetFloat(string name) { float v; return _floats.TryGetValue(name, out v) ? v : 0f; }

        public void SetInteger(string name, int value) { _ints[name] = value; }
        public int GetInteger(string name) { int v; return _ints.TryGetValue(name, out v) ? v : 0; }

        public void SetTrigger(string name) { _triggers.Add(name); }
        public void ResetTrigger(string name) { _triggers.Remove(name); }

        // Stand-in only: whether a trigger is set and not yet reset (nothing consumes triggers here).
        public bool StandInIsTriggerSet(string name) { return _triggers.Contains(name); }

        public void SetLayerWeight(int layerIndex, float weight) { _layerWeights[layerIndex] = weight; }
        public float GetLayerWeight(int layerIndex)
        {
            float w;
            if (_layerWeights.TryGetValue(layerIndex, out w))
            {
                return w;
            }
            return layerIndex == 0 ? 1f : 0f;
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            int index = layer < 0 ? 0 : layer;
            _states[index] = stateName;
            _stateTimes[index] = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        public void CrossFade(string stateName, float transitionDuration)
        {
            Play(stateName, -1, 0f);
        }

        public void CrossFade(string stateName, float transitionDuration, int layer)
        {
            Play(stateName, layer, 0f);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string state;
            _states.TryGetValue(layerIndex, out state);
            float t;
            _stateTimes.TryGetValue(layerIndex, out t);
            return new AnimatorStateInfo(state, t);
        }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
    }
}
