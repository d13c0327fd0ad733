using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class LiquidsTests
{
    public LiquidsTests()
    {
        GameStart.UseOwnDataFolder("LiquidsTests");
    }

    // Water pool and ice on the left, ink top right, lava bottom right; a water, an ink and a lava patch over them.
    static Liquids Level(Texture2D art)
    {
        LiquidsScene.Paint(art, -24f, -8f, -8f, 8f, LiquidsScene.Water);
        LiquidsScene.Paint(art, -24f, 16f, -8f, 24f, LiquidsScene.Ice);
        LiquidsScene.Paint(art, 8f, 8f, 24f, 24f, LiquidsScene.Ink);
        LiquidsScene.Paint(art, 8f, -24f, 24f, -8f, LiquidsScene.Lava);
        return LiquidsScene.Build(art,
            new LiquidsScene.Patch(typeof(WaterPatch), LiquidType.Water, -32f, -32f, 0f, 32f),
            new LiquidsScene.Patch(typeof(InkPatch), LiquidType.Ink, 0f, 0f, 32f, 32f),
            new LiquidsScene.Patch(typeof(LavaPatch), LiquidType.Lava, 0f, -32f, 32f, 0f));
    }

    [Fact]
    public void PatchesReadTheLevelsMasksAndTellTheLiquidsApart()
    {
        Runner.Reset();
        Liquids liquids = Level(LiquidsScene.Art());

        Assert.False(liquids.IsWater(new Vector3(-16f, 0f, 0f)));
        Runner.Run(1.2f);

        Assert.True(liquids.IsWater(new Vector3(-16f, 0f, 0f)));
        Assert.False(liquids.IsWater(new Vector3(-4f, 0f, 0f)));
        Assert.True(liquids.IsIce(new Vector3(-16f, 0f, 20f)));
        Assert.False(liquids.IsWater(new Vector3(-16f, 0f, 20f)));
        Assert.True(liquids.IsInk(new Vector3(16f, 0f, 16f)));
        Assert.False(liquids.IsInk(new Vector3(16f, 0f, -16f)));
        Assert.True(liquids.IsLava(new Vector3(16f, 0f, -16f)));
        Assert.False(liquids.IsLava(new Vector3(16f, 0f, 16f)));
        Assert.True(liquids.IsAdjacentToWater(new Vector3(-2f, 0f, 0f), 8f));
        Assert.False(liquids.IsAdjacentToWater(new Vector3(-2f, 0f, 0f), 4f));
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ACreatureThatWalksIntoWaterIsPushedBackOut()
    {
        Runner.Reset();
        Liquids liquids = Level(LiquidsScene.Art());
        Runner.Run(1.2f);
        GameObject bush = new GameObject("Bushling");
        bush.SetActive(false);
        bush.transform.position = new Vector3(-21f, 0f, 0f);
        bush.AddComponent<BoxCollider>();
        bush.AddComponent<Animator>();
        Bushling bushling = bush.AddComponent<Bushling>();
        bush.SetActive(true);

        Runner.Run(0.1f);

        Vector3 position = bushling.transform.position;
        Assert.False(liquids.IsWater(position));
        Assert.InRange(position.x, -27f, -24f);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ABoundsUpdateRereadsTheMasksAfterTheDelayAsked()
    {
        Runner.Reset();
        Texture2D art = LiquidsScene.Art();
        Liquids liquids = Level(art);
        Runner.Run(1.2f);
        Vector3 pond = new Vector3(-28f, 0f, -28f);
        LiquidsScene.Paint(art, -30f, -30f, -26f, -26f, LiquidsScene.Water);

        liquids.RequestBoundsUpdate(0.5f);
        Runner.Run(0.4f);
        Assert.False(liquids.IsWater(pond));
        Runner.Run(0.2f);
        Assert.True(liquids.IsWater(pond));
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheInkSpillsSpreadsAndRisesOnItsTimers()
    {
        Runner.Reset();
        GameObject root = new GameObject("RisingInk");
        root.SetActive(false);
        root.AddComponent<ParticleSystem>();
        GameObject ink = new GameObject("InkCollider");
        ink.transform.SetParent(root.transform, false);
        MeshCollider spreading = ink.AddComponent<MeshCollider>();
        BoxCollider risen = ink.AddComponent<BoxCollider>();
        risen.enabled = false;
        new GameObject("Trigger").AddComponent<PlayerTrigger>().transform.SetParent(root.transform, false);
        RisingInk rising = root.AddComponent<RisingInk>();
        rising.inkCollider = ink;
        rising.spillDelay = 1f;
        rising.riseDelay = 2f;
        rising.riseSpeed = 1f;
        root.SetActive(true);

        Runner.Run(0.9f);
        Assert.False(rising.particleSystem.emission.enabled);
        Runner.Run(0.2f);
        Assert.True(rising.particleSystem.isPlaying && rising.particleSystem.emission.enabled);
        Runner.Run(2f);
        Assert.InRange(ink.transform.localScale.x, 10f, 10.6f);
        Assert.True(risen.enabled && !spreading.enabled);
        Runner.Run(2f);
        Assert.InRange(root.transform.position.y, 1.8f, 2.1f);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheCaveInRaisesItsPlaneOnItsMessage()
    {
        Runner.Reset();
        new GameObject("Messenger").AddComponent<Messenger>();
        GameObject cave = new GameObject("CaveIn");
        cave.SetActive(false);
        cave.AddComponent<AudioSource>();
        Collider collider = cave.AddComponent<BoxCollider>();
        ParticleSystem dust = cave.AddComponent<ParticleSystem>();
        CaveIn caveIn = cave.AddComponent<CaveIn>();
        caveIn.collisionPlane = new GameObject("Plane");
        caveIn.particleSystems = new[] { dust };
        cave.SetActive(true);
        Runner.Run(1f);
        Assert.False(collider.enabled);

        Messenger.instance.Publish("cavein", new Message(this));
        Runner.Run(0.4f);
        Assert.True(collider.enabled && dust.isPlaying);
        Assert.Equal(0f, caveIn.collisionPlane.transform.position.y);
        Runner.Run(3f);
        Assert.InRange(caveIn.collisionPlane.transform.position.y, 15f, 15.2f);
        Assert.True(dust.isPaused && !caveIn.cavingIn);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void BubblesAppearOnlyOnWaterAndGoBackToThePool()
    {
        Runner.Reset();
        Liquids liquids = Level(LiquidsScene.Art());
        Runner.Run(1.2f);
        GameObject prefab = new GameObject("SwampBubble");
        prefab.SetActive(false);
        prefab.AddComponent<SwampBubble>().lifetime = 0.5f;
        BubbleManager dry = Bubbles(prefab, new Vector3(-4f, 0f, -28f));
        Vector3[] pool = { new Vector3(-16f, 0f, 0f), new Vector3(-12f, 0f, 4f) };
        BubbleManager swamp = Bubbles(prefab, pool[0], new Vector3(-4f, 0f, -28f), pool[1], new Vector3(16f, 0f, -16f));

        var seen = new System.Collections.Generic.HashSet<SwampBubble>();
        int spawns = 0;
        bool wasActive = false;
        for (int frame = 0; frame < 600; frame++)
        {
            Runner.Frame();
            foreach (SwampBubble bubble in Object.FindObjectsOfType<SwampBubble>())
            {
                seen.Add(bubble);
                Assert.Contains(bubble.transform.position, pool);
            }
            bool active = Object.FindObjectsOfType<SwampBubble>().Length > 0;
            if (active && !wasActive)
                spawns++;
            wasActive = active;
        }
        // Half the points are dry: they are dropped, and the bubbles come half as often.
        Assert.InRange(spawns, 5, 6);
        Assert.Single(seen);
        Assert.True(swamp.gameObject.activeSelf);
        Assert.False(dry.gameObject.activeSelf);
        Assert.Empty(GameStart.Exceptions);
    }

    static BubbleManager Bubbles(GameObject prefab, params Vector3[] positions)
    {
        BubbleManager bubbles = new GameObject("BubbleManager").AddComponent<BubbleManager>();
        bubbles.positions = positions;
        bubbles.bubblePrefab = prefab.GetComponent<SwampBubble>();
        return bubbles;
    }
}
