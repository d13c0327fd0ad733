// Stand-in for UnityEngine.GeometryUtility (Unity engine): a camera's view-volume planes and the box test against them.
namespace UnityEngine
{
    public static class GeometryUtility
    {
        // Six planes with normals pointing into the view volume, in Unity's order: left, right, bottom, top, near, far.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Vector3[] c = camera.FrustumCorners();
            // c: near bottom-left, near bottom-right, near top-left, near top-right, then the same on the far plane.
            Vector3 inside = new Vector3(0f, 0f, 0f);
            for (int i = 0; i < 8; i++)
                inside = new Vector3(inside.x + c[i].x / 8f, inside.y + c[i].y / 8f, inside.z + c[i].z / 8f);

            return new Plane[]
            {
                Facing(c[0], c[2], c[4], inside), // left
                Facing(c[1], c[3], c[5], inside), // right
                Facing(c[0], c[1], c[4], inside), // bottom
                Facing(c[2], c[3], c[6], inside), // top
                Facing(c[0], c[1], c[2], inside), // near
                Facing(c[4], c[5], c[6], inside), // far
            };
        }

        // False when the box lies wholly behind any plane.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 centre = bounds.center;
            Vector3 extents = bounds.extents;
            for (int i = 0; i < planes.Length; i++)
            {
                Vector3 n = planes[i].normal;
                float reach = System.Math.Abs(n.x) * extents.x + System.Math.Abs(n.y) * extents.y + System.Math.Abs(n.z) * extents.z;
                float distance = n.x * centre.x + n.y * centre.y + n.z * centre.z + planes[i].distance;
                if (distance + reach < 0f)
                    return false;
            }
            return true;
        }

        // The plane through a, b and c, turned so that `inside` is on its positive side.
        static Plane Facing(Vector3 a, Vector3 b, Vector3 c, Vector3 inside)
        {
            float ux = b.x - a.x, uy = b.y - a.y, uz = b.z - a.z;
            float vx = c.x - a.x, vy = c.y - a.y, vz = c.z - a.z;
            float nx = uy * vz - uz * vy, ny = uz * vx - ux * vz, nz = ux * vy - uy * vx;
            float length = (float)System.Math.Sqrt(nx * nx + ny * ny + nz * nz);
            if (length > 0f)
            {
                nx /= length; ny /= length; nz /= length;
            }
            float d = -(nx * a.x + ny * a.y + nz * a.z);
            if (nx * inside.x + ny * inside.y + nz * inside.z + d < 0f)
            {
                nx = -nx; ny = -ny; nz = -nz; d = -d;
            }
            return new Plane(new Vector3(nx, ny, nz), d);
        }
    }
}
