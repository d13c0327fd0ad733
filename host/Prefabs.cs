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
            Runner.RegisterPrefab("Prefabs/HeartCollect", HeartCollect);
            Runner.RegisterPrefab("Prefabs/IceCube", IceCube);
            Runner.RegisterPrefab("Prefabs/RainParticles", RainParticles);
            Runner.RegisterPrefab("Prefabs/RainEffect", RainEffect);
            Runner.RegisterPrefab("Prefabs/WireSparks", WireSparks);
            Runner.RegisterPrefab("Prefabs/EggEffect", EggEffect);
            Runner.RegisterPrefab("Prefabs/Bird", Bird);
            Runner.RegisterPrefab("Prefabs/FatBird", FatBird);
            Runner.RegisterPrefab("Prefabs/RedDragon", Dragon);
            Runner.RegisterPrefab("Prefabs/BlueDragon", Dragon);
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
            Transform corner = Child(prefab, name).transform;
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

        // A heart dropped by a creature: a trigger the player picks up, with its sounds.
        static void HeartCollect(GameObject prefab)
        {
            prefab.AddComponent<SphereCollider>().isTrigger = true;
            prefab.AddComponent<Rigidbody>();
            HeartCollect heart = prefab.AddComponent<HeartCollect>();
            heart.collectSound = Resources.Load<AudioClip>("Sounds/HeartCollect");
            heart.fullSound = Resources.Load<AudioClip>("Sounds/HeartFull");
        }

        // The block of ice around a frozen creature, with the animator that freezes and melts it.
        static void IceCube(GameObject prefab)
        {
            Child(prefab, "Ice").AddComponent<Animator>();
        }

        // The rain falling from a drawn cloud.
        static void RainParticles(GameObject prefab)
        {
            prefab.AddComponent<MeshFilter>();
            prefab.AddComponent<ParticleEmitter>();
        }

        // Where the rain lands: a unit trigger box (scaled to the cloud's reach) that rains on what it touches.
        static void RainEffect(GameObject prefab)
        {
            prefab.AddComponent<BoxCollider>().isTrigger = true;
            prefab.AddComponent<RainEffect>();
        }

        // The sparks of a crossed wire.
        static void WireSparks(GameObject prefab)
        {
            prefab.AddComponent<ParticleSystem>();
        }

        // The bounds around a drawn egg: a trigger tagged EggEffect that finds the nest or the snake hole it lies in.
        static void EggEffect(GameObject prefab)
        {
            prefab.tag = "EggEffect";
            BoxCollider box = prefab.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(2f, 2f, 2f);
            prefab.AddComponent<Rigidbody>().isKinematic = true;
            prefab.AddComponent<EggEffect>();
        }

        // The bird that hatches in a nest: its animator, sound, billboard and the point it holds the player by.
        static void Bird(GameObject prefab)
        {
            prefab.AddComponent<Animator>();
            prefab.AddComponent<AudioSource>();
            prefab.AddComponent<Billboard>();
            Bird bird = prefab.AddComponent<Bird>();
            bird.pickUpPoint = Child(prefab, "PickUpPoint").transform;
            bird.pickUpPoint.localPosition = new Vector3(0f, -1f, 0f);
            bird.flightSpeed = 20f;
        }

        // The fat bird that hatches in a nest and flies to the seesaw it weighs down.
        static void FatBird(GameObject prefab)
        {
            prefab.tag = "FatBird";
            prefab.AddComponent<Animator>();
            prefab.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
            prefab.AddComponent<Rigidbody>();
            prefab.AddComponent<FatBird>();
        }

        // A red or blue dragon hatched from its egg.
        static void Dragon(GameObject prefab)
        {
            prefab.AddComponent<Animator>();
        }

        // A child of a prefab (an asset too, so its components get no messages).
        static GameObject Child(GameObject prefab, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.parent = prefab.transform;
            return child;
        }
    }
}
