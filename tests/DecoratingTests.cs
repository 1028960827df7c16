/*
 * Tests how brushes draw paths: progress while the pointer is held, finishing, falling back, the
 * tip-shape mesh layout, guideline reach, Bezier spacing and twisting. Brush builds a brush whose
 * tip is a list of TipShapeSegment values. Circle makes a 0.1-radius CirclePath with a given
 * decorator, and Mesh reads the mesh of a path's Drawing. A path advances in DoFrame only while
 * the static Path.Touched is true, so tests set it before drawing and clear it afterwards.
 */
using System.Linq;
using Brasanix;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class DecoratingTests : EngineTest
    {
        /// <summary>
        /// A segment of n identical points, with one normal and a uv of 0.5. With n = 0 its point
        /// array is empty.
        /// </summary>
        static TipShapeSegment Seg(int n, float x, float y) => new TipShapeSegment { points = Enumerable.Repeat(new Vector2(x, y), n).ToArray(), normals = new[] { new Vector2(x, y).normalized }, uvs = new[] { 0.5f } };

        static T Brush<T>(params TipShapeSegment[] tip) where T : Brush
        {
            var brush = Example.Scenes.Make<T>("brush");
            // With no segments given, the tip is three single points: left, top and right.
            brush.tipShape.segments = tip.Length > 0 ? tip : new[] { Seg(1, -1, 0), Seg(1, 0, 1), Seg(1, 1, 0) };
            return brush;
        }

        static Mesh Mesh(Path path) => path.Drawing.GetComponent<Drawing>().meshFilter.mesh;

        static CirclePath Circle(Decorator decorator, bool preview = false)
        {
            var path = new GameObject("circle").AddComponent<CirclePath>();
            path.Radius = 0.1f;
            path.SetDecorator(decorator);
            path.Init(preview);
            return path;
        }

        static PathPoint P(float x, float y, PointType type) => new PathPoint { position = new Vector2(x, y), type = type };

        [Fact]
        public void PathsDrawWhileHeldFinishAndFallBack()
        {
            var bezier = new GameObject("bezier").AddComponent<BezierPath>();
            bezier.points = new[] { P(0, 0, PointType.Line), P(0.1f, 0.2f, PointType.BezierConnect), P(0.2f, 0, PointType.BezierCorner) };
            // Offset shifts every computed point by (1, 1).
            bezier.Offset = new Vector2(1, 1);
            bezier.SetDecorator(Brush<Brush>());
            bezier.Init();
            foreach (var path in new Path[] { Circle(Brush<Brush>()), bezier })
            {
                path.BeginDecoration();
                int vertices = Mesh(path).vertexCount;
                float left = path.Line.Length;
                path.DoFrame();
                // A frame without Touched leaves the distance at 0.
                Assert.Equal(0, path.TraveledDistance);
                Path.Touched = true;
                for (int i = 0; i < 10; i++) path.DoFrame();
                // Ten held frames advance ten steps of DrawSpeed × deltaTime.
                Assert.Equal(10 * Config.DrawSpeed * Time.deltaTime, path.TraveledDistance, 4);
                // Drawing adds vertices and shortens the remaining guideline.
                Assert.True(Mesh(path).vertexCount > vertices && path.Line.Length < left);
                // The cap of 1000 frames stops a path that never finishes from hanging the test.
                for (int i = 0; i < 1000 && !path.Finished; i++) path.DoFrame();
                Path.Touched = false;
                Assert.Equal(path.Length, path.TraveledDistance);
                Assert.Equal(0, path.Line.Length);
                Assert.True(path.Points.Last() == path.CurrentPosition);
                float fallback = Config.FallbackDistance;
                Config.FallbackDistance = path.Length / 4;
                // Falling back a quarter of the length from the end leaves 0.75 of it drawn.
                path.FallBack(null);
                Assert.Equal(path.Length * 0.75f, path.TraveledDistance, 4);
                Config.FallbackDistance = fallback;
                path.FallBack(null);
                // With the configured distance, this second fallback lands back at 0.
                Assert.Equal(0, path.TraveledDistance);
            }
            // The Bezier stroke runs from its first anchor over the control's pull to its last, placed by Offset.
            Assert.True(bezier.Points[0] == new Vector2(1, 1));
            Assert.True(bezier.Points.Last() == new Vector2(1.2f, 1));
            Assert.Equal(1.1f, bezier.Points.Max(p => p.y), 2);
        }

        [Fact]
        public void TipOpeningsSmoothingSpacingAndGuidelineReach()
        {
            // An opening lays nothing; a smoothing segment lays its next one's point too: 3 vertices a section.
            var circle = Circle(Brush<Brush>(Seg(2, -1, 0), Seg(1, 0, 1), Seg(0, 1, 0)), true);
            Assert.Equal(3 * circle.Points.Length, Mesh(circle).vertexCount);
            // Each gap between consecutive points joins three vertex columns with two quads of six
            // indices each.
            Assert.Equal(6 * 2 * (circle.Points.Length - 1), Mesh(circle).triangles.Length);
            // A circle's guideline reaches ahead only as far as its frames allow, then all the way again.
            circle.StartOver();
            Path.Touched = true;
            circle.DoFrame();
            circle.DoFrame();
            // After two frames, the guideline in front covers only 2–10 vertices.
            Assert.InRange(circle.Line.front.mesh.vertexCount, 2, 10);
            for (int i = 0; i < Game.I.CirclePoints; i++) circle.DoFrame();
            Path.Touched = false;
            // After a full set of frames, the front line has 2 vertices for every point not yet
            // passed, where the passed share is traveled / length × CirclePoints.
            Assert.Equal(2 * (circle.Points.Length - (int)(circle.TraveledDistance / circle.Length * Game.I.CirclePoints)), circle.Line.front.mesh.vertexCount);
            // Spacing spreads a Bezier path's points evenly over its scaled length, wherever it starts.
            var line = new GameObject("line").AddComponent<BezierPath>();
            line.points = new[] { P(1, 0, PointType.Line), P(2, 0, PointType.Line), P(3, 0, PointType.Line) };
            line.Scale = 2;
            line.Spacing = 0.1f;
            line.SetDecorator(Brush<Brush>());
            line.Init();
            // The points lie from x = 1 to x = 3, a length of 2, and Scale 2 makes it 4.
            Assert.Equal(4, line.Length, 4);
            // Every gap except the last is 0.392 long.
            Assert.All(Enumerable.Range(1, line.Points.Length - 2), i => Assert.Equal(0.392f, Vector2.Distance(line.Points[i - 1], line.Points[i]), 3));
        }

        [Fact]
        public void AShippedLevelLaysIcingWhileHeld()
        {
            StartGame();
            var path = Gameplay.Instance.Level.CurrentSurface.CurrentPath;
            int before = Mesh(path).vertexCount;
            Host.Do("down 0 0");
            Host.Do("wait 30");
            // Holding at 0 0 for 30 frames adds vertices to the first path of the shipped level.
            Assert.True(Mesh(path).vertexCount > before);
        }

        [Fact]
        public void TwistBrushTwistsTheStroke()
        {
            var plain = Mesh(Circle(Brush<Brush>(), true)).vertices;
            var twisted = Mesh(Circle(Brush<TwistBrush>(), true)).vertices;
            Assert.Equal(plain.Length, twisted.Length);
            // The same tip gives the same vertex count, but twisting moves the vertices.
            Assert.NotEqual(plain, twisted);
        }
    }
}
