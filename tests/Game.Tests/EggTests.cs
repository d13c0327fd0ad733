using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class EggTests
{
    public EggTests()
    {
        GameStart.UseOwnDataFolder("EggTests");
    }

    // The level with the player standing away from the nests (the camera's cinematics need the player).
    static Player Scene()
    {
        DrawingManager manager = WireEggScene.Build();
        Player player = DrawingScene.Stickman<Player>(30);
        player.tag = "Player";
        StickmanDrawing drawing = new GameObject("Ann").AddComponent<StickmanDrawing>();
        drawing.completed = true;
        player.SetStickmanDrawing(drawing);
        GameObject ui = WireEggScene.Inactive("Letterbox", 0, 0);
        Letterbox letterbox = ui.AddComponent<Letterbox>();
        letterbox.black = GameHost.Scenes.Child<UIWidget>("Black", ui.transform);
        ui.SetActive(true);
        Runner.Frame();
        manager.EggShakeSound = Resources.Load<AudioClip>("Sounds/EggShake");
        manager.EggHatchSound = Resources.Load<AudioClip>("Sounds/EggHatch");
        manager.EggRotSound = Resources.Load<AudioClip>("Sounds/EggRot");
        return player;
    }

    // A nest on the ground below the drawn egg: a trigger tagged Nest, its feather where the player waits for the
    // bird, and the point the bird drops the player off.
    static Nest BuildNest(HatchType type, float x)
    {
        GameObject go = WireEggScene.Inactive("Nest", x, -2);
        go.tag = "Nest";
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(4, 3, 6);
        GameHost.Scenes.Child<Animator>("Model", go.transform);
        Nest nest = go.AddComponent<Nest>();
        nest.hatchType = type;
        nest.feather = GameHost.Scenes.Child<Feather>("Feather", go.transform);
        nest.feather.transform.position = new Vector3(x + 8, 0, 0);
        BoxCollider featherBox = nest.feather.gameObject.AddComponent<BoxCollider>();
        featherBox.isTrigger = true;
        featherBox.size = new Vector3(2, 2, 2);
        nest.extraFeathers = new Feather[0];
        nest.dropOff = new GameObject("Drop Off").transform;
        nest.dropOff.position = new Vector3(x - 10, 10, 0);
        go.SetActive(true);
        return nest;
    }

    [Fact]
    public void AnEggInANestShakesHatchesABirdAndTheBirdCarriesThePlayerToTheDropOff()
    {
        Player player = Scene();
        Nest nest = BuildNest(HatchType.Bird, 0);
        EggDrawing egg = WireEggScene.DrawEgg(new Vector3(0, 0, 0), 1.5f);
        Runner.Run(1);
        Assert.True(egg.inNest);
        Assert.True(nest.occupied);
        Assert.Equal(EggState.Shaking, egg.state);

        Runner.Run(6);
        Assert.Contains(AudioLog.played, clip => clip.name == "EggShake");
        Assert.Contains(AudioLog.played, clip => clip.name == "EggHatch");
        Bird bird = Object.FindObjectOfType<Bird>();
        Assert.Same(bird, nest.hatchable);
        Assert.Equal(nest.transform.position + new Vector3(0, 0.8f, 2.5f), bird.transform.position);

        player.transform.position = nest.feather.transform.position;
        Runner.Run(0.5f);
        Assert.True(nest.feather.playerIsPresent);
        Runner.Run(10);
        Assert.False(nest.feather.playerIsPresent);
        Assert.Equal(nest.dropOff.position.x, player.transform.position.x, 1);
        Assert.True(player.transform.position.y > nest.dropOff.position.y);
        Assert.Equal(nest.transform.position + new Vector3(0, 0.8f, 2.5f), bird.transform.position);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AnEggOutsideANestRotsASnakeHoleEatsOneAndADragonEggBurnsItsNest()
    {
        Scene();
        // What the egg lands on reacts to eggs, and the egg still rots off the nest.
        GameObject sign = WireEggScene.Inactive("Egg Sign", 0, -2);
        sign.AddComponent<BoxCollider>().isTrigger = true;
        Animator signAnimator = GameHost.Scenes.Child<Animator>("Sign", sign.transform);
        sign.AddComponent<GenericInteractable>().Egg = new InteractionInstruction { enabled = true, animatorInfo = new AnimatorInstructionInfo { animVarName = "Egged" } };
        sign.SetActive(true);
        EggDrawing rotten = WireEggScene.DrawEgg(new Vector3(0, 0, 0), 1.5f);
        Runner.Run(1);
        Assert.True(signAnimator.StandInIsTriggerSet("Egged"));
        Assert.Equal(EggState.Rotting, rotten.state);
        Assert.Contains(AudioLog.played, clip => clip.name == "EggRot");
        Assert.True(rotten.eggEffectBounds == null);
        Runner.Run(3);
        Assert.True(rotten == null);

        GameObject hole = WireEggScene.Inactive("Snake Hole", -8, -2);
        BoxCollider holeBox = hole.AddComponent<BoxCollider>();
        holeBox.isTrigger = true;
        holeBox.size = new Vector3(4, 3, 6);
        GameHost.Scenes.Child<Animator>("Snake", hole.transform);
        SnakeHole snake = hole.AddComponent<SnakeHole>();
        snake.mouth = hole.transform;
        snake.tintedRenderers = new Renderer[0];
        snake.colors = new[] { Color.green, Color.red };
        hole.SetActive(true);
        EggDrawing eaten = WireEggScene.DrawEgg(new Vector3(-8, 0, 0), 1.5f);
        Runner.Run(1.5f);
        Assert.True(eaten.inSnakeZone);
        Assert.Equal(EggState.Eatting, eaten.state);
        Assert.True(hole.GetComponentInChildren<Animator>().StandInIsTriggerSet("Eat"));
        Runner.Run(4);
        Assert.True(eaten == null);
        Assert.False(MainCamera.instance.preventDrawing);

        SaveGameManager.instance.drawnBelowData.completedPuzzles.Clear();
        Nest nest = BuildNest(HatchType.RedDragon, 8);
        nest.puzzleKey = "dragonNest";
        Animator nestAnimator = nest.GetComponentInChildren<Animator>();
        WireEggScene.DrawEgg(new Vector3(8, 0, 0), 1.5f);
        Runner.Run(1);
        Assert.Contains("dragonNest", SaveGameManager.instance.drawnBelowData.completedPuzzles);
        Runner.Run(6);
        Assert.NotNull(GameObject.Find("RedDragon(Clone)"));
        Assert.True(nestAnimator.StandInIsTriggerSet("Hatch"));
        Assert.True(nest == null);
        Assert.Empty(GameStart.Exceptions);
    }
}
