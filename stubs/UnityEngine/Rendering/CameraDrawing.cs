// Stand-in machinery for a Unity camera drawing into its RenderTexture (Unity engine): the enabled mesh renderers and
// the meshes asked for with Graphics.DrawMesh on the layers the camera sees are drawn over its clear colour, unlit: material colour times its main texture (point
// sampled, tiled by its scale and offset) times the mesh's vertex colours, the nearest surface in front.
namespace UnityEngine
{
    internal static class CameraDrawing
    {
        // Draws every enabled camera that targets the texture, lowest depth first, into the texture's pixels.
        internal static void DrawInto(RenderTexture target)
        {
            Camera[] cameras = Object.FindObjectsOfType<Camera>();
            System.Array.Sort(cameras, (a, b) => a.depth.CompareTo(b.depth));
            foreach (Camera camera in cameras)
            {
                if (camera.targetTexture == target && camera.enabled && camera.gameObject.activeInHierarchy)
                    Draw(camera, target);
            }
        }

        static void Draw(Camera camera, RenderTexture target)
        {
            int width = target.width, height = target.height;
            Color32[] pixels = target.StandInPixels();
            float[] depths = new float[pixels.Length];
            Color32 clear = camera.clearFlags == CameraClearFlags.SolidColor
                ? (Color32)camera.backgroundColor : new Color32(0, 0, 0, 0);
            for (int i = 0; i < pixels.Length; i++)
            {
                if (camera.clearFlags != CameraClearFlags.Nothing)
                    pixels[i] = clear;
                depths[i] = float.MaxValue;
            }

            foreach (MeshRenderer renderer in Object.FindObjectsOfType<MeshRenderer>())
            {
                if (!renderer.enabled || !renderer.gameObject.activeInHierarchy
                    || (camera.cullingMask & (1 << renderer.gameObject.layer)) == 0)
                    continue;
                MeshFilter filter = renderer.GetComponent<MeshFilter>();
                Material material = renderer.sharedMaterial;
                if (filter == null || filter.sharedMesh == null || material == null)
                    continue;
                DrawMesh(camera, filter.sharedMesh, renderer.transform.localToWorldMatrix, material, pixels, depths, width, height);
            }
            foreach (Graphics.MeshCall call in Graphics.CallsToDraw())
            {
                if ((camera.cullingMask & (1 << call.layer)) != 0)
                    DrawMesh(camera, call.mesh, call.matrix, call.material, pixels, depths, width, height);
            }
        }

        static void DrawMesh(Camera camera, Mesh mesh, Matrix4x4 matrix, Material material, Color32[] pixels,
            float[] depths, int width, int height)
        {
            Vector3[] vertices = mesh.vertices;
            Vector2[] uv = mesh.uv;
            Color[] colors = mesh.colors;
            int[] triangles = mesh.triangles;
            Vector3[] screen = new Vector3[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
            {
                Vector3 v = vertices[i];
                Vector3 world = new Vector3(matrix.m00 * v.x + matrix.m01 * v.y + matrix.m02 * v.z + matrix.m03,
                    matrix.m10 * v.x + matrix.m11 * v.y + matrix.m12 * v.z + matrix.m13,
                    matrix.m20 * v.x + matrix.m21 * v.y + matrix.m22 * v.z + matrix.m23);
                screen[i] = camera.WorldToScreenPoint(world);
            }

            Texture2D texture = material.mainTexture as Texture2D;
            Vector2 scale = material.mainTextureScale, offset = material.mainTextureOffset;
            Color tint = material.color;

            for (int t = 0; t + 2 < triangles.Length; t += 3)
            {
                int i0 = triangles[t], i1 = triangles[t + 1], i2 = triangles[t + 2];
                Vector3 a = screen[i0], b = screen[i1], c = screen[i2];
                float area = (b.x - a.x) * (c.y - a.y) - (c.x - a.x) * (b.y - a.y);
                if (area == 0f)
                    continue;
                int xMin = System.Math.Max(0, (int)System.Math.Floor(System.Math.Min(a.x, System.Math.Min(b.x, c.x))));
                int xMax = System.Math.Min(width - 1, (int)System.Math.Ceiling(System.Math.Max(a.x, System.Math.Max(b.x, c.x))));
                int yMin = System.Math.Max(0, (int)System.Math.Floor(System.Math.Min(a.y, System.Math.Min(b.y, c.y))));
                int yMax = System.Math.Min(height - 1, (int)System.Math.Ceiling(System.Math.Max(a.y, System.Math.Max(b.y, c.y))));
                for (int y = yMin; y <= yMax; y++)
                {
                    for (int x = xMin; x <= xMax; x++)
                    {
                        float px = x + 0.5f, py = y + 0.5f;
                        float w0 = ((b.x - px) * (c.y - py) - (c.x - px) * (b.y - py)) / area;
                        float w1 = ((c.x - px) * (a.y - py) - (a.x - px) * (c.y - py)) / area;
                        float w2 = 1f - w0 - w1;
                        if (w0 < 0f || w1 < 0f || w2 < 0f)
                            continue;
                        float z = w0 * a.z + w1 * b.z + w2 * c.z;
                        int index = y * width + x;
                        if (z < camera.nearClipPlane || z > camera.farClipPlane || z >= depths[index])
                            continue;

                        Color colour = tint;
                        if (texture != null && uv.Length == vertices.Length)
                        {
                            float u = (w0 * uv[i0].x + w1 * uv[i1].x + w2 * uv[i2].x) * scale.x + offset.x;
                            float v = (w0 * uv[i0].y + w1 * uv[i1].y + w2 * uv[i2].y) * scale.y + offset.y;
                            colour *= texture.GetPixel((int)System.Math.Floor(u * texture.width), (int)System.Math.Floor(v * texture.height));
                        }
                        if (colors.Length == vertices.Length)
                            colour *= colors[i0] * w0 + colors[i1] * w1 + colors[i2] * w2;
                        pixels[index] = colour;
                        depths[index] = z;
                    }
                }
            }
        }
    }
}
