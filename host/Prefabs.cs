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
            Runner.RegisterPrefab("Prefabs/StickmanShadow", StickmanShadow);
            Runner.RegisterPrefab("Prefabs/Landmark", Landmark);
        }

        // The lattice that bends a drawing as it is animated: an Animator moves its four corners. At rest they frame the
        // drawing, centred on its origin, 7 units a side (a completed stickman's lines are stretched to 7 units high
        // around the origin, and its bounds are taken from the corners).
        static void Distortion(GameObject prefab)
        {
            prefab.AddComponent<Animator>();
            Distortion distortion = prefab.AddComponent<Distortion>();
            distortion.TL = Corner(prefab, "TL", -3.5f, 3.5f);
            distortion.TR = Corner(prefab, "TR", 3.5f, 3.5f);
            distortion.BL = Corner(prefab, "BL", -3.5f, -3.5f);
            distortion.BR = Corner(prefab, "BR", 3.5f, -3.5f);
        }

        static Transform Corner(GameObject prefab, string name, float x, float y)
        {
            Transform corner = new GameObject(name).transform;
            corner.parent = prefab.transform;
            corner.localPosition = new Vector3(x, y, 0f);
            return corner;
        }

        // The shadow under a stickman's feet: a quad whose material's colour fades with the height above the ground.
        static void StickmanShadow(GameObject prefab)
        {
            prefab.AddComponent<MeshFilter>();
            prefab.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
        }

        // A point of a level's line (LocalLineRenderer).
        static void Landmark(GameObject prefab)
        {
            prefab.AddComponent<Landmark>();
        }
    }
}
