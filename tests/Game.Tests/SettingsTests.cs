using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

public class SettingsTests
{
    public SettingsTests()
    {
        GameStart.UseOwnDataFolder("SettingsTests");
    }

    static UISettingsMenu Menu()
    {
        return Object.FindObjectOfType<UISettingsMenu>();
    }

    [Fact]
    public void TheSettingsChosenAreSavedOnCloseAndAppliedAtTheNextStart()
    {
        Runner.Reset();
        GameStart.Boot();
        GameStart.ToTitleScreen();
        TitleScreenTests.Click("Settings Button");
        Runner.Run(1f);

        Menu().sfxSlider.value = 0.25f;
        Menu().musicSlider.value = 0.5f;
        TitleScreenTests.Click("Settings Menu/Graphics Right");
        TitleScreenTests.Click("Settings Menu/Language Right");
        Assert.Equal("中文", Menu().languageLabel.text);
        Assert.Equal(0.25f, AudioListener.volume);
        TitleScreenTests.Click("Settings Menu/Back");
        Runner.Run(1f);
        Assert.False(Menu() != null);

        Runner.Reset(keepSavedData: true);
        GameStart.Boot();
        Assert.Equal(0.25f, AudioListener.volume);
        GameStart.ToTitleScreen();

        Assert.Equal("Chinese", Localization.language);
        Assert.Equal(GraphicsLevel.VeryLow, SaveGameManager.instance.saveData.graphicsLevel);
        Assert.Equal(0.5f, SaveGameManager.instance.saveData.musicVolume);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ClosingWhileTheMenuSlidesInWaitsForIt()
    {
        Runner.Reset();
        GameStart.Boot();
        GameStart.ToTitleScreen();
        UISettingsMenu menu = Menu();

        TitleScreenTests.Click("Settings Button");
        Runner.Frame();
        TitleScreenTests.Click("Settings Menu/Back");
        Runner.Run(0.2f);
        Assert.True(menu.gameObject.activeSelf);
        Runner.Run(1f);

        Assert.False(menu.gameObject.activeSelf);
        Assert.False(menu.showing);
    }

    [Fact]
    public void ArrowsStopAtTheEndsAndResolutionsAndLanguagesGoRound()
    {
        Runner.Reset();
        GameStart.Boot();
        SaveGameManager.instance.saveData.graphicsLevel = GraphicsLevel.High;
        GameStart.ToTitleScreen();
        TitleScreenTests.Click("Settings Button");
        Runner.Run(1f);
        UISettingsMenu menu = Menu();

        TitleScreenTests.Click("Settings Menu/Graphics Right");
        Assert.Equal(GraphicsLevel.Ultra, SaveGameManager.instance.saveData.graphicsLevel);
        Assert.False(menu.graphicsRight.activeSelf);
        Assert.Equal("ULTRA", menu.graphicsLabel.text);

        TitleScreenTests.Click("Settings Menu/Stand-alone Settings/Resolution Right");
        Assert.Equal("2560x1440", menu.resolutionLabel.text);
        TitleScreenTests.Click("Settings Menu/Stand-alone Settings/Resolution Right");
        Assert.Equal("1024x768", menu.resolutionLabel.text);
        Assert.Equal(1024, Screen.width);
        TitleScreenTests.Click("Settings Menu/Stand-alone Settings/Resolution Left");
        Assert.Equal("2560x1440", menu.resolutionLabel.text);

        TitleScreenTests.Click("Settings Menu/Stand-alone Settings/Full Screen");
        Runner.Frame();
        Assert.False(Screen.fullScreen);
        Assert.False(menu.fullScreenX.activeSelf);

        TitleScreenTests.Click("Settings Menu/Language Left");
        Assert.Equal("繁體中文", menu.languageLabel.text);
        Assert.Equal(9, SaveGameManager.instance.saveData.currentLanguage);
    }
}
