/*
 * Checks startup with and without the accepted policy, routing of the back key to the topmost
 * screen, the shield's fade and cancelling, and the localization fallback.
 */
using Path = System.IO.Path;
using System.IO;
using System.Linq;
using Brasanix;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class StartTests : EngineTest
    {
        [Fact]
        public void WithoutThePolicyNothingOpens()
        {
            // No policy flag is set, so after 30 frames no scene exists and the Game singleton is
            // not loaded.
            Host.Start(DataDir);
            Engine.Step(30);
            Assert.Empty(Object.FindObjectsOfType<Brasanix.Scene>());
            Assert.False(Singleton<Game>.Loaded);
        }

        [Fact]
        public void WithThePolicyTheFirstScreensOpen()
        {
            StartGame();
            Assert.Equal(new[] { "Gameplay", "GlobalUI", "Home" }, Engine.LoadedScenes);
            Assert.True(SceneController.I.Find<UIHome>().Opened);
            // Describe lists the open screens and then the visible texts, separated by a newline;
            // the match is exact.
            Assert.Equal("screens: GameplayScene, UIGlobal, UIHome\ntexts: Level 1 | Normal | 0 | Level 1", Host.Describe());
        }

        /// <summary>
        /// Counts back presses so the test can see which screen received the key.
        /// </summary>
        private class Probe : Brasanix.Scene
        {
            public int backs;
            public override void OnBackButtonPressed() => backs++;
        }

        [Fact]
        public void BackKeyReachesTheTopScreen()
        {
            StartGame();
            var below = new GameObject("below").AddComponent<Probe>();
            var top = new GameObject("top").AddComponent<Probe>();
            SceneController.I.Show(below, null);
            SceneController.I.Show(top, null);
            // Only the last scene shown receives Escape; once it is closed, the one below receives
            // it and becomes LastScene.
            Host.Do("key Escape");
            Assert.Equal((0, 1), (below.backs, top.backs));
            top.Close();
            Host.Do("key Escape");
            Assert.Equal(1, below.backs);
            Assert.Same(below, SceneController.I.LastScene);
        }

        [Fact]
        public void ShieldFadesAndALaterCallStopsTheEarlier()
        {
            var shield = Scenes.Make<SceneShield>("shield");
            var image = shield.GetComponentInChildren<Image>();
            // Show fades to an alpha of 0.7 within 30 frames.
            shield.Show();
            Engine.Step(30);
            Assert.Equal(0.7f, image.color.a, 3);
            bool done = false;
            shield.Show(1f, () => done = true);
            Engine.Step(3);
            // Hide three frames into the second Show stops it: the alpha ends at 0 and its
            // callback never runs.
            shield.Hide();
            Engine.Step(30);
            Assert.Equal(0f, image.color.a, 3);
            Assert.False(done);
        }

        [Fact]
        public void LocalizationFallsBackToEnglish()
        {
            var l = Localization.I;
            // A key with a Korean entry returns it; a key with only English returns English.
            l.Init(SystemLanguage.Korean);
            Assert.Equal("상점", l.Get("SHOP"));
            Assert.Equal("Restore Purchases", l.Get("RESTORE"));
            // A missing key comes back wrapped in quotes, and GetSuggest matches by prefix.
            Assert.Equal("\"NOPE\"", l.Get("NOPE"));
            Assert.Contains("shop", Localization.GetSuggest("SHO"));
        }
    }
}
