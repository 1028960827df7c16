/*
 * Drives the academy decorating screen through the host's text commands ("down", "move", "up",
 * "press", "key") and checks its state, partly by reflection on private fields of AcademyGameplay.
 * Open starts the game, presses Academy on UIHome and returns the scene it opened; each test calls
 * it first. Stamps counts the SpriteRenderers under one cake surface, so drawing shows up as a
 * rise in that count. WinFx counts the winFx clones in the scene.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Brasanix;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class AcademyTests : EngineTest
    {
        private static AcademyGameplay G => AcademyGameplay.Instance;

        private static object Field(string name) => typeof(AcademyGameplay).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(G);

        /// <summary>
        /// A field holding a Button is judged by its gameObject's activeSelf; any other field is
        /// cast to GameObject.
        /// </summary>
        private static bool Shown(string field) => (Field(field) as Button)?.gameObject.activeSelf ?? ((GameObject)Field(field)).activeSelf;

        private static int Stamps(int surface) => G.Level.Cake.Surfaces[surface].GetComponentsInChildren<SpriteRenderer>().Length;

        private static int WinFx => Object.FindObjectsOfType<Transform>().Count(t => t.name == "winFx(Clone)");

        private AcademyGameplayScene Open()
        {
            StartGame();
            Scene.Open<UIHome>();
            Host.Do("press Academy");
            return SceneController.I.Find<AcademyGameplayScene>();
        }

        private static void Stroke()
        {
            Host.Do("down 200 400");
            Host.Do("move 900 1600");
            Host.Do("up");
        }

        [Fact]
        public void TouchDrawsAndCompleteDecorationWinsWithTheNextButton()
        {
            Open();
            Assert.Contains("Level 1", Host.Describe());
            Assert.False(Shown("completeDecorationButton") || Shown("nextButton"));
            var before = Stamps(0);
            var icing = G.PastryBag.GetComponentInChildren<ParticleSystem>();
            Host.Do("down 200 400");
            Assert.True(icing.isPlaying);
            Host.Do("move 900 1600");
            Host.Do("up");
            Assert.False(icing.isPlaying);
            var drawn = Stamps(0);
            // The stroke from (200,400) to (900,1600) must leave more than five new stamps, not
            // just one.
            Assert.True(drawn > before + 5);
            Assert.True(Shown("completeDecorationButton"));
            Host.Do("press CompleteDecoration");
            Assert.True(Shown("nextButton") && !Shown("completeDecorationButton"));
            Assert.Equal(1, WinFx);
            Stroke();
            // Once the level is won, a further stroke adds no stamps.
            Assert.Equal(drawn, Stamps(0));
        }

        [Fact]
        public void RestartOpensLevelISurfaceAfterSurfaceAndTheShotIsSaved()
        {
            var scene = Open();
            scene.TakeScreenShot();
            Assert.Single(Directory.GetFiles(DICommon.EmailPath, "*_1080x1920_*.png"));
            scene.Restart(1);
            Assert.Contains("Level 2", Host.Describe());
            Assert.Equal(2, G.Level.Cake.Surfaces.Length);
            G.CompleteDecoration();
            // Level 2 has two surfaces, so completing the first only moves on to the second and
            // Next stays hidden.
            Assert.False(Shown("nextButton"));
            var before = Stamps(1);
            Stroke();
            Assert.True(Stamps(1) > before);
            G.CompleteDecoration();
            Assert.True(Shown("nextButton"));
            ((Button)Field("nextButton")).onClick.Invoke();
            Assert.Contains("Level 3", Host.Describe());
            Assert.False(Shown("nextButton"));
            // Moving through levels with Restart and Next leaves the profile's Level at 0.
            Assert.Equal(0, Profile.I.Level);
        }

        [Fact]
        public void BackKeyGoesHome()
        {
            Open();
            Host.Do("key Escape");
            // After Escape, UIHome is on top and Gameplay.Instance still exists, but
            // AcademyGameplay.Instance is gone.
            Assert.True(SceneController.I.Top is UIHome && Gameplay.Instance && !G);
            Assert.DoesNotContain(Debug.Messages, m => m.Contains("Exception"));
        }
    }
}
