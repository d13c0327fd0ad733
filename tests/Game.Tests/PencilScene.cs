using UnityEngine;
using UnityEngine.StandIn;

// A level for the pencils drawn in the world (leaves, rain, ice): the drawing scene (DrawingScene) with its main camera
// (orthographic, as MainCamera sizes it) looking straight down on flat terrain from 100 units up; the liquids of
// LiquidsScene (mask art under the ground, mask camera, a water and an ink patch over the whole level); the in-game
// pencil bar with the collected pencils' buttons; the rain's prefabs. Strokes are drawn through world points.
public static class PencilScene
{
    public static DrawingManager Build(Texture2D art, params DrawingType[] pencils)
    {
        Runner.Reset();
        GameStart.Boot();
        DrawingManager manager = DrawingScene.Build();
        LiquidsScene.Patches(art, new LiquidsScene.Patch(typeof(WaterPatch), LiquidType.Water, -32f, -32f, 32f, 32f),
            new LiquidsScene.Patch(typeof(InkPatch), LiquidType.Ink, -32f, -32f, 32f, 32f));
        GameObject.Find("LiquidMaskArt").transform.position = new Vector3(0f, -1f, 0f);
        Camera.main.orthographic = true;
        Camera.main.transform.position = new Vector3(0f, 100f, 0f);
        Camera.main.transform.rotation = Quaternion.Euler(90f, 0f, 0f);

        GameObject terrain = new GameObject("Terrain");
        terrain.layer = LayerConstants.Terrain;
        terrain.transform.position = new Vector3(0f, -0.5f, 0f);
        terrain.AddComponent<BoxCollider>().size = new Vector3(LiquidsScene.Size, 1f, LiquidsScene.Size);

        manager.leafParticles = new GameObject("Leaf Particles");
        manager.iceParticles = new GameObject("Ice Particles");
        manager.rainParticles = new GameObject("Rain Particles");
        SaveGameManager.instance.saveData.collectedPencils.AddRange(pencils);
        GameObject bar = new GameObject("Pencil Bar");
        bar.SetActive(false);
        bar.AddComponent<TweenPosition>();
        UIPencilBar pencilBar = bar.AddComponent<UIPencilBar>();
        pencilBar.leafButton = GameHost.Scenes.Child<UIButton>("Leaf", bar.transform);
        pencilBar.iceButton = GameHost.Scenes.Child<UIButton>("Ice", bar.transform);
        pencilBar.rainButton = GameHost.Scenes.Child<UIButton>("Rain", bar.transform);
        bar.SetActive(true);
        Runner.Run(1.2f);
        return manager;
    }

    // The pencil's button clicked, a stroke through the world points (on the terrain), and the draw controls' done.
    public static Drawing Draw(UIButton pencil, params Vector3[] points)
    {
        UICamera.StandInClick(pencil.gameObject);
        Runner.Frame();
        Drawing drawing = DrawingManager.instance.currentDrawing;
        Stroke(points);
        UIDrawControls.instance.Complete();
        Runner.Frame();
        return drawing;
    }

    // One stroke of the pointer through the world points, in straight screen steps of 10 pixels.
    public static void Stroke(params Vector3[] points)
    {
        var screen = new System.Collections.Generic.List<Vector2>();
        for (int i = 1; i < points.Length; i++)
        {
            Vector2 a = Camera.main.WorldToScreenPoint(points[i - 1]), b = Camera.main.WorldToScreenPoint(points[i]);
            int steps = Mathf.Max(1, (int)(Vector2.Distance(a, b) / 10f));
            for (int step = i == 1 ? 0 : 1; step <= steps; step++)
                screen.Add(a + (b - a) * ((float)step / steps));
        }
        DrawingScene.Stroke(screen.ToArray());
    }

    public static UIPencilBar Bar
    {
        get { return Object.FindObjectOfType<UIPencilBar>(); }
    }
}
