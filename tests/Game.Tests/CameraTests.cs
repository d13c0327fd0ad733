using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class CameraTests
{
    public CameraTests()
    {
        GameStart.UseOwnDataFolder("CameraTests");
    }

    [Fact]
    public void TheCameraFollowsThePlayerAndAZoomZoneZoomsWhileThePlayerIsInside()
    {
        Runner.Reset();
        GameStart.Boot();
        StoryScene.Build();
        GameObject zoneObject = new GameObject("Zoom Zone");
        zoneObject.SetActive(false);
        zoneObject.transform.position = new Vector3(40, 0, 0);
        zoneObject.AddComponent<BoxCollider>().isTrigger = true;
        CameraZoomZone zone = zoneObject.AddComponent<CameraZoomZone>();
        zone.level = ZoomLevel.Near;
        zone.speed = 10f;
        zoneObject.SetActive(true);
        Transform camera = StoryScene.camera.transform;

        StoryScene.player.transform.position = new Vector3(20, 0, 0);
        Runner.Run(2f);
        Assert.Equal(20f, camera.position.x, 1);
        Assert.Equal(0.8f * 130 + 20, camera.position.z, 0);

        StoryScene.player.transform.position = new Vector3(40, 0, 0);
        Runner.Run(2f);
        Assert.Equal(40f, camera.position.x, 1);
        Assert.Equal(1.8f * 130 + 20, camera.position.z, 0);

        StoryScene.player.transform.position = new Vector3(60, 0, 0);
        Runner.Run(12f);
        Assert.Equal(0.8f * 130 + 20, camera.position.z, 0);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void SkippingASeenCutsceneRunsTheRestAtOnce()
    {
        Runner.Reset();
        GameStart.Boot();
        SaveGameManager.instance.saveData.cutscenesSeen.Add("Intro");
        StoryScene.Build();
        List<string> log = StoryScene.Heard("log");
        CutsceneInstruction late = StoryScene.Publish("log", "late");
        late.time = 30f;
        CutsceneInstruction walk = StoryScene.Instruction(CutsceneInstructionType.Stickman, true);
        walk.stickmanInfo.walkInfo.walkPosition = new Vector2(50, 0);
        walk.stickmanInfo.walkInfo.walkSpeed = 0.01f;
        CutsceneInstruction pan = StoryScene.Camera(CameraCutsceneAction.Update, new Vector3(-200, 0, 0));
        pan.cameraInfo.cameraSpeed = 0.01f;
        StoryScene.Cutscene("Intro", true, StoryScene.Camera(CameraCutsceneAction.Start, new Vector3(10, 0, 0)), late, walk,
            pan, StoryScene.Camera(CameraCutsceneAction.End, Vector3.zero));
        GameObject skip = StoryScene.screen.skipCutsceneButton.gameObject;

        Messenger.instance.Publish("cutscene", new Message(this, "Intro"));
        Runner.Run(1.5f);
        Assert.True(skip.activeSelf);
        UICamera.StandInClick(skip);
        Runner.Run(3f);

        Assert.Equal(new[] { "late" }, log);
        Assert.Equal(50f, StoryScene.player.transform.position.x, 1);
        Assert.False(StoryScene.cutscenes.cutsceneIsActive || StoryScene.camera.inCutscene || skip.activeSelf);
        Assert.False(Letterbox.instance.black.gameObject.activeSelf);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void CameraMessagesFadeToAndFromBlackAndAShakeSettles()
    {
        Runner.Reset();
        GameStart.Boot();
        StoryScene.Build();
        UIWidget black = Letterbox.instance.black;
        CutsceneInstruction quake = StoryScene.Camera(CameraCutsceneAction.Shake, Vector3.zero);
        quake.waitForFinish = false;
        quake.cameraInfo.shakeAmount = 2f;
        quake.cameraInfo.shakeDuration = 1f;
        StoryScene.Cutscene("Quake", false, quake);
        Runner.Run(1f);
        Vector3 still = StoryScene.camera.transform.position;

        Messenger.instance.Publish("camera", new Message(this, "fadeout"));
        Messenger.instance.Publish("cutscene", new Message(this, "Quake"));
        Runner.Run(0.5f);
        Assert.NotEqual(still, StoryScene.camera.transform.position);
        Runner.Run(1f);
        Assert.Equal(1f, black.alpha);
        Assert.Equal(still, StoryScene.camera.transform.position);

        Messenger.instance.Publish("camera", new Message(this, "fadein"));
        Runner.Run(1.5f);
        Assert.False(black.gameObject.activeSelf);
        Assert.Empty(GameStart.Exceptions);
    }
}
