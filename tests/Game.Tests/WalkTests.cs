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
}
