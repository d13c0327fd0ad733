using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class QualityTests
{
    public QualityTests()
    {
        GameStart.UseOwnDataFolder("QualityTests");
    }

    // A level with a water patch, its terrain and fog, the FPS counter and the quality manager, the saved graphics
    // level given; the camera set up as a level's start does.
    static QualityManager Level(GraphicsLevel saved, out LiquidPatch water)
    {
        SaveGameManager.instance.saveData = new SaveData();
        SaveGameManager.instance.saveData.graphicsLevel = saved;
        Liquids liquids = LiquidsScene.Build(LiquidsScene.Art(),
            new LiquidsScene.Patch(typeof(WaterPatch), LiquidType.Water, -32f, -32f, 32f, 32f));
        water = liquids.GetComponentInChildren<LiquidPatch>();
        new GameObject("FPS").AddComponent<HUDFPS>();

        GameObject level = new GameObject("Quality");
        level.SetActive(false);
        QualityManager quality = level.AddComponent<QualityManager>();
        quality.terrain = Renderer("Terrain");
        quality.fog = Renderer("Fog");
        level.SetActive(true);
        MainCamera.instance.SetupIntro();
        return quality;
    }

    static MeshRenderer Renderer(string name)
    {
        MeshRenderer renderer = new GameObject(name).AddComponent<MeshRenderer>();
        renderer.sharedMaterial = new Material(Shader.Find("Shaders/Default"));
        return renderer;
    }

    static void AssertShaders(QualityManager quality, LiquidPatch water, string terrain, string fog, string liquid)
    {
        Assert.Equal(terrain, quality.terrain.material.shader.name);
        Assert.Equal(fog, quality.fog.material.shader.name);
        Assert.Equal(liquid, water.renderer.material.shader.name);
    }

    [Fact]
    public void InAutoTheQualityStepsDownWhenSlowAndUpWhenFast()
    {
        Runner.Reset();
        LiquidPatch water;
        QualityManager quality = Level(GraphicsLevel.Auto, out water);
        Runner.Frame();
        AssertShaders(quality, water, "CanyonShaderBeautiful", "FogShader", "WaterShaderBeautiful");

        Runner.step = 1f / 10f;
        Runner.Run(3f);
        Assert.Equal(QualityLevel.Beautiful, quality.quality);
        Runner.Run(1f);
        Assert.Equal(QualityLevel.Normal, quality.quality);
        Runner.Run(3f);
        AssertShaders(quality, water, "CanyonShaderSimple", "FogShaderSimple", "WaterShaderSimple");

        Runner.step = 1f / 60f;
        Runner.Run(4f);
        AssertShaders(quality, water, "CanyonShader", "FogShader", "WaterShader");
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ASetLevelHoldsItsQualityWhateverTheFrameRate()
    {
        Runner.Reset();
        LiquidPatch water;
        QualityManager quality = Level(GraphicsLevel.Low, out water);
        Runner.step = 1f / 10f;
        Runner.Run(5f);
        AssertShaders(quality, water, "CanyonShaderSimple", "FogShaderSimple", "WaterShaderSimple");

        quality.graphicsLevel = GraphicsLevel.High;
        Runner.Run(5f);
        AssertShaders(quality, water, "CanyonShaderBeautiful", "FogShader", "WaterShaderBeautiful");

        quality.graphicsLevel = GraphicsLevel.Auto;
        Runner.step = 1f / 30f;
        Runner.Run(5f);
        Assert.Equal(QualityLevel.Beautiful, quality.quality);
        Assert.Empty(GameStart.Exceptions);
    }
}
