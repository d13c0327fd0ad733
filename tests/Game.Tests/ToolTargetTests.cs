using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class ToolTargetTests
{
    public ToolTargetTests()
    {
        GameStart.UseOwnDataFolder("ToolTargetTests");
    }

    // A stickman NPC as the level holds it (its first child is the placeholder art its Start replaces).
    static NPC Npc(Vector3 position)
    {
        GameObject go = new GameObject("NPC");
        go.transform.position = position;
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<Rigidbody>();
        new GameObject("Placeholder").transform.parent = go.transform;
        return go.AddComponent<NPC>();
    }

    // A click on a target, the walk there, then the stickman's swings landing.
    static void Use(Vector3 target, float walk, int swings)
    {
        PlayerScene.Click(target);
        Runner.Run(walk);
        for (int i = 0; i < swings; i++)
        {
            PlayerScene.Swing();
        }
    }

    [Fact]
    public void APickaxeBreaksTheSnakeSkullThatSpitsItsItemAndTheTurtlesShellLeavingItSoftToTheSword()
    {
        Runner.Reset();
        GameStart.Boot();
        PlayerScene.Build();
        CreatureScene.Effects();
        GameObject item = new GameObject("Puzzle Piece");
        item.AddComponent<BoxCollider>().isTrigger = true;
        Collectible collectible = item.AddComponent<Collectible>();
        item.transform.position = new Vector3(20, 1, 0);
        ChoppableSnakeSkull skull = PlayerScene.Prop<ChoppableSnakeSkull>(new Vector3(20, 1, 0), 4, ToolType.Pickaxe);
        skull.collectible = collectible;
        skull.skullAnimator = GameHost.Scenes.Child<Animator>("Skull Art", skull.transform);
        skull.clickBounds = skull.transform.Find("ClickBounds").GetComponent<Collider>();
        skull.gameObject.SetActive(true);
        EnemyTurtle turtle = CreatureScene.Creature<EnemyTurtle>(-20, 1);
        GameHost.Scenes.Child<SwordableCreature>("Swordable", turtle.transform);
        ChoppableTurtleBack shell = PlayerScene.Prop<ChoppableTurtleBack>(new Vector3(-20, 1.5f, 0), 4, ToolType.Pickaxe);
        shell.transform.parent = turtle.transform;
        shell.shellClickBounds = shell.transform.Find("ClickBounds").gameObject;
        shell.swordClickBounds = new GameObject("Sword Bounds");
        shell.swordClickBounds.SetActive(false);
        shell.gameObject.SetActive(true);
        turtle.gameObject.SetActive(true);
        PlayerScene.Equip<PickaxeDrawing>(DrawingType.Pickaxe, EpicColor.Purple, 3);
        Runner.Frame();
        Use(new Vector3(20, 1, -1), 1f, 10);
        Assert.True(skull.skullAnimator.StandInIsTriggerSet("Hit"));
        Runner.Run(1.5f);
        Assert.True(collectible.canCollect && collectible.collider.enabled);
        Assert.Equal(32f, item.transform.position.x, 1);
        CreatureScene.Slash(turtle, 1);
        Assert.Equal(turtle.maxHealth, turtle.health);
        Use(new Vector3(-20, 2.5f, 0), 2f, 10);
        Assert.True(turtle.animator.StandInIsTriggerSet("ShellBroken"));
        CreatureScene.Slash(turtle, 1);
        Assert.Equal(turtle.maxHealth - 1, turtle.health);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void WalkingThroughTearsTheClothAndClearsTheRocksAndAHandOpensTheToyChestOnce()
    {
        Runner.Reset();
        GameStart.Boot();
        PlayerScene.Build();
        GameObject rock = new GameObject("Rock");
        GameObject rocksTrigger = new GameObject("Destroy Rocks");
        rocksTrigger.AddComponent<BoxCollider>().isTrigger = true;
        rocksTrigger.AddComponent<DestroyRocksTrigger>().deleteRocks = new[] { rock };
        rocksTrigger.transform.position = new Vector3(8, 0, 0);
        GameObject curtain = new GameObject("Curtain");
        curtain.transform.position = new Vector3(12, 0, 0);
        curtain.AddComponent<BoxCollider>().isTrigger = true;
        ClothFade cloth = curtain.AddComponent<ClothFade>();
        SkinnedMeshRenderer renderer = GameHost.Scenes.Child<SkinnedMeshRenderer>("Cloth", curtain.transform);
        renderer.material = new Material(Shader.Find("Standard"));
        renderer.gameObject.AddComponent<Cloth>();
        ToyChest chest = PlayerScene.Prop<ToyChest>(new Vector3(20, 1, 0), 4, ToolType.None);
        chest.puzzlePiece = new GameObject("Puzzle Piece");
        chest.puzzlePiece.SetActive(false);
        chest.interactClip = Resources.Load<AudioClip>("Sounds/ChestOpen");
        chest.gameObject.SetActive(true);
        Runner.Frame();
        Use(new Vector3(20, 1, -1), 1f, 2);
        Assert.True(rock == null);
        Runner.Run(1.5f);
        Assert.True(chest.puzzlePiece.activeSelf);
        Assert.Equal(1, AudioLog.played.Count(c => c == chest.interactClip));
        Runner.Run(6f);
        Assert.True(cloth == null);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ASwordHurtsAStickmanAndAKeyDropsTheCageThatFreesItsNPC()
    {
        Runner.Reset();
        GameStart.Boot();
        PlayerScene.Build();
        List<string> npcs = StoryScene.Heard("npc");
        NPC guard = Npc(new Vector3(26, 0, 2));
        SwordableStickman target = PlayerScene.Prop<SwordableStickman>(new Vector3(20, 1, 0), 4);
        target.stickman = guard;
        target.gameObject.SetActive(true);
        Lockbox box = PlayerScene.Prop<Lockbox>(new Vector3(-20, 1, 0), 4, ToolType.Key);
        box.gameObject.AddComponent<BoxCollider>();
        box.chain = new GameObject("Chain");
        GameObject cageObject = new GameObject("Cage");
        cageObject.transform.position = new Vector3(-26, 10, 0);
        box.cage = cageObject.AddComponent<LockboxCage>();
        box.cage.cageBody = GameHost.Scenes.Child<Animator>("Body", cageObject.transform).gameObject;
        box.cage.bottomPoint = GameHost.Scenes.Child<Transform>("Bottom", box.cage.cageBody.transform).gameObject;
        box.cage.anchoredChain = new GameObject("Chain");
        box.cage.shadow = new GameObject("Shadow");
        GameHost.Scenes.Child<AudioSource>("Audio", cageObject.transform);
        NPC captive = box.cage.npc = Npc(new Vector3(-26, 10, 0));
        captive.transform.parent = cageObject.transform;
        box.gameObject.SetActive(true);
        SwordDrawing sword = PlayerScene.Equip<SwordDrawing>(DrawingType.Sword, EpicColor.Purple, 4);
        Runner.Frame();
        Use(new Vector3(20, 1, -1), 1f, 1);
        Assert.Equal(3f - sword.toolPower, guard.health, 3); // a stickman starts with 3 hearts
        PlayerScene.Equip<KeyDrawing>(DrawingType.Key, EpicColor.DarkBlue, 3);
        Use(new Vector3(-20, 1, -1), 2.5f, 1);
        Runner.Run(8f);
        Assert.True(captive.transform.position.z < -1f);
        Assert.Equal(new[] { "freed" }, npcs);
        Assert.Empty(GameStart.Exceptions);
    }
}
