// The prefabs the game loads from Resources, built as the prefab files hold them (the Unity player would load them from
// the asset files): each builder runs on the prefab's first Resources.Load (UnityEngine.StandIn.Runner.RegisterPrefab).
using UnityEngine;
using UnityEngine.StandIn;

namespace GameHost
{
    public static class Prefabs
    {
        public static void RegisterAll()
        {
            Runner.RegisterPrefab("Prefabs/Distortion", Distortion);
            Runner.RegisterPrefab("Prefabs/ToolDistortion", Distortion);
        }

        // The lattice that bends a drawing as it is animated: an Animator moves its four corners (a unit square at rest,
        // where the drawing is not bent).
        static void Distortion(GameObject prefab)
        {
            prefab.AddComponent<Animator>();
            Distortion distortion = prefab.AddComponent<Distortion>();
            distortion.TL = Corner(prefab, "TL", 0f, 1f);
            distortion.TR = Corner(prefab, "TR", 1f, 1f);
            distortion.BL = Corner(prefab, "BL", 0f, 0f);
            distortion.BR = Corner(prefab, "BR", 1f, 0f);
        }

        static Transform Corner(GameObject prefab, string name, float x, float y)
        {
            Transform corner = new GameObject(name).transform;
            corner.parent = prefab.transform;
            corner.localPosition = new Vector3(x, y, 0f);
            return corner;
        }
    }
}
