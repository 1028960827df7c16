/*
 * Builds a stroke path from editable points. InitInternal converts the points to the native
 * library's point and command arrays, measures the path, and fills Points with the spaced polyline
 * the native library returns. PositionAtInternal finds positions along the path by arc-length
 * fraction, walking a flattened, unscaled copy of the same path that is built on first use.
 * DoFrameInternal advances the shared time fraction each frame. Tap and Advance place and turn the
 * transform at the start frame or at the current time, applying Scale and Offset to the unscaled
 * point. InitInternal must have run first, since everything else reads the arrays it builds.
 */
using UnityEngine;
using System.Runtime.InteropServices;

namespace Brasanix
{
    /// <summary>
    /// The native library's point.
    /// </summary>
    public struct Vector2d { public double x, y; }

    /// <summary>
    /// The native library's commands: Line, Corner and Mirror are anchors, Control points lie between them.
    /// </summary>
    public enum SVGPointType { Unknown, Line, Corner, Control, Mirror }

    /// <summary>
    /// Mapped to SVGPointType in InitInternal: BezierConnect becomes Control, the others map by
    /// name, and any other value becomes Unknown.
    /// </summary>
    public enum PointType { Line, BezierConnect, BezierCorner, BezierMirror }

    [System.Serializable]
    public struct PathPoint { public Vector2 position; public PointType type; }

    public class BezierPath : Path
    {
        /// <summary>
        /// Native-format copies of points, rebuilt on each InitInternal; both arrays have the same
        /// length as points.
        /// </summary>
        [SerializeField] private Vector2d[] svgPoints;
        [SerializeField] private uint[] svgCommands;
        /// <summary>
        /// Fraction of the path reached, advanced by DoFrameInternal; it can pass 1, and
        /// PositionAtInternal clamps it.
        /// </summary>
        private float time;
        private float lastTime;
        /// <summary>
        /// Path length times Scale and Radius, set in InitInternal; it sizes the spacing and the
        /// catch-up step near the end.
        /// </summary>
        private float rate;
        private Vector2[] flatLine;
        public PathPoint[] points;
        public Vector2 Offset;
        public float Scale = 1, Spacing, Speed = 1, StartFloat, Jitter;
        public int Subdivisions = 1;
        private struct Frame { public Vector3 position; }
        private Frame startFrame, currentFrame;
        private float startTime;
        private Vector2 lastFrameDirection;
        private int count => points.Length;

        public float CalculateLength()
        {
            // Sums chords between samples at t = n/50 for n from 0 to 49, in unscaled path
            // coordinates, so Scale and Offset play no part in the result.
            float result = 0;

            Vector3 position = new Vector3();
            Vector3[] positionArray = new Vector3[1];
            // The first chord starts at the path's own start, not at the origin.
            PositionAtInternal(position, 0, positionArray);
            position = positionArray[0];
            for (int n = 0; n < 50; n++)
            {
                PositionAtInternal(position, 1f / 50 * n, positionArray);
                result += Vector2.Distance(position, positionArray[0]);

                position = positionArray[0];
            }

            return result;
        }

        protected override void InitInternal()
        {
            // Cleared first so CalculateLength below flattens the new arrays instead of reusing
            // the previous path.
            flatLine = null;
            svgPoints = new Vector2d[count];
            svgCommands = new uint[count];
            for (int i = 0; i < count; i++)
            {
                svgPoints[i].x = points[i].position.x;
                svgPoints[i].y = points[i].position.y;
                switch (points[i].type)
                {
                    case PointType.Line:
                        svgCommands[i] = (uint)SVGPointType.Line;
                        break;
                    case PointType.BezierConnect:
                        svgCommands[i] = (uint)SVGPointType.Control;
                        break;
                    case PointType.BezierCorner:
                        svgCommands[i] = (uint)SVGPointType.Corner;
                        break;
                    case PointType.BezierMirror:
                        svgCommands[i] = (uint)SVGPointType.Mirror;
                        break;
                    default:
                        svgCommands[i] = (uint)SVGPointType.Unknown;
                        break;
                }
            }
            // Flattening inside CalculateLength calls setSpacing(0), so the spacing for Points is
            // set only after measuring.
            rate = CalculateLength() * Scale * Radius;
            setSpacing(rate * Spacing);
            // The stroke follows the flattened path, placed by Scale and Offset as a frame is.
            Points = new Vector2[makePolyline(svgPoints, svgCommands, count, Offset.x, Offset.y, 0, Scale, Scale)];
            getPolyline(Points);
            time = 0;
            lastTime = 0;
        }

        /// <summary>
        /// Draws one frame at the path's start, then restores the transform and lastFrameDirection,
        /// so only startFrame.position keeps a change. Subdivisions must be at least 1, because
        /// output[0] is written.
        /// </summary>
        private bool Tap()
        {
            Vector2 oldPosition = transform.position;
            Quaternion oldRotation = transform.rotation;
            Vector2 oldFrameDirection = lastFrameDirection;

            Vector3[] outputArray = new Vector3[Subdivisions];
            PositionAtInternal(startFrame.position, startTime, outputArray);
            Vector3 p0 = outputArray[0];
            startFrame.position = outputArray[0];
            PositionAtInternal(startFrame.position, startTime + 0.0001f, outputArray);
            Vector3 p1 = outputArray[0];
            transform.position = new Vector2(p0.x * Scale + Offset.x, p0.y * Scale + Offset.y);
            Vector2 direction = p1 - p0;
            /* Add some nibs to the very beginning of the stroke */
            if (StartFloat > 0)
            {
                // Example: StartFloat 0.5 gives factor 1 - 0.5/0.625 = 0.2 and an offset of 0.02 ×
                // direction. StartFloat 1 gives factor 0, a zero offset, and LookAt then leaves
                // the rotation as it was.
                float factor = 1 - StartFloat / (0.75f * StartFloat + 0.25f);
                lastFrameDirection = 0.5f * factor * factor * direction;
            }
            else
            {
                lastFrameDirection = 0.25f * direction;
            }
            LookAt((Vector2)transform.position - lastFrameDirection);
            DoFrame();

            transform.position = oldPosition;
            transform.rotation = oldRotation;
            lastFrameDirection = oldFrameDirection;

            return true;
        }

