using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class LevelHelperTests
{
    public LevelHelperTests()
    {
        GameStart.UseOwnDataFolder("LevelHelperTests");
    }

    // The level's story objects (Messenger, DLCManager, the player at the origin), then a switched-off level root
    // that the test fills and switches on, as a scene loads.
    static Transform Level()
    {
        SaveGameManager.instance.saveData = new SaveData();
        SaveGameManager.instance.purchaseData = new PurchaseData();
        StoryScene.Build();
        GameObject level = new GameObject("Level");
        level.SetActive(false);
        return level.transform;
    }

    static T Add<T>(string name, Transform parent, Vector3 position) where T : Component
    {
        T component = GameHost.Scenes.Child<T>(name, parent);
        component.transform.position = position;
        return component;
    }

    static void MovePlayer(Vector3 position)
    {
        StoryScene.player.transform.position = position;
        Runner.Run(0.1f);
    }

    [Fact]
    public void OnStartHelpersKeepOrRemoveTheirObjectsByTheSave()
    {
        Runner.Reset();
        Transform level = Level();
        SaveGameManager.instance.saveData.collectedPencils.Add(DrawingType.Key);
        GameObject destroyed = Add<DestroyOnStart>("DestroyOnStart", level, Vector3.zero).gameObject;
        GameObject disabled = Add<DisableOnStart>("DisableOnStart", level, Vector3.zero).gameObject;
        GameObject storeOnly = Add<DestroyOnStoreBuild>("DestroyOnStoreBuild", level, Vector3.zero).gameObject;
        GameObject fullGameAd = Add<DestroyIfFullGame>("BuyFullGame", level, Vector3.zero).gameObject;
        DestroyIfPencilCollected keyBlock = Add<DestroyIfPencilCollected>("KeyBlock", level, Vector3.zero);
        keyBlock.type = DrawingType.Key;
        DestroyIfPencilCollected swordHint = Add<DestroyIfPencilCollected>("SwordHint", level, Vector3.zero);
        swordHint.type = DrawingType.Sword;
        swordHint.ifNotCollected = true;
        DestroyIfPencilCollected keyHint = Add<DestroyIfPencilCollected>("KeyHint", level, Vector3.zero);
        keyHint.type = DrawingType.Key;
        keyHint.ifNotCollected = true;
        Terrain ground = Add<Terrain>("Terrain", level, new Vector3(3f, 7f, 2f));
        ground.gameObject.AddComponent<MeshRenderer>();
        CastleLevel castle = Add<CastleLevel>("Castle", level, Vector3.zero);
        castle.level = 6;
        castle.castleObjects = new GameObjectArray[8];
        for (int i = 0; i < castle.castleObjects.Length; i++)
        {
            castle.castleObjects[i] = new GameObjectArray { objects = new[] { new GameObject("Floor " + i) } };
        }
        GameObject floor5 = castle.castleObjects[5].objects[0];
        GameObject floor6 = castle.castleObjects[6].objects[0];
        level.gameObject.SetActive(true);
        Runner.Frame();

        Assert.True(destroyed == null);
        Assert.False(disabled.activeSelf);
        Assert.True(storeOnly == null);
        Assert.True(fullGameAd == null);
        Assert.True(keyBlock == null);
        Assert.True(swordHint == null);
        Assert.False(keyHint == null);
        Assert.False(ground.GetComponent<Renderer>().enabled);
        Assert.Equal(new Vector3(3f, 0f, 2f), ground.transform.position);
        Assert.False(floor5 == null);
        Assert.True(floor6 == null);

        // Without the full game, the offer stays.
        SaveGameManager.instance.purchaseData.fullGameUnlocked = false;
        GameObject offer = new GameObject("BuyFullGame", typeof(DestroyIfFullGame));
        Runner.Frame();
        Assert.False(offer == null);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void MessagesAndTriggersDestroyDisableAndToggle()
    {
        Runner.Reset();
        Transform level = Level();
        GameObject boulder = Add<DestroySelfOnMessage>("Boulder", level, Vector3.zero).gameObject;
        DisableSelfOnMessage gate = Add<DisableSelfOnMessage>("Gate", level, Vector3.zero);
        gate.objectName = "gate1";

        DestroyObjectWithTag pit = Add<DestroyObjectWithTag>("Pit", level, new Vector3(20f, 0f, 0f));
        pit.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        pit.tagToDestroy = "Enemy";
        pit.oneShot = true;
        GameObject enemy = Add<BoxCollider>("Rat", level, new Vector3(0f, 0f, 30f)).gameObject;
        enemy.tag = "Enemy";

        DestroyObjectsTrigger collapse = Add<DestroyObjectsTrigger>("Collapse", level, new Vector3(40f, 0f, 0f));
        collapse.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        collapse.tagToTrigger = "Player";
        GameObject bridge = new GameObject("Bridge");
        collapse.objectsToDestroy = new[] { bridge };

        TriggerToggleRenderer cave = Add<TriggerToggleRenderer>("Cave", level, new Vector3(60f, 0f, 0f));
        cave.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        cave.visibleOnEnter = true;
        MeshRenderer inside = Add<MeshRenderer>("Inside", level, new Vector3(100f, 0f, 0f));
        GameObject torch = new GameObject("Torch");
        cave.toggleRenderers = new Renderer[] { inside };
        cave.toggleGameObjects = new[] { torch };
        cave.toggleAnimators = new Animator[0];
        cave.toggleNests = new Nest[0];
        level.gameObject.SetActive(true);
        Runner.Frame();

        // A cutscene's messages (MessagePublisher / cutscene instruction) on the "destroy" key.
        MessagePublisher publisher = new GameObject("Publisher").AddComponent<MessagePublisher>();
        publisher.key = "destroy";
        publisher.PublishMessage("Gate");
        publisher.PublishMessage("gate1");
        publisher.PublishMessage("Boulder");
        Runner.Frame();
        Assert.True(boulder == null);
        Assert.False(gate.gameObject.activeSelf);

        enemy.transform.position = new Vector3(20f, 0f, 0f);
        Runner.Run(0.1f);
        Assert.True(enemy == null);
        Assert.True(pit == null);

        MovePlayer(new Vector3(40f, 0f, 0f));
        Assert.True(bridge == null);
        Assert.True(collapse == null);

        Assert.False(inside.enabled);
        MovePlayer(new Vector3(60f, 0f, 0f));
        Assert.True(inside.enabled);
        Assert.True(torch.activeSelf);
        MovePlayer(new Vector3(0f, 0f, 0f));
        Assert.False(inside.enabled);
        Assert.False(torch.activeSelf);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void FollowersFadersLocksAndStrobesMoveWithTheLevel()
    {
        Runner.Reset();
        Transform level = Level();
        GameObject a = new GameObject("A");
        GameObject b = new GameObject("B");
        b.transform.position = new Vector3(10f, 4f, 0f);
        GroupFollower group = Add<GroupFollower>("Group", level, Vector3.zero);
        group.follow = new[] { a, b };

        FadeByPlayerPos wall = Add<FadeByPlayerPos>("Wall", level, new Vector3(0f, 0f, 10f));
        wall.disabledRenderers = new List<Renderer>();
        MeshRenderer wallRenderer = wall.gameObject.AddComponent<MeshRenderer>();
        wallRenderer.sharedMaterial = new Material(Shader.Find("Transparent/Diffuse"));

        LockPosition locked = Add<LockPosition>("Locked", level, new Vector3(5f, 5f, 5f));
        locked.locked = true;

        StrobeLight strobe = Add<StrobeLight>("Alarm", level, Vector3.zero);
        strobe.gameObject.AddComponent<Light>();
        Light lamp = Add<Light>("Lamp", level, Vector3.zero);
        strobe.disableLights = new[] { lamp };
        level.gameObject.SetActive(true);
        Runner.Run(1f);

        Assert.Equal(new Vector3(5f, 2f, 0f), group.transform.position);
        Object.Destroy(a);
        Runner.Run(0.1f);
        Assert.Equal(b.transform.position, group.transform.position);

        // The player 10 units in front of a wall 40 units from opaque: the wall fades to its lowest alpha.
        Assert.Equal(0.33f, wallRenderer.material.color.a);

        locked.transform.position = new Vector3(0f, 0f, 0f);
        Runner.Frame();
        Assert.Equal(new Vector3(5f, 5f, 5f), locked.transform.position);

        strobe.StobeOn();
        Runner.Run(0.4f);
        Assert.InRange(strobe.GetComponent<Light>().intensity, 0.2f, 0.99f);
        Runner.Run(3f);
        Assert.False(lamp.gameObject.activeSelf);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ParticlesStartPresimulatedAndFollowMovement()
    {
        Runner.Reset();
        Transform level = Level();
        ParticleGroup burst = Add<ParticleGroup>("Burst", level, Vector3.zero);
        ParticleSystem spark = Add<ParticleSystem>("Spark", burst.transform, Vector3.zero);
        ParticleSystem smoke = Add<ParticleSystem>("Smoke", burst.transform, Vector3.zero);
        spark.Stop();
        smoke.Stop();

        ParticleSystem snow = Add<ParticleSystem>("Snow", level, Vector3.zero);
        snow.gameObject.AddComponent<ParticlePresimulate>().time = 12f;
        ParticleSystem embers = Add<ParticleSystem>("Embers", level, Vector3.zero);
        embers.gameObject.AddComponent<ParticleRandomStart>().timeRange = new Vector2(2f, 3f);

        ParticleSystem dust = Add<ParticleSystem>("Dust", level, Vector3.zero);
        dust.gameObject.AddComponent<ParticlesOnMove>();

        ParticleTrail pen = Add<ParticleTrail>("Pen", level, Vector3.zero);
        ParticleSystem ink = Add<ParticleSystem>("Ink", pen.transform, Vector3.zero);
        AudioSource scratch = pen.gameObject.AddComponent<AudioSource>();
        scratch.loop = true;
        scratch.clip = Resources.Load<AudioClip>("Sounds/Drawing");

        ParticleSystem swirl = Add<ParticleSystem>("Swirl", level, Vector3.zero);
        swirl.startRotation = 1f;
        swirl.gameObject.AddComponent<RotatingParticleSystem>().speed = 90f;
        level.gameObject.SetActive(true);
        Runner.Frame();

        Assert.False(spark.isPlaying);
        burst.playTrigger = true;
        Runner.Frame();
        Assert.True(spark.isPlaying && smoke.isPlaying);
        Assert.Equal(12f, snow.time);
        Assert.True(snow.isPlaying);
        Assert.InRange(embers.time, 2f, 3f);

        Assert.False(ink.emission.enabled);
        Assert.False(dust.emission.enabled);
        pen.transform.position = new Vector3(1f, 0f, 0f);
        dust.transform.position = new Vector3(1f, 0f, 0f);
        Runner.Frame();
        Assert.True(ink.emission.enabled);
        Assert.True(scratch.isPlaying);
        Assert.True(dust.emission.enabled);
        Runner.Frame();
        Assert.False(ink.emission.enabled);
        Assert.False(scratch.isPlaying);
        Assert.False(dust.emission.enabled);

        Runner.Run(1f);
        float turned = swirl.transform.rotation.eulerAngles.y;
        Assert.InRange(turned, 85f, 100f);
        Assert.Equal(1f + turned / 180f * Mathf.PI, swirl.startRotation, 3);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void LinesUVsAndRenderSettingsAreSetUp()
    {
        Runner.Reset();
        Transform level = Level();
        AnchoredLineRenderer rope = Add<AnchoredLineRenderer>("Rope", level, new Vector3(0f, 10f, 0f));
        LineRenderer ropeLine = rope.GetComponent<LineRenderer>();
        ropeLine.SetVertexCount(2);
        ropeLine.sharedMaterial = new Material(Shader.Find("Rope"));
        rope.target = Add<Transform>("Bucket", level, new Vector3(0f, 4f, 0f));
        rope.adjustMaterial = true;

        // A tail drawn by landmarks: two placed in the scene, one added each time its end moves far enough.
        LocalLineRenderer tail = Add<LocalLineRenderer>("Tail", level, Vector3.zero);
        LineRenderer tailLine = tail.GetComponent<LineRenderer>();
        tailLine.sharedMaterial = new Material(Shader.Find("Tail"));
        Add<Landmark>("Landmark 1", tail.transform, new Vector3(0f, 0f, 0f));
        Add<Landmark>("Landmark 2", tail.transform, new Vector3(5f, 0f, 0f)).id = 1;
        LocalLineInstantiator end = Add<LocalLineInstantiator>("End", tail.transform, new Vector3(5f, 0f, 0f));
        end.local = false;

        GenerateTiledUVQuad wall = Add<GenerateTiledUVQuad>("Wall", level, new Vector3(0f, 0f, 0f));
        wall.transform.localScale = new Vector3(24f, 12f, 1f);
        Mesh quad = new Mesh();
        quad.vertices = new Vector3[4];
        quad.uv = new Vector2[4];
        wall.gameObject.AddComponent<MeshFilter>().sharedMesh = quad;
        MeshRenderer wallRenderer = wall.gameObject.AddComponent<MeshRenderer>();
        wallRenderer.sharedMaterial = new Material(Shader.Find("Wall"));
        wallRenderer.sharedMaterial.mainTexture = new Texture2D(4, 4);

        RenderQueueOffset overlay = Add<RenderQueueOffset>("Overlay", level, Vector3.zero);
        MeshRenderer overlayRenderer = overlay.gameObject.AddComponent<MeshRenderer>();
        overlayRenderer.sharedMaterial = new Material(Shader.Find("Overlay"));
        overlay.offset = 5;
        TextMesh sign = Add<TextMesh>("Sign", level, Vector3.zero);
        sign.gameObject.AddComponent<PlaceholderText>();
        level.gameObject.SetActive(true);
        Runner.Frame();

        Assert.Equal(new Vector3(0f, 10f, 0f), ropeLine.GetPosition(0));
        Assert.Equal(new Vector3(0f, 4f, 0f), ropeLine.GetPosition(1));
        Assert.Equal(new Vector2(6f, 1f), ropeLine.material.GetTextureScale("_MainTex"));

        Assert.Equal(2, tailLine.positionCount);
        Assert.Equal(1.25f, tailLine.sharedMaterial.mainTextureScale.x);
        end.transform.position = new Vector3(12f, 0f, 0f);
        Runner.Frame();
        Assert.Equal(3, tailLine.positionCount);
        Assert.Equal(new Vector3(12f, 0f, 0f), tailLine.GetPosition(2));
        Assert.Equal(2, tail.landmarkObjects[2].GetComponent<Landmark>().id);

        Vector2[] uv = wall.GetComponent<MeshFilter>().mesh.uv;
        Assert.Equal(new Vector2(0.5f, -1f), uv[0]);
        Assert.Equal(new Vector2(-1.5f, 0f), uv[1]);
        Assert.Equal(TextureWrapMode.Repeat, wallRenderer.sharedMaterial.mainTexture.wrapMode);

        Assert.Equal(2005, overlayRenderer.material.renderQueue);
        Assert.Equal(Color.black, sign.color);
        Assert.Empty(GameStart.Exceptions);
    }
}
