using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class FrogsGoblinKingFinaleTests
{
    public FrogsGoblinKingFinaleTests()
    {
        GameStart.UseOwnDataFolder("FrogsGoblinKingFinaleTests");
    }

    // The possessing evil friend flies with the player, lets go of the player and drops the stickman it holds (which
    // the friend's drawing no longer replaces); defeated (the final scene's event sends "DeathAnim"), evil
    // defeated and friend saved (every puzzle piece collected) are saved with their achievements; the credits load.
    [Fact]
    public void TheEvilFriendFliesWithThePlayerIsDefeatedAndTheCreditsLoad()
    {
        Runner.Reset();
        GameStart.Boot();
        SaveData save = SaveGameManager.instance.saveData;
        save.collectedPuzzlePieces.AddRange((PuzzlePieceID[])Enum.GetValues(typeof(PuzzlePieceID)));
        StoryScene.Build();
        EvilFriend friend = FinaleScene.EvilFriend(Vector3.zero, new Vector3(20, 10, 0));
        Runner.Frame();
        Assert.True(friend.evil);
        friend.PossessPlayer();
        StoryScene.cutscenes.StartCutscene(StoryScene.Cutscene("Possess", false, StoryScene.Publish("friend", "fly")));
        Runner.Run(4f);
        Assert.Equal(new Vector3(20, 10, 0), friend.transform.position);
        Assert.Equal(friend.transform, StoryScene.player.transform.parent);
        // The final scene's animation ends the possession and drops the stickman the friend holds.
        friend.endPossessionTrigger = true;
        friend.dropStickmanTrigger = true;
        Runner.Frame();
        Assert.Null(StoryScene.player.transform.parent);
        StickmanDrawing dropped = friend.stickman;
        Assert.True(friend.stickmanDropped);
        Assert.Null(dropped.transform.parent);
        Assert.True(dropped.GetComponent<Rigidbody>().useGravity);
        SaveGameManager.instance.SaveDrawing(DrawingScene.Data(DrawingType.Friend, "Max", DrawingScene.StickmanData(1).lines.ToArray()), 0);
        DrawingManager.instance.EquipSelections();
        Assert.Same(dropped, friend.stickman);
        friend.gameObject.SendMessage("DeathAnim");
        Runner.Frame();
        Assert.True(save.evilDefeated && save.friendSaved);
        Assert.Contains(GameAchievement.DefeatEvilInk, save.collectedAchievements);
        Assert.Contains(GameAchievement.SaveFriend, save.collectedAchievements);
        Runner.Run(8f);
        Assert.Equal("Credits", SceneLoader.levelName);
        Assert.Equal("LoadingScreen", SceneManager.GetActiveScene().name);
        Assert.Empty(GameStart.Exceptions);
    }

    // The level's animation sets the friend hovering (down, then up, turning every 1.25 s) and warps it to the player.
    [Fact]
    public void TheHoveringEvilFriendBobsAndWarpsToThePlayer()
    {
        Runner.Reset();
        GameStart.Boot();
        StoryScene.Build();
        EvilFriend friend = FinaleScene.EvilFriend(Vector3.zero);
        friend.transform.position = new Vector3(30, 5, 0);
        Runner.Frame();
        float start = friend.transform.position.y;
        friend.hovering = true;
        Runner.Run(1.25f);
        float low = friend.transform.position.y;
        Runner.Run(1.25f);
        Assert.InRange(low, start - 1.3f, start - 1.2f);
        Assert.InRange(friend.transform.position.y, start - 0.05f, start + 0.05f);
        friend.warpToPlayerTrigger = true;
        Runner.Frame();
        Assert.True(Vector3.Distance(StoryScene.player.transform.position, friend.transform.position) < 0.1f);
        Assert.Empty(GameStart.Exceptions);
    }

    // A level with its HUD and the player's saved stickman, started.
    public static Vector3 Level()
    {
        Runner.Reset();
        GameStart.Boot();
        SaveGameManager.instance.SaveDrawing(DrawingScene.StickmanData(2), 0);
        HudScene.Build();
        CreatureScene.Effects();
        Runner.Run(1.1f);
        return HudScene.player.transform.position;
    }

    static void Slash(EnemyBossFrog frog)
    {
        frog.GetComponentInChildren<InteractableObject>().Interact(ToolType.Sword, 5f, EpicColor.None, HudScene.player);
        Runner.Frame();
    }

    // The player walks into the arena: the frogs leap in, hop, leap and lick; both killed with the sword, the pole
    // never hit, the secret stickman is given.
    [Fact]
    public void TheFrogsAppearHopLeapAndLickAndKilledWithThePoleNeverHitGiveTheSecretStickman()
    {
        EnemyBossFrog[] frogs = FinaleScene.Frogs(Level(), new Vector3(0, 0, 30));
        BossFrogController controller = UnityEngine.Object.FindObjectOfType<BossFrogController>();
        Runner.Run(1f);
        Assert.Equal(CreatureAction.Appearing, controller.currentAction);
        HashSet<CreatureAction> seen = new HashSet<CreatureAction>();
        for (int i = 0; i < 25 * 60; i++, Runner.Frame())
            seen.UnionWith(new[] { frogs[0].currentAction, frogs[1].currentAction });
        Assert.Superset(new HashSet<CreatureAction> { CreatureAction.Chasing, CreatureAction.Special1, CreatureAction.Special2, CreatureAction.Attack1 }, seen);
        Slash(frogs[0]);
        Runner.Run(1f);
        Slash(frogs[1]);
        Runner.Run(3f);
        Assert.True(frogs[0] == null && frogs[1].IsDisabled());
        Assert.True(UIReceiveDrawingScreen.instance.visible);
        Assert.False(controller.enabled);
        Assert.Empty(GameStart.Exceptions);
    }

    // The player beside the iced pole: the leaping frog licks it, sticks and dies on it; the pole thaws and counts
    // the hit, so no secret stickman.
    [Fact]
    public void AFrogLickingTheFrozenPoleDiesOnItAndThenNoSecretStickman()
    {
        EnemyBossFrog[] frogs = FinaleScene.Frogs(Level(), new Vector3(3, 0, 0));
        WeatherPole pole = UnityEngine.Object.FindObjectOfType<WeatherPole>();
        pole.GetComponentInChildren<IceableBounds>().OnIced();
        Runner.Run(26f);
        Assert.Equal(1, pole.hitCount);
        Assert.False(pole.frozen);
        Assert.True(frogs[0] == null);
        Slash(frogs[1]);
        Runner.Run(3f);
        Assert.False(UIReceiveDrawingScreen.instance.visible);
        Assert.Empty(GameStart.Exceptions);
    }

    // The Goblin King's arms pound and the last hit claws; a sword hit (its event calls SwordHit) breaks a nest rock.
    // Each hatched dragon attacks and breaks a horn; the sixth ends it with the dragons' cutscene (after the town's
    // safe cutscene: no goblinks left).
    [Fact]
    public void TheGoblinKingPoundsAndClawsBreaksANestWhenHitAndSixDragonsEndIt()
    {
        GoblinKing king = FinaleScene.GoblinKing(Level());
        List<string> heard = StoryScene.Heard("test");
        king.hitSequences[0].positions = new[] { new Vector3(5, 0, 0), new Vector3(-5, 0, 0) };
        Runner.Frame();
        king.EnableActions();
        Runner.Run(0.5f);
        Assert.True(king.controller.left.hitting || king.controller.right.hitting);
        Runner.Run(3f);
        Assert.True(king.controller.anim.StandInIsTriggerSet("StuckLeft"));
        Assert.False(king.controller.anim.StandInIsTriggerSet("StuckRight"));
        king.SwordHit();
        Runner.Run(3.5f);
        Assert.True(king.nests[0].broken && king.nests[0].GetComponent<Nest>().enabled);
        foreach (DragonNestRock rock in king.nests)
        {
            FinaleScene.Dragon(rock.GetComponent<Nest>());
            Runner.Run(1f);
        }
        Runner.Run(3f);
        Assert.Equal(6, king.attackingDragons);
        Assert.All(king.horns, h => Assert.True(h.StandInIsTriggerSet("Destroy")));
        Assert.True(king.controller.anim.StandInIsTriggerSet("Die"));
        Assert.Equal(new[] { "safe", "dragons" }, heard);
        Assert.Empty(GameStart.Exceptions);
    }

    // Ice drawn over a frog (its iceable bounds hand it on) freezes it: its damage trigger turns off, and back on
    // 1.334 s after it thaws (thaw time 5 s).
    [Fact]
    public void AFrozenFrogCannotHurtUntilAfterItThaws()
    {
        EnemyBossFrog[] frogs = FinaleScene.Frogs(Level(), new Vector3(0, 0, 30));
        DrawingManager.instance.iceCubeObject = Resources.Load("Prefabs/IceCube"); // as the level's DrawingManager holds it
        Runner.Run(5f);
        Collider hurt = frogs[0].transform.Find("Damage").GetComponent<Collider>();
        frogs[0].gameObject.AddComponent<IceableCreatureBounds>().OnIced();
        Assert.Equal(CreatureAction.Frozen, frogs[0].currentAction);
        Assert.False(hurt.enabled);
        Runner.Run(5.5f);
        Assert.NotEqual(CreatureAction.Frozen, frogs[0].currentAction);
        Assert.False(hurt.enabled);
        Runner.Run(1f);
        Assert.True(hurt.enabled);
        Assert.Empty(GameStart.Exceptions);
    }
}
