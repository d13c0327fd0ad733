using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class IntroAndLevel1Tests
{
    public IntroAndLevel1Tests()
    {
        GameStart.UseOwnDataFolder("IntroAndLevel1Tests");
    }

    [Fact]
    public void TheIntroDrawsAndNamesThemNagsUntilTheBluePencilThenBothJumpIntoTheBookAndTheFriendTurnsEvil()
    {
        PuzzleControllerIntro intro = Level1Scene.Intro();
        List<string> cutscenes = StoryScene.Heard("cutscene");
        Player player = HudScene.player;

        Level1Scene.DrawOnCanvas(DrawingType.Stickman);
        Runner.Run(0.5f);
        Assert.True(UINameDropDown.instance.visible);
        Level1Scene.Name("Bob");
        Assert.Equal(new[] { "IntroNameCutscene", "IntroLonelyCutscene" }, cutscenes);

        // The camera's intro animation ends with this event; the lonely cutscene's last instruction starts the nags.
        Assert.False(MainCamera.instance.followPlayer);
        MainCamera.instance.IntroAdjust();
        Assert.Same(player.transform, MainCamera.instance.targetObject);
        Assert.True(player.allowMovement);
        Runner.Run(2f);
        Assert.Equal("CLICK WHERE YOU WANT TO WALK", Level1Scene.Said());
        player.transform.position += new Vector3(5f, 0f, 0f);
        Runner.Run(7.5f);
        Assert.Equal("A BLUE PENCIL!", Level1Scene.Said());

        player.transform.position = intro.friendPencil.transform.position;
        Runner.Run(3f);
        Assert.Equal(DrawingType.Friend, DrawingManager.instance.currentDrawing.drawingType);
        Level1Scene.DrawOnCanvas(DrawingType.Friend);
        Level1Scene.Name("Sam");
        Runner.Run(1f);

        EvilFriend friend = Object.FindObjectOfType<EvilFriend>();
        Assert.Equal("IntroFriendJumpCutscene", cutscenes[2]);
        Assert.True(friend.evil);
        Assert.True(GameObject.Find("InkSpillGroup").GetComponent<Animator>().enabled);
        Assert.True(player.transform.localScale.x < 1f && friend.transform.localScale.x < 1f);
        Assert.True(SaveGameManager.instance.saveData.introComplete);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void SixNagsWithoutTheBluePencilGiveTheEasterEggStickmanOnce()
    {
        Level1Scene.Intro();
        Level1Scene.DrawOnCanvas(DrawingType.Stickman);
        Level1Scene.Name("Bob");
        MainCamera.instance.IntroAdjust();
        HudScene.player.transform.position += new Vector3(5f, 0f, 0f);

        List<string> said = new List<string>();
        for (string last = null, text; !UIReceiveDrawingScreen.instance.visible && Time.time < 120f; last = text)
        {
            Runner.Frame();
            if ((text = Level1Scene.Said()) != null && text != last)
                said.Add(text);
        }
        Assert.Equal(new[] { "LET'S GO!", "A BLUE PENCIL!", "USE THE BLUE PENCIL TO DRAW!", "WALK TO THE BLUE PENCIL",
            "LET'S GO!", "LET'S GO!", "SERIOUSLY, DUDE?", "FINE, TAKE THIS!" }, said);
        HudScene.Click("Receive Drawing/Keep");
        Assert.Contains("Derp", SaveGameManager.instance.saveData.collectedSecretStickmen);
        Runner.Run(20f);
        Assert.False(UIReceiveDrawingScreen.instance.visible);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void GlowingTreesFadeTheCloudsAndTurnTheColoursGoodAndAllOfThemGiveTheRewardStickman()
    {
        Level1Scene.Level1();
        TreeBehavior[] trees = Object.FindObjectsOfType<TreeBehavior>();
        Cloud cloud = Object.FindObjectOfType<Cloud>();
        Material ground = GameObject.Find("Ground").GetComponent<MeshRenderer>().material;
        Assert.Equal(Color.black, ground.color);

        Level1Scene.Leaves(trees[0]);
        Runner.Run(1.5f);
        Assert.Equal(0.5f, ground.color.g, 2);
        Assert.Equal(ground.color, Camera.main.backgroundColor);
        Assert.InRange(cloud.transform.localScale.x, 0.01f, 0.99f);
        Assert.False(UIReceiveDrawingScreen.instance.visible);

        Level1Scene.Leaves(trees[1]);
        Runner.Run(1.5f);
        Assert.Equal(Color.green, ground.color);
        HudScene.Click("Receive Drawing/Keep");
        Assert.Contains("Treebeard", SaveGameManager.instance.saveData.collectedSecretStickmen);
        Runner.Run(1.5f);
        Assert.Equal(Vector3.zero, cloud.transform.localScale);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AllRatsDeadMakeTheLevelSafeAndThePitRatsEndCheersTheNPCsOnlyOnceSafe()
    {
        PuzzleControllerLevel1 level = Level1Scene.Level1();
        List<string> cutscenes = StoryScene.Heard("cutscene"), chef = StoryScene.Heard("chef");
        EnemyRat[] rats = Object.FindObjectsOfType<EnemyRat>();
        // The pit rat's appearance and defeat cutscenes publish these (their messenger instructions).
        Messenger.instance.Publish("pitrat", new Message(level, "appear"));
        Assert.Equal(StickmanVariant.Sad, level.chef.defaultVariant);
        Messenger.instance.Publish("pitrat", new Message(level, "complete"));
        Assert.Equal(StickmanVariant.Sad, level.chef.defaultVariant);
        Assert.Null(level.finalCheckPoint.levelReload);

        CreatureScene.Slash(rats[0], 10f);
        Assert.True(level.farmer.speechTrigger.ignore);
        CreatureScene.Slash(rats[1], 10f);
        Assert.Equal(new[] { "Level1SafeCutscene" }, cutscenes);
        Assert.False(level.farmer.speechTrigger.ignore);
        Assert.True(level.miner.speechTrigger.useIdleText);

        Messenger.instance.Publish("pitrat", new Message(level, "complete"));
        Assert.Equal(StickmanVariant.Happy, level.chef.defaultVariant);
        Assert.StartsWith("THANKS", Level1Scene.Said(level.farmer));
        Runner.Run(1f);
        Assert.Equal(new[] { "hearts" }, chef);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheFarmerAtHisTreeWaitsForItToGlowThenPoursAndTheTreeGrowsStrongerAgainstInk()
    {
        PuzzleControllerLevel1 level = Level1Scene.Level1();
        FarmerTree farmerTree = Level1Scene.FarmerTree(level.farmer);
        Animator can = new GameObject("Watering Can").AddComponent<WateringCan>().gameObject.AddComponent<Animator>();
        Runner.Frame();

        level.farmer.transform.position = farmerTree.transform.position;
        Runner.Run(3f);
        Assert.False(can.GetCurrentAnimatorStateInfo(0).IsName("WateringCan_Pour"));

        Level1Scene.Leaves(farmerTree.GetComponentInChildren<TreeBehavior>());
        Runner.Run(3.5f);
        Assert.True(can.GetCurrentAnimatorStateInfo(0).IsName("WateringCan_Pour"));
        Assert.Equal("BE CAREFUL!", Level1Scene.Said(level.chef));
        Assert.True(MainCamera.instance.inCutscene);
        Runner.Run(3.5f);
        Assert.Equal(new Vector3(3f, 4f, 3f), farmerTree.transform.localScale);
        Assert.Equal(6f, farmerTree.inkDestroy.damage);
        Assert.Equal(StickmanAction.Walking, level.farmer.currentAction);
        Runner.Run(1.5f);
        Assert.False(MainCamera.instance.inCutscene);
        Assert.Empty(GameStart.Exceptions);
    }
}
