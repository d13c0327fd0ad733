using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class WireTests
{
    public WireTests()
    {
        GameStart.UseOwnDataFolder("WireTests");
    }

    static List<string> WireMessages()
    {
        List<string> messages = new List<string>();
        Messenger.instance.Subscribe("wire", m => messages.Add(m.message));
        return messages;
    }

    static TrackPiece Track(string name, float x, TrackType type = TrackType.Normal)
    {
        TrackPiece piece = new GameObject(name).AddComponent<TrackPiece>();
        piece.transform.position = new Vector3(x, -3, 0);
        piece.trackType = type;
        return piece;
    }

    static void Join(TrackPiece piece, params TrackPiece[] neighbours)
    {
        piece.connectedTracks = neighbours;
    }

    // A powered prop with its input power box, red and green lights and animator, used with the key.
    static T Machine<T>(PowerType type, float x) where T : PoweredInteractable
    {
        GameObject go = WireEggScene.Inactive(typeof(T).Name, x, 0);
        GameHost.Scenes.Child<Animator>("Model", go.transform);
        T machine = go.AddComponent<T>();
        machine.supportedToolTypes.Add(ToolType.Key);
        machine.powerBoxes = new Wireable[] { WireEggScene.Box<Wireable>("Power Box", type, true, x, 0, go.transform) };
        machine.redLight = new GameObject("Red");
        machine.redLight.transform.parent = go.transform;
        machine.greenLight = new GameObject("Green");
        machine.greenLight.transform.parent = go.transform;
        go.SetActive(true);
        return machine;
    }

    static GameObject Arrow(Transform converter)
    {
        MeshRenderer arrow = GameHost.Scenes.Child<MeshRenderer>("Arrow", converter);
        arrow.sharedMaterial = new Material(Shader.Find("Unlit/Color"));
        return arrow.gameObject;
    }

    static DrillCart Cart(float x)
    {
        GameObject go = WireEggScene.Inactive("Drill Cart", x, -3);
        GameHost.Scenes.Child<Animator>("Model", go.transform);
        DrillCart cart = go.AddComponent<DrillCart>();
        go.SetActive(true);
        return cart;
    }

    [Fact]
    public void AWireFromASourceToALauncherPowersItAndTheKeySendsTheCartAlongTheTrack()
    {
        WireEggScene.Build();
        List<string> messages = WireMessages();
        WireEggScene.Box<Wireable>("Source", PowerType.Blue, false, -6, 0);
        InteractLauncher launcher = Machine<InteractLauncher>(PowerType.Blue, 6);
        TrackPiece start = Track("Launch Track", 6, TrackType.Launcher);
        TrackPiece middle = Track("Track", 10);
        TrackPiece end = Track("Track End", 14);
        Join(start, middle);
        Join(middle, start, end);
        Join(end, middle);
        DrillCart cart = Cart(6);
        Runner.Frame();
        Assert.False(launcher.powered);

        WireDrawing wire = WireEggScene.DrawWire(new Vector3(-6, 0, 0), new Vector3(6, 0, 0));
        Runner.Run(0.5f);

        Assert.Contains("complete", messages);
        Assert.Equal(WireState.Stable, wire.wireState);
        Assert.Equal(PowerType.Blue, wire.powerType);
        Assert.True(launcher.powered);
        Assert.True(launcher.greenLight.activeSelf);
        Assert.False(launcher.redLight.activeSelf);

        launcher.Interact(ToolType.Key, 1, EpicColor.None, null);
        Runner.Run(6);
        Assert.True(launcher._anim.StandInIsTriggerSet("Press"));
        Assert.Equal(end.transform.position, cart.transform.position);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AWireCrossingAnotherPowerSparksAndBothDieAndAWireWithoutASourceDies()
    {
        WireEggScene.Build();
        List<string> messages = WireMessages();
        WireEggScene.Box<Wireable>("Blue Source", PowerType.Blue, false, -6, 0);
        WireEggScene.Box<Wireable>("Red Source", PowerType.Red, false, 0, 4);
        InteractButtonBox button = Machine<InteractButtonBox>(PowerType.Blue, 6);
        InteractButtonBox unwired = Machine<InteractButtonBox>(PowerType.Blue, 6);
        unwired.transform.position = new Vector3(-6, -6, 0);
        WireDrawing blue = WireEggScene.DrawWire(new Vector3(-6, 0, 0), new Vector3(6, 0, 0));
        Runner.Run(0.5f);
        Assert.True(button.powered);

        WireDrawing red = WireEggScene.DrawWire(new Vector3(0, 4, 0), new Vector3(0, -4, 0));
        Runner.Run(0.2f);
        Assert.Equal(WireState.Crossed, red.wireState);
        Assert.Equal(WireState.Crossed, blue.wireState);
        Assert.NotEmpty(red.GetComponentsInChildren<ParticleSystem>());
        Assert.False(button.powered);
        Assert.True(button.redLight.activeSelf);

        WireDrawing loose = WireEggScene.DrawWire(new Vector3(-6, -6, 0), new Vector3(6, -6, 0));
        Runner.Run(0.2f);
        Assert.Equal(WireState.NoPower, loose.wireState);
        Assert.True(loose.destroying);
        Assert.Empty(loose.GetComponentsInChildren<ParticleSystem>());
        Line dying = loose.lines[0];
        Assert.NotEqual(dying.mesh.vertices[0] - dying.preDeathVertices[0], dying.mesh.vertices[1] - dying.preDeathVertices[1]);
        Assert.False(unwired.powered);

        Runner.Run(5);
        Assert.True(blue == null && red == null && loose == null);
        Assert.Contains("destroyed", messages);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AConverterTurnsBluePowerIntoRedForTheMachineWiredToItsOtherSide()
    {
        WireEggScene.Build();
        WireEggScene.Box<Wireable>("Blue Source", PowerType.Blue, false, -9, 0);
        GameObject go = WireEggScene.Inactive("Converter", 0, 0);
        ConverterBox converter = go.AddComponent<ConverterBox>();
        converter.box1 = WireEggScene.Box<Wireable>("In", PowerType.Blue, true, -1.5f, 0, go.transform);
        converter.box2 = WireEggScene.Box<Wireable>("Out", PowerType.Red, false, 1.5f, 0, go.transform);
        converter.box1arrow = Arrow(go.transform);
        converter.box2arrow = Arrow(go.transform);
        go.SetActive(true);
        InteractButtonBox red = Machine<InteractButtonBox>(PowerType.Red, 9);

        WireDrawing output = WireEggScene.DrawWire(new Vector3(1.5f, 0, 0), new Vector3(9, 0, 0));
        Runner.Run(0.5f);
        Assert.False(red.powered);
        Assert.False(output.destroying);

        WireDrawing input = WireEggScene.DrawWire(new Vector3(-9, 0, 0), new Vector3(-1.5f, 0, 0));
        Runner.Run(0.5f);
        Assert.Equal(PowerType.Blue, input.powerType);
        Assert.Equal(PowerType.Red, output.powerType);
        Assert.True(converter.box2arrow.activeSelf);
        Assert.True(red.powered);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void APoweredSwitchTurnsTheTrackTheCartTakesAndAnUnpoweredOneOnlyJiggles()
    {
        WireEggScene.Build();
        WireEggScene.Box<Wireable>("Source", PowerType.Blue, false, -6, 0);
        InteractLauncher launcher = Machine<InteractLauncher>(PowerType.Any, 6);
        launcher.powerBoxes = new Wireable[0];
        InteractSwitch lever = Machine<InteractSwitch>(PowerType.Blue, 0);
        TrackPiece start = Track("Launch Track", 2, TrackType.Launcher);
        TrackPiece middle = Track("Track", 6);
        TrackSwitch fork = new GameObject("Switch").AddComponent<TrackSwitch>();
        fork.transform.position = new Vector3(10, -3, 0);
        TrackPiece straight = Track("Straight End", 14);
        TrackPiece turn = Track("Turn End", 10);
        turn.transform.position = new Vector3(10, -7, 0);
        Join(start, middle);
        Join(middle, start, fork);
        Join(fork, middle);
        fork.branchFalse = straight;
        fork.branchTrue = turn;
        Join(straight, fork);
        Join(turn, fork);
        DrillCart cart = Cart(2);
        Runner.Frame();

        lever.Interact(ToolType.Key, 1, EpicColor.None, null);
        Runner.Frame();
        Assert.True(lever._anim.StandInIsTriggerSet("Jiggle"));
        Assert.False(fork.switchPosition);

        WireEggScene.DrawWire(new Vector3(-6, 0, 0), new Vector3(0, 0, 0));
        Runner.Run(0.5f);
        lever.Interact(ToolType.Key, 1, EpicColor.None, null);
        Runner.Frame();
        Assert.True(fork.switchPosition);
        Assert.True(lever._anim.GetBool("Position"));

        launcher.Interact(ToolType.Key, 1, EpicColor.None, null);
        Runner.Run(8);
        Assert.Same(turn, cart.currentTrack);
        Assert.False(cart.moving);
        Assert.Empty(GameStart.Exceptions);
    }
}
