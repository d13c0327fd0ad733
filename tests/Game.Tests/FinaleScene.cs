using System.Collections.Generic;
using UnityEngine;

// The bosses' and the finale's objects as their scenes hold them (on top of StoryScene or HudScene).
public static class FinaleScene
{
    // The evil friend: a stickman body with its evil eyes, hands and back, the wings (an animator, folded away), the
    // possession sound and its fly points. The friend's drawing is saved first; DrawingManager loads it when it starts.
    public static EvilFriend EvilFriend(params Vector3[] flyPoints)
    {
        SaveGameManager.instance.SaveDrawing(DrawingScene.Data(DrawingType.Friend, "Sam", DrawingScene.StickmanData(2).lines.ToArray()), 0);
        GameObject go = new GameObject("EvilFriend");
        go.SetActive(false);
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<CapsuleCollider>();
        EvilFriend friend = go.AddComponent<EvilFriend>();
        friend.evilEyeLeft = new GameObject("Evil Eye Left").transform;
        friend.evilEyeRight = new GameObject("Evil Eye Right").transform;
        friend.evilHandLeft = new GameObject("Evil Hand Left").transform;
        friend.evilHandRight = new GameObject("Evil Hand Right").transform;
        friend.evilBodyBack = new GameObject("Evil Back").transform;
        friend.wings = GameHost.Scenes.Child<Animator>("Wings", go.transform).gameObject;
        friend.wings.SetActive(false);
        friend.possessionSound = GameHost.Scenes.Child<AudioSource>("Possession", go.transform);
        friend.flyPoints = System.Array.ConvertAll(flyPoints, p =>
        {
            Transform point = new GameObject("Fly Point").transform;
            point.position = p;
            return point;
        });
        go.SetActive(true);
        return friend;
    }

    // The music, the HUD's letterbox and the frogs' arena: the trigger box the player walks into, the weather pole
    // (lick target, animator, ice, the page hidden up it) and two frogs 12 units left and right of the player, each
    // with its damage trigger (touching, harmless here: the tests' player stands still in their way).
    public static EnemyBossFrog[] Frogs(Vector3 at, Vector3 pole)
    {
        HudScene.Inactive<MusicController>("Music", null, m => { m.tracks = new AudioClip[(int)MusicQueue.End + 1]; m.additiveTracks = new MusicQueue[0]; });
        HudScene.Inactive<Letterbox>("Letterbox", GameScreen.instance.transform, l => l.black = GameHost.Scenes.Child<UIWidget>("Black", l.transform));
        GameObject arena = new GameObject("Boss Frogs");
        arena.SetActive(false);
        BoxCollider box = arena.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(80, 20, 80);
        arena.AddComponent<PlayerTrigger>();
        BossFrogController controller = arena.AddComponent<BossFrogController>();
        controller.currentAction = CreatureAction.Hiding;
        controller.easterEgg = new TextAsset("{\"type\":\"Stickman\",\"name\":\"Froggy\",\"lines\":[]}");
        WeatherPole weatherPole = GameHost.Scenes.Child<WeatherPole>("Weather Pole", arena.transform);
        weatherPole.transform.position = at + pole;
        weatherPole.lickTarget = weatherPole.transform;
        weatherPole.poleAnimator = weatherPole.gameObject.AddComponent<Animator>();
        GameHost.Scenes.Child<IceableBounds>("Ice", weatherPole.transform);
        weatherPole.pageFragments = new GameObject("Page").AddComponent<PageFragments>();
        weatherPole.pageFragments.gameObject.SetActive(false);
        foreach (float x in new[] { at.x - 12, at.x + 12 })
        {
            EnemyBossFrog frog = CreatureScene.Creature<EnemyBossFrog>(x, 20f);
            frog.transform.parent = arena.transform;
            frog.gameObject.AddComponent<AudioSource>();
            frog.shadow = Renderer("Shadow", frog.transform);
            frog.tongueTip = Renderer("Tongue Tip", frog.transform);
            frog.tongueAnchor = Renderer("Tongue Anchor", frog.transform);
            frog.tongueAnchorPos = frog.transform;
            frog.weatherPole = weatherPole;
            frog.speed = 10f;
            GameHost.Scenes.Child<SwordableCreature>("Swordable", frog.transform);
            frog.damageOnCollide = true;
            frog.damage = 0f;
            GameHost.Scenes.Child<DamagePlayerTrigger>("Damage", frog.transform).gameObject.AddComponent<BoxCollider>().isTrigger = true;
            frog.gameObject.SetActive(true);
        }
        arena.SetActive(true);
        return arena.GetComponentsInChildren<EnemyBossFrog>();
    }

    static Renderer Renderer(string name, Transform parent)
    {
        MeshRenderer renderer = GameHost.Scenes.Child<MeshRenderer>(name, parent);
        renderer.sharedMaterial = new Material(Shader.Find("Standard"));
        return renderer;
    }

