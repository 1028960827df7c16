/*
 * Drives cake levels, cake boxes, the gradient background and the camera controller through the
 * test engine. Surface builds a CakeSurface with one CirclePath per radius, and every path on it
 * shares one brush. MakeCake adds a CakeRenderer and assigns the surfaces array. The level test
 * defines Frame as Engine.Step followed by the current surface's DoFrame, then follows paths,
 * obstacles, progress and surface changes to the end.
 */
using System.Reflection;
using Brasanix;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CakeTests : EngineTest
    {
        static void Set(object o, string field, object value) => o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);

        // A surface with a circle path of each radius.
        static CakeSurface Surface(Transform cake, int order, params float[] radii) => Scenes.Make<CakeSurface>("surface", s =>
        {
            // Sets the surface's private order, which the box test uses to tell the top layer (2)
            // from the one below (1).
            Set(s, "order", order);
            var brush = Scenes.Make<Brush>("brush");
            foreach (var r in radii)
                Scenes.Make<CirclePath>("path", c => { c.Radius = r; c.SetDecorator(brush); }, s.transform);
        }, cake);

        static Cake MakeCake(Transform parent, params CakeSurface[] surfaces) => Scenes.Make<Cake>("cake", c =>
        {
            Scenes.Make<CakeRenderer>("renderer", null, c.transform);
            // The array is written from inside the make callback, so the cake already has its
            // surfaces when the callback returns.
            Set(c, "surfaces", surfaces);
        }, parent);

        [Fact]
        public void LevelIsDecoratedSurfaceAfterSurface()
        {
            Scenes.Make<GradientBackground>("bg");
            CakeSurface a = null, b = null;
            Obstacle rock = null;
            RayFire.RayfireRigid piece = null;
            var level = Scenes.Make<Level>("level", l =>
            {
                Set(l, "backgroundColor", Color.red);
                var cake = MakeCake(l.transform);
                a = Surface(cake.transform, 1, 0.05f, 0.1f);
                b = Surface(cake.transform, 2, 0.05f);
                // The surfaces can only be made under the cake after the cake exists, so the array
                // is assigned again once they do.
                Set(cake, "surfaces", new[] { a, b });
                // Across the second path of the first surface, a quarter of the way round.
                rock = Scenes.Make<Obstacle>("rock", o =>
                {
                    o.transform.localPosition = new Vector3(0, 0, 0.1f);
                    o.transform.localScale = Vector3.one * 0.02f;
                    // The rock's own collider is stored in its private field and made a trigger,
                    // so the bag's small box overlaps it.
                    Set(o, "collider", o.gameObject.AddComponent<BoxCollider>());
                    o.GetComponent<Collider>().isTrigger = true;
                }, a.transform);
                // A RayfireRigid under a jelly obstacle on the second surface; it is checked for
                // Exploded once that surface is finished.
                piece = Scenes.Make<RayFire.RayfireRigid>("piece", null, Scenes.Make<Obstacle>("jelly", null, b.transform).transform);
            });
            // The bag's collider is only 0.01 across, so it meets the rock only when the rock lies
            // on the path.
            var bag = Scenes.Make<PastryBag>("bag", g => g.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.01f);
            var progress = Scenes.Make<ProgressListener>("progress");
            level.Init();
            level.Begin(bag, progress);
            // The surface's frame is run by hand after each engine step, so drawing advances
            // exactly one frame per call.
            void Frame() { Engine.Step(); level.CurrentSurface.DoFrame(); }
            var first = a.Paths[0];
            Frame();
            // Nothing is drawn until Path.Touched is set.
            Assert.Equal(0, first.TraveledDistance);
            Path.Touched = true;
            // The progress total covers both surfaces from the start, before any drawing.
            Assert.Equal(a.TotalLength + b.TotalLength, progress.TotalLength);
            while (!first.Finished) Frame();
            // Finishing the first path moves the surface to its second path, and that path's
            // length is counted as finished.
            Assert.Same(a.Paths[1], a.CurrentPath);
            Assert.Equal(first.Length, progress.FinishedLength);
            float before;
            // Keeps stepping while the distance still grows, so the loop ends on the first frame
            // that makes no progress, here where the rock blocks the bag.
            do { before = a.CurrentPath.TraveledDistance; Frame(); } while (a.CurrentPath.TraveledDistance > before);
            // The stall happens within 0.01 of the second path's start.
            Assert.True(a.CurrentPath.TraveledDistance < 0.01f && progress.CurrentPathLength < 0.01f);
            rock.Destroy();
            while (!a.Finished) Frame();
            // Assert.False relies on Unity treating a destroyed object as false.
            Assert.False(rock);
            // NextSurface returns true while another surface remains and makes it current.
            Assert.True(level.NextSurface());
            Assert.Same(b, level.CurrentSurface);
            while (!b.Finished) Frame();
            Assert.True(piece.Exploded);
            Path.Touched = false;
            // After the last surface, NextSurface returns false.
            Assert.False(level.NextSurface());
            Assert.Equal(1f, progress.GetComponentInChildren<Foundation.UI.UIProgress>().Progress, 4);
            // One second after the end, the cake has turned past 90 degrees about y, and the
            // background takes the level's red.
            Engine.Step(60);
            Assert.True(level.Cake.transform.eulerAngles.y > 90);
            Assert.Equal(Color.red, GameObject.Find("BackgroundGradient").GetComponent<MeshFilter>().mesh.colors[0]);
        }

        [Fact]
        public void BoxTakesTheCakeOrItsTopLayerAndSetsItsLook()
        {
            // Builds the hierarchy the box looks for: a body renderer as child 0, holding an inner
            // object whose band and label renderers come first and second.
            CakeBox Box() => Scenes.Make<CakeBox>("box", b =>
            {
                var inner = new GameObject("inner").transform;
                inner.SetParent(new GameObject("body", typeof(MeshRenderer)).transform);
                inner.parent.SetParent(b.transform);
                new GameObject("band", typeof(MeshRenderer)).transform.SetParent(inner);
                new GameObject("label", typeof(MeshRenderer)).transform.SetParent(inner);
                Set(b, "strapColor", Color.green);
            });
            new GameObject("camera", typeof(Camera));
            var bare = MakeCake(null);
            var box = Box();
            box.Animate(bare);
            // 150 frames is 2.5 seconds. A cake with no surfaces ends with the box gone and the
            // cake shrunk to 0.01.
            Engine.Step(150);
            Assert.False(box);
            Assert.Equal(0.01f, bare.transform.localScale.x, 3);

            var top = Surface(null, 2);
            box = Box();
            // With two surfaces, the one with order 2 is taken: it is parented under the box's own
            // surface, and the box stays.
            box.Animate(MakeCake(null, top, Surface(null, 1)));
            Engine.Step(150);
            Assert.True(box);
            Assert.Same(box.Surface.transform, top.transform.parent);

            var body = box.transform.GetChild(0).GetComponent<Renderer>();
            var template = body.sharedMaterial;
            box.Upgrade();
            var upgrade = body.sharedMaterial;
            // Upgrade gives the body a new material rather than the template.
            Assert.NotSame(template, upgrade);
            // The frosting's start colour becomes (0, 187, 250) out of 255.
            Assert.Equal(new Color(0, 187 / 255f, 250 / 255f), box.Surface.Frosting.main.startColor.gradient.Evaluate(0));
            box.Downgrade(template);
            Assert.Same(template, body.sharedMaterial);
            box.Init(true);
            // Init(true) brings back the same upgraded material instance, not a new one.
            Assert.Same(upgrade, body.sharedMaterial);
            var marks = box.transform.GetChild(0).GetChild(0).GetComponentsInChildren<Renderer>();
            // The band takes strapColor (green), and the label is white.
            Assert.Equal((Color.green, Color.white), (marks[0].material.color, marks[1].material.color));
        }

        [Fact]
        public void BackgroundBuildsItsQuadAndFadesToANewGradient()
        {
            // The camera the stand-in fills in sits on the background's object, 10 units from the quad.
            var bg = Scenes.Make<GradientBackground>("bg", b => b.transform.position = new Vector3(0, 0, -10));
            var quad = GameObject.Find("BackgroundGradient");
            // At 10 units and a 60-degree vertical field of view, the height is 2 × 10 × tan 30° ≈
            // 23.09. The width is that height times the aspect.
            Assert.Equal(23.09f, quad.transform.localScale.y, 2);
            Assert.Equal(23.09f * bg.GetComponentInChildren<Camera>().aspect, quad.transform.localScale.x, 2);
            // Before any fade, the vertex colours are white.
            Assert.Equal(Color.white, quad.GetComponent<MeshFilter>().mesh.colors[0]);
            var to = new Gradient();
            to.SetKeys(new[] { new GradientColorKey(Color.red, 0), new GradientColorKey(Color.blue, 1) }, new GradientAlphaKey[0]);
            bg.FadeTo(to);
            Engine.Step(30);
            var c = quad.GetComponent<MeshFilter>().mesh.colors;
            // After 30 frames the fade has fully reached the new gradient, with red on vertices 0
            // and 1 and blue on vertex 3.
            Assert.Equal((Color.red, Color.red, Color.blue), (c[0], c[1], c[3]));
        }

        [Fact]
        public void CameraShakesOnceAtATimeAndANewMoveStopsTheLast()
        {
            var home = new Vector3(0, 0, -10);
            var cam = Scenes.Make<CameraController>("cam", c => c.transform.position = home);
            cam.Shake();
            Engine.Step(3);
            // A second shake three frames into the first must not add to it. After 30 more frames
            // the camera is back exactly at home.
            cam.Shake();
            Engine.Step(30);
            Assert.Equal(home, cam.transform.position);
            cam.Move(new Vector3(0, 0, -20), Vector3.zero, 1);
            Engine.Step(10);
            var b = new Vector3(5, 0, -5);
            // This move starts while the 1-second move is still running.
            cam.Move(b, Vector3.zero, 0.1f);
            Engine.Step(60);
            // The == on Vector3 is Unity's approximate equality. The camera ends on the new
            // target, so the earlier move no longer pulls it.
            Assert.True(b == cam.transform.position);
        }
    }
}
