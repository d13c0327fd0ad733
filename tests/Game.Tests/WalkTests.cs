using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class WalkTests
{
    public WalkTests()
    {
        GameStart.UseOwnDataFolder("WalkTests");
    }

    [Fact]
    public void AClickOnTheGroundShowsTheMarkerAndThePlayerWalksThere()
    {
        Runner.Reset();
        GameStart.Boot();
        PlayerScene.Build();
        Player player = PlayerScene.player;
        Assert.False(PlayerScene.walkTarget.gameObject.activeSelf);

        PlayerScene.Click(new Vector3(10, 0, 5));
        Assert.True(PlayerScene.walkTarget.gameObject.activeSelf);
        Assert.Equal(10f, PlayerScene.walkTarget.transform.position.x, 1);
        Assert.Contains(PlayerScene.walkTarget.sound, AudioLog.played);
        Assert.Equal(StickmanAction.Walking, player.currentAction);

        Runner.Run(2f);
        Assert.Equal(10f, player.transform.position.x, 1);
        Assert.Equal(7.5f, player.transform.position.z, 1);
        Assert.Equal(StickmanAction.Idle, player.currentAction);
        Assert.False(PlayerScene.walkTarget.gameObject.activeSelf);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void PlayerMessagesToggleTheColliderTriggersReportPresenceAndAnUnusableTargetIsWalkedPast()
    {
        Runner.Reset();
        GameStart.Boot();
        PlayerScene.Build();
        Player player = PlayerScene.player;
        Messenger.instance.Publish("player", new Message(this, "disablecollider"));
        Assert.False(player.capsuleCollider.enabled);
        Messenger.instance.Publish("player", new Message(this, "enablecollider"));
        Assert.True(player.capsuleCollider.enabled);

        GameObject near = new GameObject("Near");
        near.SetActive(false);
        BoxCollider box = near.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(4, 4, 4);
        PlayerTriggerPersistent trigger = near.AddComponent<PlayerTriggerPersistent>();
        near.SetActive(true);
        Runner.Run(0.1f);
        Assert.True(trigger.playerIsPresent);
        player.transform.position = new Vector3(-20, 0, 0);
        Runner.Run(0.1f);
        Assert.False(trigger.playerIsPresent);

        ChoppableRock rock = PlayerScene.Prop<ChoppableRock>(new Vector3(0, 1, 0), 4, ToolType.Pickaxe);
        rock.gameObject.SetActive(true);
        PlayerScene.Equip<SwordDrawing>(DrawingType.Sword, EpicColor.Purple, 4);
        PlayerScene.Click(new Vector3(0, 1, -1));
        Assert.True(PlayerScene.walkTarget.gameObject.activeSelf);
        Runner.Run(2f);
        Assert.Equal(StickmanAction.Idle, player.currentAction);
        Assert.Equal(rock.maxHealth, rock.hp);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AClickBeyondAPondMakesThePlayerWalkTheGridPathAroundTheWater()
    {
        Runner.Reset();
        GameStart.Boot();
        PlayerScene.Build();
        Player player = PlayerScene.player;
        // The player's prefab holds a PathfindingComponent; Stickman.Start (already run here) finds it as its pathfinder.
        PathfindingComponent pathfinding = player.gameObject.AddComponent<PathfindingComponent>();
        pathfinding.gridStep = 3f;
        pathfinding.calculationLimit = 500;
        pathfinding.collisionMask = LayerMaskConstants.Default;
        player.pathfinder = pathfinding;
        player.rigidbody.isKinematic = false; // walking in a level (liquids skip a kinematic stickman)
        // A pond between the player and the click.
        Texture2D art = LiquidsScene.Art();
        LiquidsScene.Paint(art, 6f, -4f, 12f, 4f, LiquidsScene.Water);
        LiquidsScene.Patches(art, new LiquidsScene.Patch(typeof(WaterPatch), LiquidType.Water, -32f, -32f, 32f, 32f));
        Runner.Run(1.2f); // Liquids become ready a second after Start

        PlayerScene.Click(new Vector3(22f, 0f, -2.5f));
        bool wet = false, pathed = false;
        float widest = 0f;
        for (int i = 0; i < 300; i++)
        {
            Runner.Frame();
            wet |= Liquids.instance.IsWater(player.transform.position);
            pathed |= player.pathWalking;
            widest = Mathf.Max(widest, Mathf.Abs(player.transform.position.z));
        }

        Assert.False(wet);
        Assert.Equal(22f, player.transform.position.x, 0);
        Assert.Equal(0f, player.transform.position.z, 0);
        // The water turned the walk onto a grid path; one straight leg would keep to z = 0, so the path has more than
        // one point: it bent round the pond's side.
        Assert.True(pathed && !player.pathWalking);
        Assert.True(widest > 4f, "widest " + widest);
        Assert.Empty(GameStart.Exceptions);
    }
}
