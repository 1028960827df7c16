using Brasanix;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CakeTests : EngineTest
    {
        [Fact]
        public void BackgroundBuildsItsQuadAndFadesToANewGradient()
        {
            // The camera the stand-in fills in sits on the background's object, 10 units from the quad.
            var bg = Scenes.Make<GradientBackground>("bg", b => b.transform.position = new Vector3(0, 0, -10));
            var quad = GameObject.Find("BackgroundGradient");
            var mesh = quad.GetComponent<MeshFilter>().mesh;
            Assert.Equal(4, mesh.vertexCount);
            Assert.Equal(23.09f, quad.transform.localScale.y, 2);
            Assert.Equal(Color.white, mesh.colors[0]);
            var to = new Gradient();
            to.SetKeys(new[] { new GradientColorKey(Color.red, 0), new GradientColorKey(Color.blue, 1) }, new GradientAlphaKey[0]);
            bg.FadeTo(to);
            Engine.Step(10);
            var c = quad.GetComponent<MeshFilter>().mesh.colors;
            Assert.True(c[0].g < 1 && c[0].g > 0);
            Engine.Step(20);
            c = quad.GetComponent<MeshFilter>().mesh.colors;
            Assert.Equal((Color.red, Color.red, Color.blue), (c[0], c[1], c[3]));
        }

        [Fact]
        public void CameraShakesOnceAtATimeAndANewMoveStopsTheLast()
        {
            var home = new Vector3(0, 0, -10);
            var cam = Scenes.Make<CameraController>("cam", c => c.transform.position = home);
            cam.Shake();
            Engine.Step(3);
            cam.Shake();
            Engine.Step(30);
            Assert.Equal(home, cam.transform.position);
            cam.Move(new Vector3(0, 0, -20), Vector3.zero, 1);
            Engine.Step(10);
            var b = new Vector3(5, 0, -5);
            cam.Move(b, Vector3.zero, 0.1f);
            Engine.Step(60);
            Assert.True(b == cam.transform.position);
            cam.Mode = CameraMode.Random;
            cam.ZoomToDefault();
            Engine.Step(40);
            Assert.Equal(10f, cam.transform.position.magnitude, 3);
        }
    }
}
