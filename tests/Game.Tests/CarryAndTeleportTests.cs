using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class CarryAndTeleportTests
{
    public CarryAndTeleportTests()
    {
        GameStart.UseOwnDataFolder("CarryAndTeleportTests");
    }

    // A trigger box at a point, built inactive so the caller sets its fields first.
    static GameObject Trigger(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = position;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(2, 4, 2);
        return go;
    }

    [Fact]
    public void ThePlayerCrushesAPropPicksUpACarriedPickaxeUsesItAndHandsItToAnNPCAndBack()
    {
        Runner.Reset();
        GameStart.Boot();
        PlayerScene.Build();
        Player player = PlayerScene.player;
        GameObject flower = Trigger("Flower", new Vector3(5, 0, 0));
        flower.AddComponent<Animator>();
        flower.AddComponent<CrushUnderFoot>();
        flower.SetActive(true);
        GameObject pickaxe = Trigger("Carried Pickaxe", new Vector3(10, 0, 0));
        pickaxe.AddComponent<Animator>();
        CarriedObject carried = pickaxe.AddComponent<CarriedObject>();
        carried.type = ToolType.Pickaxe;
        pickaxe.AddComponent<EquipOnCollide>();
        pickaxe.SetActive(true);

        PlayerScene.Click(new Vector3(12, 0, -2.5f));
        Runner.Run(1.5f);
        Assert.True(flower.GetComponent<Animator>().StandInIsTriggerSet("crush"));
        Assert.Same(carried, player.activeTool);
        Assert.True(carried.carried);
        Assert.Same(player.stickman.rightHandWorld, pickaxe.transform.parent);

        ChoppableRock rock = PlayerScene.Prop<ChoppableRock>(new Vector3(20, 1, 0), 4, ToolType.Pickaxe);
        rock.gameObject.SetActive(true);
        Runner.Frame();
        PlayerScene.Click(new Vector3(20, 1, -1));
        Runner.Run(1f);
        PlayerScene.Swing();
        Assert.Equal(rock.maxHealth - 1f, rock.hp);
        Assert.True(pickaxe.GetComponent<Animator>().StandInIsTriggerSet("Use"));

        GameObject npcObject = new GameObject("Miner");
        npcObject.SetActive(false);
        npcObject.transform.position = new Vector3(25, 0, 0);
        npcObject.AddComponent<CapsuleCollider>();
        npcObject.AddComponent<Rigidbody>().isKinematic = true;
        new GameObject("Placeholder").transform.parent = npcObject.transform;
        NPC miner = npcObject.AddComponent<NPC>();
        miner.stickmanType = StickmanType.Miner;
        InteractableNPC hand = GameHost.Scenes.Child<InteractableNPC>("Hand Over", npcObject.transform);
        hand.supportedToolTypes = new List<ToolType> { ToolType.None };
        npcObject.SetActive(true);
        Runner.Frame();

        hand.Interact(ToolType.None, 0, EpicColor.None, null);
        Runner.Frame();
        Assert.Null(player.activeTool);
        Assert.Same(carried, miner.activeTool);
        Assert.Equal(Hand.Left, miner.activeHand);
        hand.Interact(ToolType.None, 0, EpicColor.None, null);
        Runner.Frame();
        Assert.Same(carried, player.activeTool);
        Assert.Null(miner.activeTool);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ATeleporterMovesThePlayerTheCameraAndTheWalkTargetToItsExit()
    {
        Runner.Reset();
        GameStart.Boot();
        PlayerScene.Build();
        Player player = PlayerScene.player;
        GameObject entry = Trigger("Teleporter", new Vector3(10, 0, 0));
        Transform exit = new GameObject("Exit").transform;
        exit.parent = entry.transform;
        exit.position = new Vector3(60, 0, 40);
        Teleporter teleporter = entry.AddComponent<Teleporter>();
        teleporter.forceCameraUpdate = true;
        teleporter.forceUpdate = new Billboard[0];
        teleporter.enableOnEnter = new GameObject("Exit Lights");
        entry.SetActive(true);
        Runner.Frame();
        Assert.False(teleporter.enableOnEnter.activeSelf);

        PlayerScene.Click(new Vector3(20, 0, -2.5f));
        Vector3 camera = MainCamera.instance.transform.position;
        Runner.Run(0.5f);
        Assert.True(teleporter.enableOnEnter.activeSelf);
        Assert.True(player.transform.position.x > 55 && player.transform.position.z > 35);
        Assert.True(MainCamera.instance.transform.position.z > camera.z + 35);
        Assert.True(PlayerScene.walkTarget.transform.position.x > 55);
        Assert.False(player.movingTowardTarget);
        Assert.Empty(GameStart.Exceptions);
    }
}
