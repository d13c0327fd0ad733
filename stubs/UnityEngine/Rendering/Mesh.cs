// Stand-in for UnityEngine.Mesh (Unity engine): keeps its vertex data; arrays are copied on get and set like Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        [Serializable]
        class SubMesh
        {
            public int[] indices = new int[0];
            public MeshTopology topology = MeshTopology.Triangles;
        }

        [SerializeField] Vector3[] _vertices = new Vector3[0];
        [SerializeField] Vector3[] _normals = new Vector3[0];
        [SerializeField] Vector2[] _uv = new Vector2[0];
        [SerializeField] Color[] _colors = new Color[0];
        [SerializeField] List<SubMesh> _subMeshes = new List<SubMesh> { new SubMesh() };
        [SerializeField] Bounds _bounds;

        public Mesh()
        {
        }

        public int vertexCount
        {
            get { return _vertices.Length; }
        }

        public int subMeshCount
        {
            get { return _subMeshes.Count; }
            set
            {
                int count = Math.Max(1, value);
                while (_subMeshes.Count > count)
                    _subMeshes.RemoveAt(_subMeshes.Count - 1);
                while (_subMeshes.Count < count)
                    _subMeshes.Add(new SubMesh());
            }
        }

        public Vector3[] vertices
        {
            get { return Copy(_vertices); }
            set { _vertices = Copy(value); }
        }

        public Vector3[] normals
        {
            get { return Copy(_normals); }
            set { _normals = Copy(value); }
        }

        public Vector2[] uv
        {
            get { return Copy(_uv); }
            set { _uv = Copy(value); }
        }

        public Color[] colors
        {
            get { return Copy(_colors); }
            set { _colors = Copy(value); }
        }

        public Color32[] colors32
        {
            get
            {
                Color32[] result = new Color32[_colors.Length];
                for (int i = 0; i < _colors.Length; i++)
                    result[i] = ToColor32(_colors[i]);
                return result;
            }
            set
            {
                Color[] result = new Color[value == null ? 0 : value.Length];
                for (int i = 0; i < result.Length; i++)
                    result[i] = new Color(value[i].r / 255f, value[i].g / 255f, value[i].b / 255f, value[i].a / 255f);
                _colors = result;
            }
        }

        // All triangle sub-meshes' indices together, as Unity's triangles property gives them.
        public int[] triangles
        {
            get
            {
                List<int> all = new List<int>();
                foreach (SubMesh sub in _subMeshes)
                {
                    if (sub.topology == MeshTopology.Triangles)
                        all.AddRange(sub.indices);
                }
                return all.ToArray();
            }
            set
            {
                SubMesh only = new SubMesh();
                only.indices = Copy(value);
                _subMeshes = new List<SubMesh> { only };
            }
        }

        public Bounds bounds
        {
            get { return _bounds; }
            set { _bounds = value; }
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            SetIndices(triangles, MeshTopology.Triangles, submesh);
        }

        public int[] GetTriangles(int submesh)
        {
            CheckSubMesh(submesh);
            SubMesh sub = _subMeshes[submesh];
            return sub.topology == MeshTopology.Triangles ? Copy(sub.indices) : new int[0];
        }

        public void SetIndices(int[] indices, MeshTopology topology, int submesh)
        {
            if (submesh >= _subMeshes.Count)
                subMeshCount = submesh + 1;
            CheckSubMesh(submesh);
            SubMesh sub = new SubMesh();
            sub.indices = Copy(indices);
            sub.topology = topology;
            _subMeshes[submesh] = sub;
        }

        public int[] GetIndices(int submesh)
        {
            CheckSubMesh(submesh);
            return Copy(_subMeshes[submesh].indices);
        }

        public MeshTopology GetTopology(int submesh)
        {
            CheckSubMesh(submesh);
            return _subMeshes[submesh].topology;
        }

        public void Clear()
        {
            _vertices = new Vector3[0];
            _normals = new Vector3[0];
            _uv = new Vector2[0];
            _colors = new Color[0];
            _subMeshes = new List<SubMesh> { new SubMesh() };
            _bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            if (_vertices.Length == 0)
            {
                _bounds = new Bounds();
                return;
            }
            float minX = _vertices[0].x, minY = _vertices[0].y, minZ = _vertices[0].z;
            float maxX = minX, maxY = minY, maxZ = minZ;
            for (int i = 1; i < _vertices.Length; i++)
            {
                Vector3 v = _vertices[i];
                minX = Math.Min(minX, v.x); minY = Math.Min(minY, v.y); minZ = Math.Min(minZ, v.z);
                maxX = Math.Max(maxX, v.x); maxY = Math.Max(maxY, v.y); maxZ = Math.Max(maxZ, v.z);
            }
            _bounds = new Bounds(
                new Vector3((minX + maxX) * 0.5f, (minY + maxY) * 0.5f, (minZ + maxZ) * 0.5f),
                new Vector3(maxX - minX, maxY - minY, maxZ - minZ));
        }

        // Area-weighted face normals summed per vertex.
        public void RecalculateNormals()
        {
            float[] sums = new float[_vertices.Length * 3];
            int[] tris = triangles;
            for (int t = 0; t + 2 < tris.Length; t += 3)
            {
                int a = tris[t], b = tris[t + 1], c = tris[t + 2];
                if (a >= _vertices.Length || b >= _vertices.Length || c >= _vertices.Length)
                    continue;
                Vector3 va = _vertices[a], vb = _vertices[b], vc = _vertices[c];
                float ux = vb.x - va.x, uy = vb.y - va.y, uz = vb.z - va.z;
                float wx = vc.x - va.x, wy = vc.y - va.y, wz = vc.z - va.z;
                float nx = uy * wz - uz * wy, ny = uz * wx - ux * wz, nz = ux * wy - uy * wx;
                foreach (int index in new[] { a, b, c })
                {
                    sums[index * 3] += nx;
                    sums[index * 3 + 1] += ny;
                    sums[index * 3 + 2] += nz;
                }
            }
            Vector3[] result = new Vector3[_vertices.Length];
            for (int i = 0; i < result.Length; i++)
            {
                float x = sums[i * 3], y = sums[i * 3 + 1], z = sums[i * 3 + 2];
                float length = (float)Math.Sqrt(x * x + y * y + z * z);
                result[i] = length > 0f ? new Vector3(x / length, y / length, z / length) : new Vector3(0f, 0f, 0f);
            }
            _normals = result;
        }

        // Reordering for the GPU changes nothing the code can see here.
        public void Optimize()
        {
        }

        public void MarkDynamic()
        {
        }

        // A separate copy with the same data (what MeshFilter.mesh hands out the first time).
        internal Mesh StandInCopy()
        {
            Mesh copy = new Mesh();
            copy.name = name;
            copy._vertices = Copy(_vertices);
            copy._normals = Copy(_normals);
            copy._uv = Copy(_uv);
            copy._colors = Copy(_colors);
            copy._subMeshes = new List<SubMesh>();
            foreach (SubMesh sub in _subMeshes)
            {
                SubMesh subCopy = new SubMesh();
                subCopy.indices = Copy(sub.indices);
                subCopy.topology = sub.topology;
                copy._subMeshes.Add(subCopy);
            }
            copy._bounds = _bounds;
            return copy;
        }

        void CheckSubMesh(int submesh)
        {
            if (submesh < 0 || submesh >= _subMeshes.Count)
                throw new IndexOutOfRangeException("Failed getting indices. Submesh index is out of bounds.");
        }

        static Color32 ToColor32(Color c)
        {
            return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
        }

        static byte ToByte(float value)
        {
            if (value <= 0f) return 0;
            if (value >= 1f) return 255;
            return (byte)Math.Round(value * 255f);
        }

        static T[] Copy<T>(T[] source)
        {
            if (source == null)
                return new T[0];
            return (T[])source.Clone();
        }
    }
}
