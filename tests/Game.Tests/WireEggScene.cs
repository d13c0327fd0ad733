using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

// A level where the player draws with the wire and egg pencils: the drawing scene (DrawingScene) with the pencils'
// particles, the main camera 20 units in front of a wall of terrain, and the level's props (power boxes, machines,
// tracks, nests). Props are built under an inactive parent, then activated, so Awake sees their fields.
public static class WireEggScene
{
    public static DrawingManager Build()
    {
        Runner.Reset();
        GameStart.Boot();
        DrawingManager manager = DrawingScene.Build();
        manager.wireParticles = new GameObject("Wire Particles");
        manager.eggParticles = new GameObject("Egg Particles");
        Camera.main.transform.position = new Vector3(0, 0, -20);
        GameObject wall = new GameObject("Wall");
        wall.layer = LayerConstants.Terrain;
        wall.AddComponent<BoxCollider>().size = new Vector3(200, 200, 1);
        wall.transform.position = new Vector3(0, 0, 1);
        Runner.Run(1.1f);
        return manager;
    }

    public static GameObject Inactive(string name, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    // A power box on the wall: a source (input false) or a machine's input; 1 unit wide, on the Wireable layer.
    public static T Box<T>(string name, PowerType type, bool input, float x, float y, Transform parent = null) where T : Wireable
    {
        GameObject go = new GameObject(name);
        go.layer = LayerConstants.Wireable;
        go.AddComponent<BoxCollider>();
        go.transform.position = new Vector3(x, y, 0);
        if (parent)
        {
            go.transform.parent = parent;
        }
        T box = go.AddComponent<T>();
        box.powerType = type;
        box.input = input;
        return box;
    }

    // A wire drawn with the wire pencil, as the pencil bar's button starts it, through world points on the wall;
    // completed with the draw controls' tick. The drawing splits into the wire that stays (the last one made).
    public static WireDrawing DrawWire(params Vector3[] points)
    {
        DrawingManager.instance.StartWire(null);
        Draw(points);
        WireDrawing[] wires = DrawingManager.instance.wires.GetComponentsInChildren<WireDrawing>();
        return wires[wires.Length - 1];
    }

    public static EggDrawing DrawEgg(Vector3 center, float radius)
    {
        DrawingManager.instance.StartEgg(null);
        EggDrawing egg = (EggDrawing)DrawingManager.instance.currentDrawing;
        List<Vector3> points = new List<Vector3>();
        for (int i = 0; i <= 24; i++)
        {
            float a = i * Mathf.PI / 12;
            points.Add(center + new Vector3(Mathf.Sin(a) * radius * 0.8f, Mathf.Cos(a) * radius, 0));
        }
        Draw(points.ToArray());
        return egg;
    }

    static void Draw(Vector3[] points)
    {
        List<Vector2> screen = new List<Vector2>();
        for (int i = 0; i < points.Length - 1; i++)
        {
            Vector3 a = Camera.main.WorldToScreenPoint(points[i]);
            Vector3 b = Camera.main.WorldToScreenPoint(points[i + 1]);
            int steps = Mathf.Max(1, (int)(Vector2.Distance(a, b) / 10));
            for (int s = 0; s < steps; s++)
            {
                screen.Add(Vector3.Lerp(a, b, s / (float)steps));
            }
        }
        screen.Add(Camera.main.WorldToScreenPoint(points[points.Length - 1]));
        DrawingScene.Stroke(screen.ToArray());
        UIDrawControls.instance.Complete();
    }
}
