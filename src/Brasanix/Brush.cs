using System.Collections.Generic;
using UnityEngine;

namespace Brasanix
{
    /// <summary>
    /// The decorator that lays the icing: sweeps its tip's outline along the path into the drawing's mesh.
    /// </summary>
    public class Brush : Decorator
    {
        public BrushTip tipShape;
        [SerializeField] private BrushMaterial material;
        [SerializeField] private float width = 1;
        [SerializeField] protected float vertexHeight;
        private Drawing drawing;
        private readonly List<Vector3> vertices = new List<Vector3>(), normals = new List<Vector3>();
        private readonly List<Vector2> uvs = new List<Vector2>();
        private readonly List<int> triangles = new List<int>();

        protected override GameObject Begin(bool preview = false)
        {
            TipShapeSegment[] segments = tipShape.segments;
            for (int i = 0; i < segments.Length; i++)
                segments[i].Next = segments[(i + 1) % segments.Length];
            drawing = new GameObject("Drawing").AddComponent<Drawing>();
            BrasanixUtils.CreateMeshRendererObject(drawing.transform, out drawing.meshFilter, out drawing.meshRenderer);
            drawing.meshRenderer.sharedMaterial = material.Material;
            return drawing.gameObject;
        }

        /// <summary>
        /// Lays the stroke again from the path's start to its traveled distance, a cross-section at each point passed;
        /// a material that makes its own mesh gives the drawing that one.
        /// </summary>
        public override void UpdateDecoration()
        {
            vertices.Clear();
            normals.Clear();
            uvs.Clear();
            triangles.Clear();
            Vector2[] points = path.Points;
            Vector2 direction = (points[1] - points[0]).normalized;
            float length = 0;
            for (int i = 1; i < points.Length && length < path.TraveledDistance; i++)
            {
                direction = (points[i] - points[i - 1]).normalized;
                AppendSection(points[i - 1], direction, length);
                length += Vector2.Distance(points[i - 1], points[i]);
            }
            AppendSection(path.CurrentPosition, direction, path.TraveledDistance);
            drawing.meshFilter.mesh = material.MakeMesh() ?? new Mesh { vertices = vertices.ToArray(), normals = normals.ToArray(), uv = uvs.ToArray(), triangles = triangles.ToArray() };
        }

        /// <summary>
        /// Appends a cross-section and joins it to the one before with quads.
        /// </summary>
        private void AppendSection(Vector2 position, Vector2 direction, float length)
        {
            int start = vertices.Count;
            Append(width, position, direction, length);
            int n = vertices.Count - start;
            for (int j = start; start > 0 && j < start + n - 1; j++)
                triangles.AddRange(new[] { j - n, j, j - n + 1, j - n + 1, j, j + 1 });
        }

        /// <summary>
        /// Stands the tip's outline upright across the path: x to the side, y up, z along the path.
        /// </summary>
        protected virtual void Append(float width, Vector2 position, Vector2 direction, float length)
        {
            Vector3 x = new Vector3(direction.y, 0, -direction.x), z = new Vector3(direction.x, 0, direction.y);
            foreach (TipShapeSegment segment in tipShape.segments)
            {
                if (segment.Opening)
                    continue;
                AddVertex(segment, width, position, x, Vector3.up, z, x, Vector3.up, z, length);
                if (segment.Smoothing)
                    AddVertex(segment.Next, width, position, x, Vector3.up, z, x, Vector3.up, z, length);
            }
        }

        /// <summary>
        /// Places the segment's point, times width, along the axes vx, vy, vz from position on the surface (x, z),
        /// and its normal along nx, ny, nz; the material is told of each vertex.
        /// </summary>
        protected void AddVertex(TipShapeSegment segment, float width, Vector2 position, Vector3 vx, Vector3 vy, Vector3 vz, Vector3 nx, Vector3 ny, Vector3 nz, float length)
        {
            Vector3 p = segment.VertexVector * width;
            Vector3 v = new Vector3(position.x, vertexHeight, position.y) + vx * p.x + vy * p.y + vz * p.z;
            Vector3 n = (nx * segment.NormalX + ny * segment.NormalY + nz * segment.NormalZ).normalized;
            vertices.Add(v);
            normals.Add(n);
            uvs.Add(new Vector2(segment.uvs[0], length));
            material.AddVertex(v.x, v.y, v.z, n.x, n.y, n.z, length, segment.uvs[0], this);
        }
    }
}
