using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class LeafRainIceTests
{
    public LeafRainIceTests()
    {
        GameStart.UseOwnDataFolder("LeafRainIceTests");
    }

    static readonly Vector3 West = new Vector3(-16f, 0f, 0f), East = new Vector3(22f, 0f, 0f);

    static Liquids Pond()
    {
        Texture2D art = LiquidsScene.Art();
        LiquidsScene.Paint(art, -12f, -12f, 12f, 12f, LiquidsScene.Water);
        LiquidsScene.Paint(art, 17f, -4f, 24f, 4f, LiquidsScene.Ink);
        PencilScene.Build(art, DrawingType.Ice, DrawingType.Leaf);
        return Liquids.instance;
    }

    static T Thing<T>(string name, Vector3 position, bool rendered = false) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
        if (rendered)
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        T thing = go.AddComponent<T>();
        go.SetActive(true);
        return thing;
    }

    [Fact]
    public void AStrokeOverWaterFreezesItIntoIceThroughTheMask()
    {
        Liquids liquids = Pond();
        Assert.True(liquids.IsWater(Vector3.zero));

        Drawing ice = PencilScene.Draw(PencilScene.Bar.iceButton, West, East);
        Assert.IsType<IceDrawing>(ice);
        Assert.True(ice.completed);
        Runner.Run(3f);

        Assert.True(liquids.IsIce(Vector3.zero));
        Assert.False(liquids.IsWater(Vector3.zero));
        Assert.True(liquids.IsWater(new Vector3(0f, 0f, 9f)));
        Assert.True(ice);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void WhatTheStrokeCrossesFreezesCreaturesThawAndInkSteams()
    {
        Pond();
        Bushling creature = Thing<Bushling>("Bushling", new Vector3(14f, 0f, 0f));
        creature.gameObject.AddComponent<IceableCreatureBounds>();
        IceableFade fade = Thing<IceableFade>("Icicle", new Vector3(-8f, 0f, 0f), true);
        IceableBounds aside = Thing<IceableBounds>("Aside", new Vector3(0f, 0f, 20f));

        GameObject fall = new GameObject("Waterfall");
        fall.SetActive(false);
        IceableWaterfall waterfall = fall.AddComponent<IceableWaterfall>();
        waterfall.iceable = Thing<IceableBounds>("Fall", new Vector3(-14f, 0f, 0f));
        waterfall.waterFallRenderer = GameHost.Scenes.Child<LineRenderer>("Water", fall.transform);
        waterfall.iceFallRenderer = GameHost.Scenes.Child<LineRenderer>("Ice", fall.transform);
        waterfall.spring = GameHost.Scenes.Child<Animator>("Spring", fall.transform);
        waterfall.waterSound = GameHost.Scenes.Child<AudioSource>("Sound", fall.transform);
        waterfall.pond = new GameObject("Frozen Pond");
        waterfall.cutsceneTrigger = new GameObject("Cutscene Trigger");
        waterfall.pond.SetActive(false);
        waterfall.cutsceneTrigger.SetActive(false);
        fall.SetActive(true);

        Drawing ice = PencilScene.Draw(PencilScene.Bar.iceButton, West, East);
        Assert.Equal(CreatureAction.Frozen, creature.currentAction);
        Assert.InRange(ice.transform.childCount, 2, 5);
        Assert.False(aside.iced);
        Runner.Run(2.5f);

        Assert.True(fade == null);
        Assert.True(waterfall.pond.activeSelf && waterfall.cutsceneTrigger.activeSelf);
        Assert.True(waterfall.spring.StandInIsTriggerSet("Freeze"));
        Assert.False(waterfall.waterFallRenderer.enabled);
        Assert.Equal(0, ice.transform.childCount);
        Assert.Equal(CreatureAction.Frozen, creature.currentAction);
        Runner.Run(3f);
        Assert.NotEqual(CreatureAction.Frozen, creature.currentAction);
        Assert.Empty(GameStart.Exceptions);
    }

    // A tree as a level holds it: the body (tagged TreeBody) with its trunk collider on the Trees layer holding
    // TreeBehavior (animator, sound), and the glow under it: a patch of ground drawn on the liquid mask, hidden until lit.
    static TreeBehavior Tree(Vector3 position)
    {
        GameObject body = new GameObject("Tree");
        body.SetActive(false);
        body.tag = "TreeBody";
        body.transform.position = position;
        GameObject trunk = new GameObject("Trunk");
        trunk.layer = LayerConstants.Trees;
        trunk.transform.SetParent(body.transform, false);
        trunk.transform.localPosition = new Vector3(0f, 2f, 0f);
        trunk.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 0.2f);
        trunk.AddComponent<Animator>();
        trunk.AddComponent<AudioSource>();
        TreeBehavior tree = trunk.AddComponent<TreeBehavior>();
        tree.glowSound = Resources.Load<AudioClip>("Sounds/TreeGlow");
        tree.glowComponent = GameHost.Scenes.Child<TreeGlow>("Glow", body.transform);
        GameObject glow = tree.glowComponent.gameObject;
        glow.layer = IceDrawing.liquidMask;
        glow.transform.localPosition = new Vector3(0f, -0.5f, 0f);
        glow.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        Mesh quad = new Mesh();
        quad.vertices = new[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) };
        quad.triangles = new[] { 0, 2, 1, 2, 3, 1 };
        glow.AddComponent<MeshFilter>().sharedMesh = quad;
        glow.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Color")) { color = LiquidsScene.Ground };
        glow.SetActive(false);
        body.SetActive(true);
        return tree;
    }

    // The main camera looking at the trees from the front, 100 units away.
    static void FrontView()
    {
        Camera.main.transform.position = new Vector3(0f, 2f, -100f);
        Camera.main.transform.rotation = Quaternion.identity;
    }

    [Fact]
    public void LeavesDrawnFromATreesTrunkMakeItGlowAndClearTheInkUnderIt()
    {
        Texture2D art = LiquidsScene.Art();
        LiquidsScene.Paint(art, -4f, -4f, 4f, 4f, LiquidsScene.Ink);
        PencilScene.Build(art, DrawingType.Leaf);
        TreeBehavior tree = Tree(Vector3.zero);
        FrontView();
        var glows = new System.Collections.Generic.List<Message>();
        Messenger.instance.Subscribe("tree", glows.Add);
        Runner.Run(1.2f);
        Assert.True(Liquids.instance.IsInk(Vector3.zero));

        PencilScene.Draw(PencilScene.Bar.leafButton, new Vector3(0f, 1.5f, -0.1f), new Vector3(0f, 3.5f, -0.1f), new Vector3(1f, 3.2f, -0.1f));
        Assert.True(tree.leavesOnTrunk && tree.glowing);
        Assert.Equal("glow", Assert.Single(glows).message);
        Assert.Contains(tree.glowSound, AudioLog.played);
        Assert.Single(tree.transform.parent.GetComponentsInChildren<LeafDrawing>());
        Runner.Run(2f);

        Assert.Equal(3f, tree.glowComponent.transform.localScale.x, 2);
        Assert.False(Liquids.instance.IsInk(Vector3.zero));
        Assert.True(Liquids.instance.IsInk(new Vector3(3f, 0f, 3f)));
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void LeavesOffATrunkOrInTheAirDecayAndAnInteractableReactsToALeaf()
    {
        PencilScene.Build(LiquidsScene.Art(), DrawingType.Leaf);
        TreeBehavior tree = Tree(new Vector3(10f, 0f, 0f));
        TreeBehavior gate = Tree(new Vector3(-10f, 0f, 0f));
        gate.transform.parent.tag = "Untagged";
        bool reacted = false;
        GenericInteractable interactable = gate.transform.parent.gameObject.AddComponent<GenericInteractable>();
        interactable.Leaf = new InteractionInstruction { enabled = true, animatorInfo = new AnimatorInstructionInfo { animVarName = "Bloom" } };
        interactable.Leaf.callMethods.Add(new EventDelegate(() => reacted = true));
        FrontView();
        Runner.Run(0.5f);

        UICamera.StandInClick(PencilScene.Bar.leafButton.gameObject);
        Runner.Frame();
        Drawing leaves = DrawingManager.instance.currentDrawing;
        PencilScene.Stroke(new Vector3(10f, 3.5f, -0.1f), new Vector3(11f, 3.5f, -0.1f));
        PencilScene.Stroke(new Vector3(-10f, 3.5f, -0.1f), new Vector3(-9f, 3.5f, -0.1f));
        PencilScene.Stroke(new Vector3(0f, -0.5f, -32f), new Vector3(2f, -0.5f, -32f));
        Assert.Equal(3, leaves.lines.Count);
        UIDrawControls.instance.Complete();
        Runner.Frame();

        Assert.False(tree.glowing || tree.leavesOnTrunk);
        Assert.True(reacted && gate.GetComponent<Animator>().StandInIsTriggerSet("Bloom"));
        Assert.Equal(3, Object.FindObjectsOfType<LeafDrawing>().Length);
        Runner.Run(4f);
        Assert.Empty(Object.FindObjectsOfType<LeafDrawing>());
        Assert.Empty(GameStart.Exceptions);
    }

    static GameObject Rainable(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.layer = LayerConstants.Rainable;
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = new Vector3(2f, 4f, 2f);
        return go;
    }

    [Fact]
    public void ACloudRainsOnWhatIsUnderItGrowingDeadTreesAndDousingAFire()
    {
        PencilScene.Build(LiquidsScene.Art(), DrawingType.Rain);
        DLCManager.instance.isDLC = true;
        TreeBehavior trunk = Tree(new Vector3(0f, 0f, 6f));
        DeadTree tree = trunk.transform.parent.gameObject.AddComponent<DeadTree>();
        GameObject catcher = Rainable("Rain Catcher", new Vector3(0f, 2f, 6f));
        catcher.tag = "Tree";
        catcher.transform.SetParent(tree.transform, true);

        GameObject flower = Rainable("Flower", new Vector3(4f, 2f, 6f));
        GameHost.Scenes.Child<Animator>("Flower Animation", flower.transform);
        flower.AddComponent<RainableAnimationTrigger>().trigger = "Bloom";

        GameObject fire = Rainable("Campfire", new Vector3(-4f, 2f, 6f));
        CampfireTrigger campfire = fire.AddComponent<CampfireTrigger>();
        campfire.animator = GameHost.Scenes.Child<Animator>("Fire", null);
        GenericInteractable interactable = fire.AddComponent<GenericInteractable>();
        interactable.Rain = new InteractionInstruction { enabled = true, animatorInfo = new AnimatorInstructionInfo() };
        interactable.Rain.callMethods.Add(new EventDelegate(campfire, "DouseCampfire"));
        Runner.Run(0.5f);

        RainDrawing rain = (RainDrawing)PencilScene.Draw(PencilScene.Bar.rainButton, new Vector3(-3f, 55f, 0f),
            new Vector3(3f, 55f, 0f), new Vector3(3f, 55f, 2f), new Vector3(-3f, 55f, 2f));
        Assert.True(rain.raining);
        Runner.Run(0.5f);

        Assert.True(tree.hasBeenRained);
        Assert.Contains(tree.puzzleID, SaveGameManager.instance.drawnBelowData.completedPuzzles);
        Assert.True(flower.GetComponentInChildren<Animator>().StandInIsTriggerSet("Bloom"));
        Assert.True(campfire == null && campfire.animator.StandInIsTriggerSet("Rain"));
        Runner.Run(2f);
        Assert.Equal(1.5f, tree.transform.localScale.x, 2);
        Runner.Run(3f);
        Assert.True(rain == null);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ARoomsLeavesAndIceAreSavedOnLeavingAndComeBackOnReturn()
    {
        Pond();
        Tree(new Vector3(20f, 0f, 20f));
        PencilScene.Draw(PencilScene.Bar.iceButton, West, East);
        FrontView();
        Runner.Frame();
        PencilScene.Draw(PencilScene.Bar.leafButton, new Vector3(20f, 1.5f, 19.9f), new Vector3(20f, 3.5f, 19.9f));
        var drawings = new System.Collections.Generic.List<Drawing>(Object.FindObjectsOfType<LeafDrawing>());
        drawings.AddRange(DrawingManager.instance.ice.GetComponentsInChildren<Drawing>());
        DrawnBelowData saved = SaveGameManager.instance.drawnBelowData;
        saved.SaveRoomDrawings("Room5", drawings);
        Assert.Equal(2, saved.roomDrawings["Room5"].Count);

        Liquids liquids = Pond();
        TreeBehavior tree = Tree(new Vector3(20f, 0f, 20f));
        SaveGameManager.instance.drawnBelowData = saved;
        DLCManager.instance.LoadRoomDrawings("Room5");
        Runner.Run(3f);

        Assert.True(tree.glowing && tree.leavesOnTrunk);
        Assert.True(liquids.IsIce(Vector3.zero));
        Assert.True(DrawingManager.instance.currentDrawing == null);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ADotMakesNoRainAndADeadTreeWhosePuzzleIsDoneStartsGrownInTheDLC()
    {
        PencilScene.Build(LiquidsScene.Art(), DrawingType.Rain);
        DLCManager.instance.isDLC = true;
        string puzzle = (DLCManager.instance.currentRoom + "Tree" + new Vector3(0f, 0f, 6f)).ToLowerInvariant();
        SaveGameManager.instance.drawnBelowData.completedPuzzles.Add(puzzle);
        DeadTree tree = Tree(new Vector3(0f, 0f, 6f)).transform.parent.gameObject.AddComponent<DeadTree>();
        Runner.Run(0.5f);
        Assert.True(tree.hasBeenRained);
        Assert.Equal(1.5f, tree.transform.localScale.x, 2);

        RainDrawing rain = (RainDrawing)PencilScene.Draw(PencilScene.Bar.rainButton, new Vector3(0f, 55f, 0f), new Vector3(0.1f, 55f, 0f));
        Assert.False(rain.raining);
        Runner.Run(1.6f);
        Assert.True(rain == null);
        Assert.Equal(1.5f, tree.transform.localScale.x, 2);
        Assert.Empty(GameStart.Exceptions);
    }
}
