// Stand-in for UnityEngine.Camera (Unity engine): real projection maths (orthographic and perspective) against
// Screen.width/height or the target texture; everything else is kept state. Nothing is drawn.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] float _fieldOfView = 60f;
        [SerializeField] float _nearClipPlane = 0.3f;
        [SerializeField] float _farClipPlane = 1000f;
        [SerializeField] float _orthographicSize = 5f;
        [SerializeField] bool _orthographic;
        [SerializeField] float _aspect;
        [SerializeField] bool _aspectSet;
        [SerializeField] Rect _rect = new Rect(0f, 0f, 1f, 1f);

        public Color backgroundColor = new Color(49f / 255f, 77f / 255f, 121f / 255f, 5f / 255f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public int cullingMask = -1;
        public float depth;
        public RenderTexture targetTexture;
        public DepthTextureMode depthTextureMode = DepthTextureMode.None;
        public TransparencySortMode transparencySortMode = TransparencySortMode.Default;

        public Camera()
        {
        }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                Camera[] cameras = FindObjectsOfType<Camera>();
                for (int i = 0; i < cameras.Length; i++)
                {
                    Camera c = cameras[i];
                    if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.CompareTag("MainCamera"))
                        return c;
                }
                return null;
            }
        }

        public float fieldOfView
        {
            get { return _fieldOfView; }
            set { _fieldOfView = value; }
        }

        public float nearClipPlane
        {
            get { return _nearClipPlane; }
            set { _nearClipPlane = value; }
        }

        public float farClipPlane
        {
            get { return _farClipPlane; }
            set { _farClipPlane = value; }
        }

        public float orthographicSize
        {
            get { return _orthographicSize; }
            set { _orthographicSize = value; }
        }

        public bool orthographic
        {
            get { return _orthographic; }
            set { _orthographic = value; }
        }

        // The normalised viewport rectangle on the screen (or target texture).
        public Rect rect
        {
            get { return _rect; }
            set { _rect = value; }
        }

        public int pixelWidth
        {
            get { return Math.Max(1, (int)Math.Round(TargetWidth() * Clamp01(_rect.width))); }
        }

        public int pixelHeight
        {
            get { return Math.Max(1, (int)Math.Round(TargetHeight() * Clamp01(_rect.height))); }
        }

        public float aspect
        {
            get { return _aspectSet ? _aspect : (float)pixelWidth / pixelHeight; }
            set { _aspect = value; _aspectSet = true; }
        }

        public void ResetAspect()
        {
            _aspectSet = false;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(PixelX() + v.x * pixelWidth, PixelY() + v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewport(position));
        }

        // x, y in 0..1 over the camera's viewport, z the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = ToCameraSpace(position);
            float halfHeight = HalfHeightAt(local.z);
            float halfWidth = halfHeight * aspect;
            float vx = halfWidth != 0f ? 0.5f + local.x / (2f * halfWidth) : 0.5f;
            float vy = halfHeight != 0f ? 0.5f + local.y / (2f * halfHeight) : 0.5f;
            return new Vector3(vx, vy, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeightAt(position.z);
            float halfWidth = halfHeight * aspect;
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfWidth, (position.y - 0.5f) * 2f * halfHeight, position.z);
            return FromCameraSpace(local);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewport(position));
        }

        // The ray starts on the near plane; perspective rays leave the camera's position, orthographic ones go straight ahead.
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, _nearClipPlane));
            Vector3 direction;
            if (_orthographic)
            {
                direction = Rotate(CameraRotation(), new Vector3(0f, 0f, 1f));
            }
            else
            {
                Vector3 p = CameraPosition();
                direction = new Vector3(origin.x - p.x, origin.y - p.y, origin.z - p.z);
            }
            return new Ray(origin, Normalised(direction));
        }

        // The eight corners of the view volume in world space: near then far, each bottom-left, bottom-right,
        // top-left, top-right.
        internal Vector3[] FrustumCorners()
        {
            Vector3[] corners = new Vector3[8];
            float[] depths = { _nearClipPlane, _farClipPlane };
            for (int d = 0; d < 2; d++)
            {
                float z = depths[d];
                float halfHeight = HalfHeightAt(z);
                float halfWidth = halfHeight * aspect;
                corners[d * 4 + 0] = FromCameraSpace(new Vector3(-halfWidth, -halfHeight, z));
                corners[d * 4 + 1] = FromCameraSpace(new Vector3(halfWidth, -halfHeight, z));
                corners[d * 4 + 2] = FromCameraSpace(new Vector3(-halfWidth, halfHeight, z));
                corners[d * 4 + 3] = FromCameraSpace(new Vector3(halfWidth, halfHeight, z));
            }
            return corners;
        }

        float HalfHeightAt(float z)
        {
            if (_orthographic)
                return _orthographicSize;
            return z * (float)Math.Tan(_fieldOfView * 0.5 * Math.PI / 180.0);
        }

        Vector3 ScreenToViewport(Vector3 screen)
        {
            return new Vector3((screen.x - PixelX()) / pixelWidth, (screen.y - PixelY()) / pixelHeight, screen.z);
        }

        float PixelX()
        {
            return TargetWidth() * _rect.x;
        }

        float PixelY()
        {
            return TargetHeight() * _rect.y;
        }

        int TargetWidth()
        {
            return targetTexture != null ? targetTexture.width : Screen.width;
        }

        int TargetHeight()
        {
            return targetTexture != null ? targetTexture.height : Screen.height;
        }

        Vector3 CameraPosition()
        {
            return transform != null ? transform.position : new Vector3(0f, 0f, 0f);
        }

        Quaternion CameraRotation()
        {
            return transform != null ? transform.rotation : new Quaternion(0f, 0f, 0f, 1f);
        }

        // Camera space: x right, y up, z forward (the camera looks down its +Z); scale is ignored, as in Unity.
        Vector3 ToCameraSpace(Vector3 world)
        {
            Vector3 p = CameraPosition();
            Quaternion q = CameraRotation();
            Quaternion inverse = new Quaternion(-q.x, -q.y, -q.z, q.w);
            return Rotate(inverse, new Vector3(world.x - p.x, world.y - p.y, world.z - p.z));
        }

        Vector3 FromCameraSpace(Vector3 local)
        {
            Vector3 p = CameraPosition();
            Vector3 r = Rotate(CameraRotation(), local);
            return new Vector3(r.x + p.x, r.y + p.y, r.z + p.z);
        }

        static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            float norm = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            float s = norm > 0f ? 1f / (float)Math.Sqrt(norm) : 1f;
            float qx = q.x * s, qy = q.y * s, qz = q.z * s, qw = q.w * s;
            // t = 2 * cross(q.xyz, v); v' = v + w * t + cross(q.xyz, t)
            float tx = 2f * (qy * v.z - qz * v.y);
            float ty = 2f * (qz * v.x - qx * v.z);
            float tz = 2f * (qx * v.y - qy * v.x);
            return new Vector3(
                v.x + qw * tx + (qy * tz - qz * ty),
                v.y + qw * ty + (qz * tx - qx * tz),
                v.z + qw * tz + (qx * ty - qy * tx));
        }

        static Vector3 Normalised(Vector3 v)
        {
            float length = (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
            if (length < 1e-12f)
                return new Vector3(0f, 0f, 0f);
            return new Vector3(v.x / length, v.y / length, v.z / length);
        }

        static float Clamp01(float value)
        {
            return value < 0f ? 0f : (value > 1f ? 1f : value);
        }
    }
}
