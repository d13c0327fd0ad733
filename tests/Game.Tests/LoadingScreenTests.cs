using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

public class LoadingScreenTests
{
    public LoadingScreenTests()
    {
        GameStart.UseOwnDataFolder("LoadingScreenTests");
    }

    [Fact]
    public void TheLoadingScreenShowsTheChapterForASecondThenLoadsTheLevel()
    {
        Runner.Reset();
        GameStart.Boot();

        SceneLoader.Load("Level 3");
        Runner.Frame();
        SceneLoadManager manager = Object.FindObjectOfType<SceneLoadManager>();
        UISlider bar = manager.slider;
        Assert.Equal(Constants.GetChapterTitleFromSceneName("Level 3"), manager.label.text);
        Assert.Equal(manager.levelGroundColors[2], manager.ground.material.color);
        Assert.Equal(manager.levelSkyColors[2], Camera.main.backgroundColor);
        Assert.True(manager.stickman.gameObject.activeSelf);
        Runner.Run(0.9f);
        Assert.Equal("LoadingScreen", SceneManager.GetActiveScene().name);
        Assert.Equal(0.01f, bar.value);

        Runner.Run(0.3f);

        Assert.Equal("Level 3", SceneManager.GetActiveScene().name);
        Assert.True(bar.value > 0.01f);
        Assert.Equal(string.Empty, SceneLoader.levelName);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void EachKindOfSceneHasItsOwnLookAndNoNameMeansTheTitleScreen()
    {
        Runner.Reset();
        GameStart.Boot();

        SceneLoader.Load("SketchbookLevel");
        Runner.Frame();
        SceneLoadManager manager = Object.FindObjectOfType<SceneLoadManager>();
        Assert.Equal(manager.sketchbookLevelSkyColor, Camera.main.backgroundColor);
        Assert.Equal(Color.white, manager.label.color);
        Assert.False(manager.stickman.gameObject.activeSelf);

        SceneLoader.Load("Level 8");
        Runner.Frame();
        manager = Object.FindObjectOfType<SceneLoadManager>();
        Assert.False(manager.stickman.gameObject.activeSelf);
        Assert.Equal(Color.black, manager.label.color);

        SceneLoader.levelName = string.Empty;
        SceneManager.LoadScene("LoadingScreen");
        Runner.Run(1.3f);
        Assert.Equal("TitleScreen", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheWhiteFlashFadesInAndOutOnItsMessageWithItsSound()
    {
        Runner.Reset();
        new GameObject("Messenger").AddComponent<Messenger>();
        new GameObject("Main Camera").AddComponent<AudioListener>();
        GameObject flashObject = new GameObject("White Flash");
        flashObject.SetActive(false);
        UISprite sprite = flashObject.AddComponent<UISprite>();
        UIPlaySound sound = flashObject.AddComponent<UIPlaySound>();
        sound.audioClip = Resources.Load<AudioClip>("Sounds/Flash");
        flashObject.AddComponent<UIWhiteFlash>();
        flashObject.SetActive(true);
        Runner.Frame();
        Assert.False(flashObject.activeSelf);

        Messenger.instance.Publish("Flash", new Message(flashObject));
        Runner.Run(1.2f);
        Assert.True(flashObject.activeSelf);
        Assert.Equal(1f, sprite.alpha);
        Assert.Contains(sound.audioClip, AudioLog.played);
        Runner.Run(2f);
        Assert.False(flashObject.activeSelf);
        Assert.Equal(0f, sprite.alpha);

        Object.Destroy(flashObject);
        Runner.Frame();
        Messenger.instance.Publish("Flash", new Message(flashObject));
        Runner.Frame();
        Assert.Empty(GameStart.Exceptions);
    }
}
