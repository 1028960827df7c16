/*
 * Brush that adds a vertex set for each tip-shape segment that is not an opening, plus one for its
 * Next segment when Smoothing is set. Each vertex's y-offset term is split between x and z by the
 * sine and cosine of twist × position.x.
 */
using UnityEngine;
namespace Brasanix
{
    public class TwistBrush : Brush
    {
        [SerializeField]
        private float twist;

        /// <summary>
        /// vx and vz both take the segment's vertex vector unchanged, and only vy uses s and c; ny
        /// depends on direction.y alone.
        /// </summary>
        private void AppendSegment(TipShapeSegment segment, float width, Vector2 position, Vector2 direction, float length, float s, float c)
        {
            Vector3 vx = segment.VertexVector;
            Vector3 vy = new Vector3((position.y + direction.y * (segment.VertexRadius + vertexHeight)) * s, segment.VertexZOffset * width, (position.y + direction.y * (segment.VertexRadius + vertexHeight)) * c);
            Vector3 vz = segment.VertexVector;

            Vector3 nx = segment.NormalVector;
            Vector3 ny = new Vector3(direction.y * -segment.NormalY, segment.NormalZ * -1, direction.y * segment.NormalX);
            Vector3 nz = segment.NormalVector;
            AddVertex(segment, width, position, vx, vy, vz, nx, ny, nz, length);
        }

        protected override void Append(float width, Vector2 position, Vector2 direction, float length)
        {
            // With twist 0, s is 0 and c is 1, so vy's offset goes entirely to z.
            float s = Mathf.Sin(twist * position.x);
            float c = Mathf.Cos(twist * position.x);
            foreach (TipShapeSegment segment in tipShape.segments)
            {
                if (!segment.Opening)
                {
                    AppendSegment(segment, width, position, direction, length, s, c);
                    if (segment.Smoothing)
                    {
                        AppendSegment(segment.Next, width, position, direction, length, s, c);
                    }
                }
            }
        }
    }
}
