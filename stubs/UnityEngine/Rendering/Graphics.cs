// Stand-in for UnityEngine.Graphics (Unity engine): DrawMesh asks for a mesh to be drawn for one frame. Nothing is
// drawn to the screen; the cameras that draw into render textures (CameraDrawing.cs) draw the meshes asked for in the
// current frame, or else in the frame before, on the layers they see (IceDrawing's ice on the liquid-mask layer).
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Graphics
    {
        internal struct MeshCall
        {
            internal Mesh mesh;
            internal Matrix4x4 matrix;
            internal Material material;
            internal int layer;
        }

        static List<MeshCall> calls = new List<MeshCall>();
        static List<MeshCall> previousCalls = new List<MeshCall>();
        static int callsFrame = -1;

        static Graphics()
        {
            Runner.Resetting += () => { calls.Clear(); previousCalls.Clear(); callsFrame = -1; };
        }

        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer)
        {
            NextFrame();
            if (mesh != null && material != null)
            {
                calls.Add(new MeshCall { mesh = mesh, matrix = matrix, material = material, layer = layer });
            }
        }

        // The meshes a camera drawing now sees: this frame's, or else the last frame's.
        internal static List<MeshCall> CallsToDraw()
        {
            NextFrame();
            return calls.Count > 0 ? calls : previousCalls;
        }

        static void NextFrame()
        {
            if (Time.frameCount == callsFrame)
            {
                return;
            }
            List<MeshCall> last = calls;
            calls = previousCalls;
            calls.Clear();
            previousCalls = last;
            if (callsFrame != Time.frameCount - 1)
            {
                previousCalls.Clear();
            }
            callsFrame = Time.frameCount;
        }
    }
}
