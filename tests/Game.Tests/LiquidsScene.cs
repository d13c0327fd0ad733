using UnityEngine;

// A level's liquids as the scene holds them: the mask art (a textured quad on the liquid-mask layer) seen from above by
// the mask camera into the mask render texture, the Liquids object with its patches reading that texture through their
// material's "_Mask", the level's MainCamera (and Messenger) looking down on it all.
public static class LiquidsScene
{
    public const float Size = 64f; // world units across the level, one mask pixel each
    public const int Pixels = 64;
    public static readonly Color Ground = new Color(0f, 0f, 0f, 1f);
    public static readonly Color Water = new Color(0f, 0f, 1f, 1f);
    public static readonly Color Ice = new Color(0.6f, 0.8f, 1f, 1f);
    public static readonly Color Ink = new Color(0f, 1f, 0f, 1f);
    public static readonly Color Lava = new Color(1f, 0.3f, 0f, 1f);

    // The art, blank ground; paint it with Paint.
    public static Texture2D Art()
    {
        Texture2D art = new Texture2D(Pixels, Pixels);
        Paint(art, -Size / 2f, -Size / 2f, Size / 2f, Size / 2f, Ground);
        return art;
    }

    // Paints the world rectangle x0..x1, z0..z1 of the level on the art.
    public static void Paint(Texture2D art, float x0, float z0, float x1, float z1, Color colour)
    {
        for (int x = 0; x < Pixels; x++)
            for (int y = 0; y < Pixels; y++)
            {
                float wx = (x + 0.5f) / Pixels * Size - Size / 2f, wz = (y + 0.5f) / Pixels * Size - Size / 2f;
                if (wx >= x0 && wx <= x1 && wz >= z0 && wz <= z1)
                    art.SetPixel(x, y, colour);
            }
        art.Apply();
    }

    public static void MainCamera()
    {
        new GameObject("Messenger").AddComponent<Messenger>();
        GameObject camera = new GameObject("Main Camera");
        camera.SetActive(false);
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 100f, 0f);
        camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();
        camera.AddComponent<global::MainCamera>();
        camera.SetActive(true);
    }

    // The level: main camera, mask art and camera, and a Liquids object holding the given patches, each covering the
    // level rectangle (x0, z0)-(x1, z1), its inspector's liquid type set.
    public static Liquids Build(Texture2D art, params Patch[] patches)
    {
        MainCamera();
        return Patches(art, patches);
    }

    // The same without a main camera and Messenger, for a level whose camera is built elsewhere (DrawingScene).
    public static Liquids Patches(Texture2D art, params Patch[] patches)
    {
        RenderTexture mask = new RenderTexture(Pixels, Pixels, 0);

        GameObject maskCamera = new GameObject("LiquidMaskCamera");
        maskCamera.transform.position = new Vector3(0f, 50f, 0f);
        maskCamera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        Camera camera = maskCamera.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = Size / 2f;
        camera.cullingMask = 1 << IceDrawing.liquidMask;
        camera.clearFlags = CameraClearFlags.SolidColor;
        camera.backgroundColor = Ground;
        camera.targetTexture = mask;

        GameObject quad = new GameObject("LiquidMaskArt");
        quad.layer = IceDrawing.liquidMask;
        quad.transform.localScale = new Vector3(Size, 1f, Size);
        Mesh mesh = new Mesh();
        mesh.vertices = new[] { new Vector3(-0.5f, 0f, -0.5f), new Vector3(0.5f, 0f, -0.5f), new Vector3(-0.5f, 0f, 0.5f), new Vector3(0.5f, 0f, 0.5f) };
        mesh.uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
        mesh.triangles = new[] { 0, 2, 1, 2, 3, 1 };
        quad.AddComponent<MeshFilter>().sharedMesh = mesh;
        quad.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture")) { mainTexture = art };

        // Patch transforms are in the Liquids' space: the whole mask, lying flat on the level.
        GameObject root = new GameObject("Liquids");
        root.SetActive(false);
        root.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        root.transform.localScale = new Vector3(Size, Size, 1f);
        Liquids liquids = root.AddComponent<Liquids>();
        Material baseMaterial = new Material(Shader.Find("Liquids/Mask"));
        baseMaterial.SetTexture("_Mask", mask);
        foreach (Patch p in patches)
        {
            GameObject patch = new GameObject(p.type.Name);
            patch.transform.SetParent(root.transform, false);
            patch.transform.localPosition = new Vector3((p.x0 + p.x1) / 2f / Size, (p.z0 + p.z1) / 2f / Size, 0f);
            patch.transform.localScale = new Vector3((p.x1 - p.x0) / Size, (p.z1 - p.z0) / Size, 1f);
            patch.AddComponent<MeshRenderer>();
            LiquidPatch liquid = (LiquidPatch)patch.AddComponent(p.type);
            liquid.baseMaterial = baseMaterial;
            liquid.autoMaterial = true;
            liquid.type = p.liquid;
        }
        root.SetActive(true);
        return liquids;
    }

    public struct Patch
    {
        public System.Type type;
        public LiquidType liquid;
        public float x0, z0, x1, z1;

        public Patch(System.Type type, LiquidType liquid, float x0, float z0, float x1, float z1)
        {
            this.type = type;
            this.liquid = liquid;
            this.x0 = x0; this.z0 = z0; this.x1 = x1; this.z1 = z1;
        }
    }
}
