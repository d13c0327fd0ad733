using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class LiquidActorTests
{
    public LiquidActorTests()
    {
        GameStart.UseOwnDataFolder("LiquidActorTests");
    }

    // A level with the player (a saved stickman drawing, its ink-hurt particles), the camera as the level's inspector
    // sets it, and, when asked, its liquids: a water pool on the left, ink top right, lava bottom right. The level
    // places the player 7 units above its start; it is put down on the ground (the stand-in has no gravity).
    static Player Level(bool liquids)
    {
        Runner.Reset();
        GameStart.Boot();
        SaveGameManager.instance.SaveDrawing(DrawingScene.StickmanData(2), 0);
        Player player = DrawingScene.Stickman<Player>(-2f);
        player.gameObject.tag = "Player";
        GameHost.Scenes.Child<ParticleSystem>("Ink Hurt", player.transform);
        DrawingScene.Build();
        MainCamera.instance.zMod = -130;
        MainCamera.instance.baseOffset = -20;
        if (liquids)
        {
            Texture2D art = LiquidsScene.Art();
            LiquidsScene.Paint(art, -24f, -8f, -8f, 8f, LiquidsScene.Water);
            LiquidsScene.Paint(art, 8f, 8f, 24f, 24f, LiquidsScene.Ink);
            LiquidsScene.Paint(art, 8f, -24f, 24f, -8f, LiquidsScene.Lava);
            LiquidsScene.Patches(art,
                new LiquidsScene.Patch(typeof(WaterPatch), LiquidType.Water, -32f, -32f, 0f, 32f),
                new LiquidsScene.Patch(typeof(InkPatch), LiquidType.Ink, 0f, 0f, 32f, 32f),
                new LiquidsScene.Patch(typeof(LavaPatch), LiquidType.Lava, 0f, -32f, 32f, 0f));
        }
        Runner.Run(1.2f);
        player.transform.position = new Vector3(-2f, 0f, 0f);
        Runner.Frame();
        return player;
    }

    [Fact]
    public void APlayerWhoWalksIntoWaterIsPushedBackOutAndStops()
    {
        Player player = Level(true);
        Assert.True(player.stickman);

        player.WalkToPoint(new Vector2(-16f, 0f));
        Runner.Run(1f);
        Vector3 stopped = player.transform.position;
        Runner.Run(0.5f);

        Assert.False(Liquids.instance.IsWater(stopped));
        Assert.InRange(stopped.x, -8.5f, -6f);
        Assert.False(player.movingTowardTarget);
        Assert.Equal(stopped, player.transform.position);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void InkInksACreatureAndHurtsAndSlowsThePlayerAndLavaBurns()
    {
        Player player = Level(true);
        Cockroach roach = Roach(16f, 16f), dry = Roach(4f, 20f);
        Runner.Frame();
        // As the creatures that check the liquids do each update (Bushling, ColorBuddy).
        Liquids.instance.CheckCollision(roach);
        Liquids.instance.CheckCollision(dry);
        Assert.Equal(CreatureAction.Dying, roach.currentAction);
        Runner.Run(2.2f);
        Assert.True(roach == null);
        Assert.True(dry != null && dry.currentAction != CreatureAction.Dying);

        float full = player.health;
        player.transform.position = new Vector3(16f, 0f, 18f);
        Runner.Run(0.1f);
        Assert.Equal(full - 0.5f, player.health);
        Assert.True(player.inInk && player.speedMod < 1f);
        Assert.True(player.GetComponentInChildren<ParticleSystem>().isPlaying);

        player.transform.position = new Vector3(16f, 0f, -14f);
        Runner.Run(0.6f);
        Assert.Equal(full - 1.5f, player.health);

        Assert.Empty(GameStart.Exceptions);
    }

    static Cockroach Roach(float x, float z)
    {
        GameObject go = new GameObject("Cockroach");
        go.SetActive(false);
        go.transform.position = new Vector3(x, 0f, z);
        go.AddComponent<BoxCollider>();
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        GameHost.Scenes.Child<ParticleSystem>("Ink Hurt", go.transform);
        Cockroach roach = go.AddComponent<Cockroach>();
        go.SetActive(true);
        return roach;
    }

    [Fact]
    public void TheRisingInkHurtsThePlayerItReaches()
    {
        Player player = Level(false);
        float full = player.health;
        GameObject root = new GameObject("RisingInk");
        root.SetActive(false);
        root.AddComponent<ParticleSystem>();
        GameObject ink = new GameObject("InkCollider");
        ink.transform.SetParent(root.transform, false);
        ink.AddComponent<MeshCollider>();
        ink.AddComponent<BoxCollider>().enabled = false;
        PlayerTrigger trigger = GameHost.Scenes.Child<PlayerTrigger>("Trigger", root.transform);
        BoxCollider box = trigger.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(20f, 2f, 20f);
        RisingInk rising = root.AddComponent<RisingInk>();
        rising.inkCollider = ink;
        rising.spillDelay = 0.1f;
        rising.riseDelay = 0.1f;
        rising.riseSpeed = 5f;
        root.transform.position = new Vector3(-2f, -10f, 0f);
        root.SetActive(true);

        Runner.Run(0.5f);
        Assert.Equal(full, player.health);
        Runner.Run(2f);
        Assert.Equal(full - 0.125f, player.health);
        Assert.Empty(GameStart.Exceptions);
    }
}