        /// <summary>
        /// Places the transform at the scaled point for the current time. Returns false once time
        /// reaches 1, leaving the transform at the path's end. velocity points back along the path,
        /// since p1 lies slightly further on.
        /// </summary>
        private bool Advance()
        {
            Vector2 oldPosition = transform.position;
            Quaternion oldRotation = transform.rotation;

            Vector3[] outputArray = new Vector3[Subdivisions];
            PositionAtInternal(currentFrame.position, time, outputArray);
            Vector3 p0 = outputArray[0];
            currentFrame.position = outputArray[0];
            PositionAtInternal(currentFrame.position, time + 0.0001f, outputArray);
            Vector3 p1 = outputArray[0];

            transform.position = new Vector2(p0.x * Scale + Offset.x, p0.y * Scale + Offset.y);
            Vector2 position = transform.position;
            Vector2 velocity = (p0 - p1) * Scale;
            // Speed 1 takes velocity outright; Speed 2 keeps half of the previous direction.
            Vector2 direction = Vector2.Lerp(lastFrameDirection, velocity, 1f / Speed);
            lastFrameDirection = direction;
            // A zero velocity gives no turn, so the position is put back; the rotation is restored
            // in every case.
            if (!LookAt(position + velocity))
                transform.position = oldPosition;
            transform.rotation = oldRotation;

            if (time >= 1)
            {
                transform.position = new Vector2(p0.x * Scale + Offset.x, p0.y * Scale + Offset.y);
                return false;
            }

            return true;
        }

        private void Vibrate()
        {
            Vector2 position = transform.position;
            // Each axis moves by a uniform amount within ±|lastFrameDirection| × Jitter, for
            // example ±0.1 for magnitude 0.2 and Jitter 0.5; Jitter 0 leaves the position
            // unchanged.
            position.x += UnityEngine.Random.Range(-lastFrameDirection.magnitude, lastFrameDirection.magnitude) * Jitter;
            position.y += UnityEngine.Random.Range(-lastFrameDirection.magnitude, lastFrameDirection.magnitude) * Jitter;
            transform.position = position;
        }

        protected override void DoFrameInternal()
        {
            /* Check if the damn bristles got drawn so fast, we'll never get a next frame */
            if (time + Time.deltaTime * Speed < 1)
            {
                // Example: time 0.5, deltaTime 0.02 and Speed 2 step time to 0.54, while lastTime
                // keeps 0.5 for the catch-up branch.
                lastTime = time;
                time += Time.deltaTime * Speed;
            }
            else
            {
                // This branch is taken when a whole frame's step would pass 1; it advances by the
                // distance covered since lastTime (the start of the last whole step), normalised by
                // arc length, so each jump is longer than the one before.
                float distance = rate * time - (rate * lastTime);
                time += distance / CalculateLength();
            }
        }

        /// <summary>
        /// Writes the point at fraction t of the SVG path's arc length, in its own coordinates, to output[0].
        /// </summary>
        private void PositionAtInternal(Vector3 position, float t, Vector3[] output)
        {
            // The path is flattened once per Init and kept.
            if (flatLine == null)
            {
                setSpacing(0);
                flatLine = new Vector2[makePolyline(svgPoints, svgCommands, count, 0, 0, 0, 1, 1)];
                getPolyline(flatLine);
            }
            // The total length is summed again on each call and scaled by t clamped to 0..1.
            var line = flatLine;
            float left = 0;
            for (int k = 1; k < line.Length; k++)
                left += Vector2.Distance(line[k - 1], line[k]);
            left *= Mathf.Clamp01(t);
            // Walks segments while the remainder exceeds each one, and the last segment takes
            // whatever is left. Example: for points (0,0),(3,0),(3,4) and t 0.5, the target
            // distance is 3.5; subtracting 3 leaves 0.5 on the second segment, giving (3,0.5). At
            // least two flattened points are needed, since line[1] is read.
            int i = 1;
            for (; i < line.Length - 1 && left > Vector2.Distance(line[i - 1], line[i]); i++)
                left -= Vector2.Distance(line[i - 1], line[i]);
            output[0] = Vector2.MoveTowards(line[i - 1], line[i], left);
        }

        /// <summary>
        /// Turns toward target; false when it is where the path already stands.
        /// </summary>
        private bool LookAt(Vector2 target)
        {
            // Unity's Vector2 == treats nearly equal points as equal; the target reaches
            // transform.LookAt with z 0.
            if (target == (Vector2)transform.position)
                return false;
            transform.LookAt(target);
            return true;
        }

        /// <summary>
        /// makePolyline returns a point count, and getPolyline fills an array of that size, so each
        /// use calls them as a pair after setSpacing.
        /// </summary>
        [DllImport("visuals_d", CallingConvention = CallingConvention.Cdecl)] private static extern void setSpacing(double spacing);
        [DllImport("visuals_d", CallingConvention = CallingConvention.Cdecl)] private static extern void getPolyline([Out] Vector2[] output);
        [DllImport("visuals_d", CallingConvention = CallingConvention.Cdecl)] private static extern int makePolyline(Vector2d[] points, uint[] commands, int count, float x, float y, float angle, float sx, float sy);
    }
}
