using System.Collections.Generic;
using UnityEngine;

// Level 2's and level 4's NPCs and puzzle props as their scenes hold them (over PlayerScene or WireEggScene).
public static class Level2And4Scene
{
    // An NPC as its prefab sits in a level: a capsule, the placeholder drawing (child 0) that Start replaces, its speech
    // bubble holding its wish as an animation, the speech trigger showing it, and the hands that trade tools.
    public static NPC Npc(StickmanType type, Vector3 position)
    {
        return StoryScene.Npc(type, position, npc => NpcParts(npc, position));
    }

    static void NpcParts(NPC npc, Vector3 position)
    {
        Transform root = npc.transform;
        npc.gameObject.AddComponent<AudioSource>();
        SpeechBubble bubble = StoryScene.SpeechBubble(root);
        GameObject anim = new GameObject("SpeechAnimation");
        anim.SetActive(false);
        anim.transform.parent = bubble.transform;
        SpeechBubbleAnimation wish = anim.AddComponent<SpeechBubbleAnimation>();
        wish.animator = anim.AddComponent<Animator>(); // serialized, though hidden in the inspector
        bubble.speechAnimations.Add(wish);
        Trigger<SpeechTrigger>(position, 8f, root).showAnimation = true;
        GameHost.Scenes.Child<InteractableNPC>("Hands", root).supportedToolTypes.Add(ToolType.Pickaxe);
    }

    // A trigger box at a point holding T (and an audio source); the caller activates it once its fields are set.
    public static T Trigger<T>(Vector3 position, float size, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(parent);
        go.transform.parent = parent;
        go.transform.position = position;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(size, size, size);
        go.AddComponent<AudioSource>();
        return go.AddComponent<T>();
    }

    // A rock (or wall) the tool breaks, with its sprite's animator; awake at once, set up on its first frame.
    public static T Rock<T>(Vector3 position, ToolType tool, bool grey = false) where T : InteractableDestructable
    {
        T rock = PlayerScene.Prop<T>(position, 3f, tool);
        GameHost.Scenes.Child<Animator>("Sprite", rock.transform);
        InteractableMiner wall = rock as InteractableMiner;
        if (wall)
        {
            wall.disableObjects = new GameObject[0];
        }
        rock.gameObject.SetActive(true);
        return rock;
    }

    public static Transform Point(Vector3 position)
    {
        Transform point = new GameObject("Point").transform;
        point.position = position;
        return point;
    }

    // The rain pencil's effect falling on a point.
    public static GameObject Rain(Vector3 position)
    {
        GameObject rain = new GameObject("RainEffect");
        rain.AddComponent<BoxCollider>().isTrigger = true;
        rain.AddComponent<RainEffect>();
        rain.transform.position = position;
        return rain;
    }

    // The stew pot: its rainable body, the pot's animator, its bubbles, the coal pile shown in it, the chef's and the
    // bird's cutscenes (each publishes its name on "log").
    public static Level4Stew Stew(Vector3 position)
    {
        Level4Stew stew = Trigger<Level4Stew>(position, 4f);
        stew.gameObject.AddComponent<Rainable>();
        GameHost.Scenes.Child<Animator>("Pot", stew.transform);
        stew.coloredRenderers = new Renderer[0];
        stew.coloredParticles = stew.saltParticles = stew.sparkleParticles = new ParticleSystem[0];
        stew.coloredParticleRenderers = new List<Renderer>();
        stew.bubbleParticles = new[] { GameHost.Scenes.Child<ParticleSystem>("Bubbles", stew.transform) };
        stew.coalPile = new GameObject("CoalInPot");
        stew.coalPile.SetActive(false);
        stew.chefCutscene = Cutscene(StoryScene.Publish("log", "chef"));
        stew.birdCutscene = Cutscene(StoryScene.Publish("log", "bird"));
        stew.gameObject.SetActive(true);
        return stew;
    }

    // A cutscene under the cutscene controller, named after its first instruction's message.
    public static Cutscene Cutscene(params CutsceneInstruction[] instructions)
    {
        Cutscene cutscene = GameHost.Scenes.Child<Cutscene>(instructions[0].messengerInfo.message, CutsceneController.instance.transform);
        cutscene.instructions = new List<CutsceneInstruction>(instructions);
        return cutscene;
    }
}