    // The Goblin King behind the player: sound, flash, arm controller and arms, six horns, the attack zone, a hit
    // sequence per dragon count, six nest rocks each with a dragon attack point; the cutscene controller, the dragon
    // puzzle and the town's people controller (their cutscenes say "dragons" and "safe" on "test").
    public static GoblinKing GoblinKing(Vector3 at)
    {
        Transform cutscenes = HudScene.Inactive<CutsceneController>("CutsceneController", null, c =>
        {
            c.gameObject.AddComponent<AudioSource>();
            c.cutscenes = new List<Cutscene>();
        }).transform;
        GameObject go = new GameObject("Goblin King");
        go.SetActive(false);
        go.transform.position = at + new Vector3(0, 0, 20);
        go.AddComponent<AudioSource>();
        GoblinKing king = go.AddComponent<GoblinKing>();
        Renderer("Body", go.transform).gameObject.AddComponent<FlashColor>();
        GoblinKingArmController arms = GameHost.Scenes.Child<GoblinKingArmController>("Arms", go.transform);
        arms.anim = arms.gameObject.AddComponent<Animator>();
        arms.left = Arm("Left", arms.transform, -10);
        arms.right = Arm("Right", arms.transform, 10);
        king.attackZone = CreatureScene.Box<PlayerTrigger>("Attack Zone", go.transform, 80f);
        king.damageZones = new PlayerTrigger[0];
        king.horns = new Animator[6];
        king.hitSequences = new GoblinKingSequence[6];
        king.nests = new DragonNestRock[6];
        DragonAttackAssigner assigner = GameHost.Scenes.Child<DragonAttackAssigner>("Dragon Attack Points", go.transform);
        for (int i = 0; i < 6; i++)
        {
            king.horns[i] = GameHost.Scenes.Child<Animator>("Horn " + i, go.transform);
            king.hitSequences[i] = new GoblinKingSequence { positions = new[] { new Vector3(-5, 0, 0), new Vector3(5, 0, 0) } };
            Vector3 side = new Vector3(i % 2 == 0 ? -15 - i : 15 + i, 0, 0);
            GameObject rock = new GameObject("Nest Rock " + i);
            rock.transform.position = at + side;
            rock.AddComponent<AudioSource>();
            rock.AddComponent<Nest>();
            GameHost.Scenes.Child<Animator>("Rock", rock.transform);
            king.nests[i] = rock.AddComponent<DragonNestRock>();
            king.nests[i].boxCollider = rock.AddComponent<BoxCollider>();
            Transform point = new GameObject("DragonAttack" + (i + 1)).transform;
            point.position = go.transform.position + side / 2 + new Vector3(0, 8, -2);
            assigner.transforms.Add(point);
        }
        Cutscene dragons = GameHost.Scenes.Child<Cutscene>("Dragons", cutscenes);
        dragons.instructions = new List<CutsceneInstruction> { StoryScene.Publish("test", "dragons") };
        GameHost.Scenes.Child<DragonPuzzleController>("Dragon Puzzle", go.transform).dragonsCutscene = dragons;
        Level7TownsPeopleController town = GameHost.Scenes.Child<Level7TownsPeopleController>("Town", go.transform);
        town.goblinks = new List<EnemyGoblink>();
        town.npcs = new NPC[0];
        town.safeCutscene = GameHost.Scenes.Child<Cutscene>("Safe", cutscenes);
        town.safeCutscene.instructions = new List<CutsceneInstruction> { StoryScene.Publish("test", "safe") };
        go.SetActive(true);
        return king;
    }

    static GoblinKingArm Arm(string name, Transform parent, float x)
    {
        GoblinKingArm arm = GameHost.Scenes.Child<GoblinKingArm>(name, parent);
        arm.gameObject.AddComponent<AudioSource>();
        arm.hand = new GameObject(name + " Hand");
        arm.hand.transform.position = parent.position + new Vector3(x, 10, 0);
        arm.hand.AddComponent<LockPosition>();
        arm.closedHandSprite = new GameObject("Closed");
        arm.openHandSprite = new GameObject("Open");
        arm.clawParticles = new GameObject("Claw Particles");
        return arm;
    }

    // A dragon hatched from an egg in a nest, as the egg drawing instantiates it there.
    public static Dragon Dragon(Nest nest)
    {
        GameObject go = new GameObject("Dragon");
        go.transform.position = nest.transform.position;
        go.SetActive(false);
        go.AddComponent<AudioSource>();
        GameHost.Scenes.Child<Animator>("Sprite", go.transform);
        Dragon dragon = go.AddComponent<Dragon>();
        go.SetActive(true);
        return dragon;
    }
}
