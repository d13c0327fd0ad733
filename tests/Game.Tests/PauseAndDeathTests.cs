using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

public class PauseAndDeathTests
{
    public PauseAndDeathTests()
    {
        GameStart.UseOwnDataFolder("PauseAndDeathTests");
    }

    // A booted game with a saved stickman, then the level "Level 2": what the test adds first, then the HUD, started.
    static GameScreen Level(System.Action levelObjects, bool dlc = false, bool drawnBelowFree = false)
    {
        Runner.Reset();
        GameStart.Boot();
        SceneManager.LoadScene(dlc ? "Room3" : "Level 2");
        Runner.Frame();
        SaveGameManager.instance.SaveDrawing(DrawingScene.StickmanData(2), 0);
        levelObjects();
        GameScreen screen = HudScene.Build(dlc, drawnBelowFree);
        Runner.Run(1.1f);
        return screen;
    }

    [Fact]
    public void PauseStopsTimeAndItsSettingsMenuReturnsToItAndSetsTheLevelsGraphics()
    {
        QualityManager quality = null;
        GameScreen screen = Level(() =>
        {
            SaveGameManager.instance.saveData.graphicsLevel = GraphicsLevel.Low;
            quality = new GameObject("Quality").AddComponent<QualityManager>();
        });
        HudScene.Click("Pause");
        Runner.Run(1f);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(screen.pauseMenu.visible);
        Assert.True(screen.menuBackground.activeSelf);

        HudScene.Click("Pause Menu/Settings");
        Runner.Run(1f);
        Assert.False(screen.pauseMenu.gameObject.activeSelf);
        Assert.True(HudScene.settings.showing);
        HudScene.Click("Settings Menu/Graphics Right");
        HudScene.Click("Settings Menu/Back");
        Runner.Run(1.5f);
        Assert.Equal(GraphicsLevel.Med, quality.graphicsLevel);
        Assert.False(HudScene.settings.gameObject.activeSelf);
        Assert.True(screen.pauseMenu.visible);
        Assert.Equal(0f, Time.timeScale);

        HudScene.Click("Pause Menu/Resume");
        Runner.Run(1f);
        Assert.False(screen.pauseMenu.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(screen.heartBar.gameObject.activeSelf);

        HudScene.Click("Pause");
        HudScene.Click("Pause Menu/Level Select");
        Assert.Equal("LevelSelect", SceneLoader.levelName);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void OnDeathTheMenuNamesTheSourceAndContinueRespawnsAtTheCheckpoint()
    {
        GameObject spawn = null;
        GameScreen screen = Level(() =>
        {
            // The full game owned: the demo has no checkpoints (they remove themselves).
            SaveGameManager.instance.purchaseData.fullGameUnlocked = true;
            spawn = new GameObject("Checkpoint");
            spawn.tag = "PlayerSpawn";
            spawn.transform.position = new Vector3(40, 0, 0);
            Checkpoint checkpoint = spawn.AddComponent<Checkpoint>();
            checkpoint.queueOnRespawn = new MusicQueue[0];
            checkpoint.dequeueOnRespawn = new MusicQueue[0];
            new GameObject("RespawnManager").AddComponent<RespawnManager>();
        });
        HudScene.player.Die(DamageSource.Fire);
        Runner.Run(2f);
        Assert.True(screen.deathMenu.visible);
        Assert.Equal("BURNED BY FIRE", screen.deathMenu.deathMessage.text);
        Assert.Equal(0f, Time.timeScale);

        HudScene.Click("Death Menu/Continue");
        Runner.Run(1f);
        Assert.False(HudScene.player.isDead);
        Assert.Equal(40f, HudScene.player.transform.position.x, 1);
        Assert.False(screen.deathMenu.gameObject.activeSelf);
        Assert.True(screen.heartBar.gameObject.activeSelf);

        HudScene.player.Die(DamageSource.GiantSnake);
        Runner.Run(2f);
        Assert.Equal("YOU DIED", screen.deathMenu.deathMessage.text);
        HudScene.Click("Death Menu/Title Screen");
        Assert.Equal("TitleScreen", SceneLoader.levelName);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void WithoutACheckpointContinueReloadsTheLevel()
    {
        GameScreen screen = Level(() => { });
        HudScene.player.Die(DamageSource.Rat);
        Runner.Run(2f);
        HudScene.Click("Death Menu/Continue");
        Assert.Equal("Level 2", SceneLoader.levelName);
        Assert.Equal("LoadingScreen", SceneManager.GetActiveScene().name);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheDemosDeathMenuShowsThePriceAndBuyingTheExpansionRestoresTheRun()
    {
        GameScreen screen = Level(() => SaveGameManager.instance.drawnBelowData.collectedPencils.Add(DrawingType.Leaf), true, true);
        HudScene.player.Die(DamageSource.Ink);
        Runner.Run(2f);
        Assert.Empty(SaveGameManager.instance.drawnBelowData.collectedPencils);
        Assert.Equal("GET THE FULL DRAWN BELOW FOR $0.99 TO KEEP PLAYING AFTER YOU FALL", screen.deathMenu.salesPitch.text);

        HudScene.Click("Death Menu/Buy");
        Assert.True(SaveGameManager.instance.purchaseData.fullDrawnBelowUnlocked);
        Assert.Contains(DrawingType.Leaf, SaveGameManager.instance.drawnBelowData.collectedPencils);
        Assert.False(SaveGameManager.instance.drawnBelowData.isHardCore);
        Assert.Empty(GameStart.Exceptions);
    }
}
