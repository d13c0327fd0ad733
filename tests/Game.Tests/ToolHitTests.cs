using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class ToolHitTests
{
    public ToolHitTests()
    {
        GameStart.UseOwnDataFolder("ToolHitTests");
    }

    static T Rock<T>(Vector3 position) where T : ChoppableRock
    {
        T rock = PlayerScene.Prop<T>(Vector3.zero, 4, ToolType.Pickaxe);
        GameHost.Scenes.Child<Animator>("Rock Art", rock.transform);
        rock.transform.position = position;
        return rock;
    }

    // A painted part of a prop: a renderer with its material, as the scene holds it.
    static MeshRenderer Painted(string name, Transform parent)
    {
        MeshRenderer renderer = GameHost.Scenes.Child<MeshRenderer>(name, parent);
        renderer.material = new Material(Shader.Find("Standard"));
        return renderer;
    }

    [Fact]
    public void APickaxeClickedOnARockWalksThereAndBreaksItInHitsByItsPower()
    {
        Runner.Reset();
        GameStart.Boot();
        PlayerScene.Build();
        List<string> fisherman = StoryScene.Heard("fisherman");
        List<string> cutscene = StoryScene.Heard("cutscene");
        PondRock rock = Rock<PondRock>(new Vector3(20, 1, 0));
        GameObject piece = new GameObject("Puzzle Piece");
        piece.SetActive(false);
        rock.piece = piece.AddComponent<PuzzlePiece>();
        rock.piece.id = PuzzlePieceID.Level2x1;
        rock.piece.puzzleRenderer = GameHost.Scenes.Child<SpriteRenderer>("Art", piece.transform);
        GameHost.Scenes.Child<Animator>("Animation", piece.transform);
        piece.SetActive(true);
        rock.gameObject.SetActive(true);
        PickaxeDrawing pickaxe = PlayerScene.Equip<PickaxeDrawing>(DrawingType.Pickaxe, EpicColor.Purple, 3);
        Runner.Frame();

        PlayerScene.Click(new Vector3(20, 1, -1));
        Runner.Run(1f);
        Assert.Equal(StickmanAction.Chopping, PlayerScene.player.currentAction);
        Assert.True(PlayerScene.player.transform.position.x < 17f);

        PlayerScene.Swing();
        Assert.Equal(rock.maxHealth - pickaxe.toolPower, rock.hp, 3);
        Animator art = rock.GetComponentInChildren<Animator>();
        Assert.True(art.StandInIsTriggerSet("Hit"));
        Assert.Empty(fisherman);

        for (int i = 0; i < 20 && !rock.dead; i++)
        {
            PlayerScene.Swing();
        }
        Assert.True(rock.dead);
        Assert.False(rock.transform.Find("ClickBounds").GetComponent<Collider>().enabled);
        Assert.True(art.GetBool("Dead"));
        Assert.Equal(new[] { "toggleoffsba" }, fisherman);
        Assert.Equal(new[] { "FishermanPuzzle" }, cutscene);
        Runner.Run(1.6f);
        Assert.True(rock.piece.GetComponentInChildren<Animator>().StandInIsTriggerSet("Float"));
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ASwordCutsAFenceItsNeighbourFallsAfterAndTheGoblinksWakeOnce()
    {
        Runner.Reset();
        GameStart.Boot();
        PlayerScene.Build();
        List<string> goblink = StoryScene.Heard("goblink");
        ChoppableWoodFence[] fences = new ChoppableWoodFence[2];
        for (int i = 0; i < 2; i++)
        {
            fences[i] = PlayerScene.Prop<ChoppableWoodFence>(Vector3.zero, 4, ToolType.Sword);
            fences[i].gameObject.AddComponent<Rigidbody>();
            GameHost.Scenes.Child<Animator>("Fence Art", fences[i].transform);
            fences[i].clickBounds = fences[i].transform.Find("ClickBounds").GetComponent<Collider>();
            fences[i].transform.position = new Vector3(20 + 3 * i, 1, 0);
            fences[i].gameObject.SetActive(true);
        }
        SwordDrawing sword = PlayerScene.Equip<SwordDrawing>(DrawingType.Sword, EpicColor.Purple, 4);
        fences[0].maxHealth = 1;
        Runner.Frame();

        PlayerScene.Click(new Vector3(20, 1, -1));
        Runner.Run(1f);
        Assert.Equal(StickmanAction.Attacking, PlayerScene.player.currentAction);
        PlayerScene.Swing();
        Assert.True(fences[0].isDead);
        Assert.True(fences[0].GetComponentInChildren<Animator>().StandInIsTriggerSet("Cut"));
        Assert.False(fences[0].clickBounds.enabled);
        Assert.False(fences[1].isDead);

        Runner.Run(0.6f);
        Assert.True(fences[1].isDead);
        Assert.Equal(new[] { "wake" }, goblink);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void KeysOpenLockboxesAndGatesOfTheirColourAndASwordForcesAMismatchedLockbox()
    {
        Runner.Reset();
        GameStart.Boot();
        PlayerScene.Build();
        Player player = PlayerScene.player;

        Lockbox box = PlayerScene.Prop<Lockbox>(Vector3.zero, 4, ToolType.Key, ToolType.Sword);
        box.interactableColor = EpicColor.DarkBlue;
        box.gameObject.AddComponent<BoxCollider>();
        box.boxColor = Painted("Box", box.transform);
        box.chain = Painted("Chain", box.transform).gameObject;
        GameObject cageObject = new GameObject("Cage");
        cageObject.SetActive(false);
        box.cage = cageObject.AddComponent<LockboxCage>();
        box.cage.cageBody = GameHost.Scenes.Child<Animator>("Body", cageObject.transform).gameObject;
        box.cage.bottomPoint = GameHost.Scenes.Child<Transform>("Bottom", box.cage.cageBody.transform).gameObject;
        box.cage.anchoredChain = Painted("Chain", cageObject.transform).gameObject;
        box.cage.shadow = new GameObject("Shadow");
        box.cage.chainFall = Resources.Load<AudioClip>("Sounds/ChainFall");
        GameHost.Scenes.Child<AudioSource>("Audio", cageObject.transform);
        cageObject.transform.position = new Vector3(36, 10, 0);
        cageObject.SetActive(true);
        box.transform.position = new Vector3(30, 1, 0);
        box.gameObject.SetActive(true);

        CastleGate gate = PlayerScene.Prop<CastleGate>(new Vector3(-30, 1, 0), 4, ToolType.Key);
        gate.interactableColor = EpicColor.DarkRed;
        gate.gameObject.AddComponent<Animator>();
        gate.gameObject.AddComponent<BoxCollider>();
        gate.hintSpeechBubble = StoryScene.SpeechBubble(gate.transform);
        gate.gameObject.SetActive(true);
        Runner.Frame();

        box.Interact(ToolType.Key, 0, EpicColor.DarkRed, player);
        gate.Interact(ToolType.Key, 0, EpicColor.DarkBlue, player);
        Runner.Frame();
        Assert.False(box.unlocked);
        Assert.True(gate.hintSpeechBubble.visible);
        Assert.True(gate.GetComponent<Collider>().enabled);

        gate.Interact(ToolType.Key, 0, EpicColor.DarkRed, player);
        box.Interact(ToolType.Sword, 1, EpicColor.Purple, player);
        Runner.Run(2f);
        Assert.True(gate.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Open"));
        Assert.False(gate.GetComponent<Collider>().enabled);
        Assert.True(box.unlocked);
        Assert.False(box.cage.anchoredChain.activeSelf);
        Assert.Contains(box.cage.chainFall, AudioLog.played);
        Assert.Equal(0f, box.cage.bottomPoint.transform.position.y, 1);
        Assert.True(box.cage.cageBody.GetComponent<Animator>().StandInIsTriggerSet("Break"));
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ASwordCutsTheHangingCageAndTheTrueCaptiveTakesTheFakesPlace()
    {
        Runner.Reset();
        GameStart.Boot();
        PlayerScene.Build();
        HangingCage cage = PlayerScene.Prop<HangingCage>(new Vector3(20, 1, 0), 4, ToolType.Sword);
        GameHost.Scenes.Child<Animator>("Cage Art", cage.transform);
        cage.clickBounds = cage.transform.Find("ClickBounds").GetComponent<Collider>();
        cage.fakeCaptive = new GameObject("Fake").transform;
        cage.trueCaptive = new GameObject("True").transform;
        cage.trueCaptive.gameObject.SetActive(false);
        cage.gameObject.SetActive(true);
        Runner.Frame();

        cage.Interact(ToolType.Sword, 1, EpicColor.Purple, PlayerScene.player);
        Runner.Frame();
        Assert.True(cage.GetComponentInChildren<Animator>().StandInIsTriggerSet("Cut"));
        Assert.False(cage.clickBounds.enabled);
        Runner.Run(1.6f);
        Assert.False(cage.fakeCaptive.gameObject.activeSelf);
        Assert.True(cage.trueCaptive.gameObject.activeSelf);
        Assert.Empty(GameStart.Exceptions);
    }
}
