using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class Level3And8Tests
{
    public Level3And8Tests()
    {
        GameStart.UseOwnDataFolder("Level3And8Tests");
    }

    [Fact]
    public void TheEvilFriendPullsTheLeversForBatsThenSendsAVatRatUpTheElevator()
    {
        Runner.Reset();
        PuzzleControllerLevel3Bottom puzzle = Level3And8Scene.Lab();
        Elevator elevator = Level3And8Scene.elevator;

        // First the friend pulls lever 2: the monitors show a bat, which flies up out of the vat before it fights.
        Runner.Run(3.5f);
        Assert.True(puzzle.controlPanel.StandInIsTriggerSet("Lever2"));
        Assert.True(puzzle.monitors.StandInIsTriggerSet("Bat"));
        Runner.Run(3f);
        EnemyVatBat bat = Object.FindObjectOfType<EnemyVatBat>();
        Assert.False(bat.GetComponent<EnemyBat>().enabled);
        Runner.Run(2f);
        Assert.True(bat.GetComponent<EnemyBat>().enabled);

        // A second bat, then (two being the most) lever 1: a rat walks from the vat onto the elevator.
        for (int i = 0; i < 1800 && elevator.newCarriedEnemy == null; i++)
        {
            Runner.Frame();
        }
        Assert.True(puzzle.controlPanel.StandInIsTriggerSet("Lever1"));
        EnemyVatRat rat = elevator.newCarriedEnemy.GetComponent<EnemyVatRat>();
        Assert.Equal(2, Object.FindObjectsOfType<EnemyBat>().Length);

        // The friend presses the button: the elevator carries the rat up and lets it off to fight.
        Runner.Run(5f);
        Assert.True(puzzle.controlPanel.StandInIsTriggerSet("Button"));
        Assert.Equal(10f, rat.transform.position.y, 3);
        Assert.True(rat.GetComponent<EnemyRat>().enabled);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheDrillCartRidesItsTracksIntoTheWallWhichStopsTheLabAndBreaks()
    {
        Runner.Reset();
        PuzzleControllerLevel3Bottom puzzle = Level3And8Scene.Lab();
        DrillCart cart = Level3And8Scene.Drill(50f, 55f, 60f, 65f);
        DrillDestroyZone zone = Level3And8Scene.Wall(60f);
        List<string> drill = StoryScene.Heard("drill");
        Runner.Run(6f);
        EnemyVatBat bat = Object.FindObjectOfType<EnemyVatBat>();

        cart.moveTrigger = true; // as the launcher's button sets it on the carts near it
        Runner.Run(1.5f);
        Assert.True(cart.slow);
        Assert.Equal(new[] { "wall" }, drill);
        Assert.False(puzzle.enabled);
        Assert.True(bat == null);

        // The drill grinds through the wall for destroyTime, then the wall breaks and the cart rides to the track's end.
        Runner.Run(5f);
        Assert.False(zone.wall.transform.Find("Whole").gameObject.activeSelf);
        Assert.True(zone.wall.transform.Find("Rubble").gameObject.activeSelf);
        Runner.Run(3f);
        Assert.Equal(65f, cart.transform.position.x, 3);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ThreeIntimidatorsKilledBeforeTheMetalTreeGlowsGiveTheSecretStickman()
    {
        foreach (bool treeFirst in new[] { true, false })
        {
            Runner.Reset();
            HudScene.Build();
            new GameObject("PuzzleControllerLevel3Middle").AddComponent<PuzzleControllerLevel3Middle>().easterEgg =
                new TextAsset("{\"type\":\"Stickman\",\"name\":\"Intimidated\",\"lines\":[]}");
            Runner.Frame();
            if (treeFirst)
            {
                Messenger.instance.Publish("metaltree", new Message(this, "glow"));
            }
            // Each intimidator (an evil bushling with colorBuddyIntimidator) publishes this as it turns good.
            for (int i = 0; i < 3; i++)
            {
                Assert.False(UIReceiveDrawingScreen.instance.visible);
                Messenger.instance.Publish("bushlingevil", new Message(this, "killed"));
            }
            Runner.Run(1f);
            Assert.Equal(!treeFirst, UIReceiveDrawingScreen.instance.visible);
        }
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void FreeingTheFiveCagedNPCsBringsDownTheDragonsAndBeatingThemEndsTheLevel()
    {
        Runner.Reset();
        GameStart.Boot();
        StoryScene.Build();
        List<string> piranha = StoryScene.Heard("piranha");
        List<string> won = StoryScene.Heard("level8");
        GameObject go = new GameObject("Level8PuzzleController");
        Level8PuzzleController puzzle = go.AddComponent<Level8PuzzleController>();
        puzzle.dragons = new EnemyRedDragon[5];
        for (int i = 0; i < 5; i++)
        {
            puzzle.dragons[i] = CreatureScene.Enemy<EnemyRedDragon>(100f + 10f * i);
            puzzle.dragons[i].gameObject.SetActive(false);
        }
        CutsceneInstruction descend = StoryScene.Instruction(CutsceneInstructionType.None);
        EventDelegate.Add(descend.callMethods, puzzle.DragonsDescend);
        puzzle.dragonsEnterCutscene = StoryScene.Cutscene("DragonsEnter", false, descend);
        puzzle.dragonsDefeatedCutscene = StoryScene.Cutscene("DragonsDefeated", false, StoryScene.Publish("level8", "won"));
        Runner.Frame();

        // Each cage publishes its NPC freed; the last NPC's cinematic still plays when it does.
        for (int i = 0; i < 5; i++)
        {
            Assert.Empty(piranha);
            if (i == 4)
            {
                StoryScene.cutscenes.StartCutscene(StoryScene.Cutscene("Freed", false,
                    StoryScene.Camera(CameraCutsceneAction.Start, new Vector3(10, 0, 0)), StoryScene.Camera(CameraCutsceneAction.End, Vector3.zero)));
            }
            Messenger.instance.Publish("npc", new Message(this, "freed"));
        }
        Runner.Frame();
        Assert.Equal(new[] { "kill" }, piranha);
        Assert.False(puzzle.dragons[4].gameObject.activeSelf);

        // The dragons fly down from the sky and cannot be hurt until they land.
        EnemyRedDragon dragon = puzzle.dragons[4];
        for (int i = 0; i < 600 && !dragon.gameObject.activeSelf; i++)
        {
            Runner.Frame();
        }
        Assert.True(dragon.transform.position.y > 10f);
        Assert.False(dragon.Hurt(10f));
        Runner.Run(2.5f);
        Assert.Equal(new Vector3(140f, 0f, 0f), dragon.transform.position);

        for (int i = 0; i < 5; i++)
        {
            Assert.Empty(won);
            puzzle.dragons[i].Hurt(10f);
            Runner.Frame();
        }
        Runner.Run(1f);
        Assert.Equal(new[] { "won" }, won);
        Assert.Empty(GameStart.Exceptions);
    }
}
