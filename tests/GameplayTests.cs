/*
 * Tests the gameplay flow from a Gameplay object built directly. Level starts the host, opens
 * UIGlobal and picks DefaultLevelNumber before Init, then gives the bag a 0.01 collider. State
 * reads GameStateManager's current state, and Texts joins every label with "|", so tests can
 * follow states, labels, fail counts and profile counters.
 */
using Brasanix;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class GameplayTests : EngineTest
    {
        private Gameplay Level(int defaultLevelNumber = 2)
        {
            Host.Start(DataDir);
            Scene.Open<UIGlobal>();
            Profile.DefaultLevelNumber = defaultLevelNumber;
            var g = Scenes.Make<Gameplay>("Gameplay");
            g.PastryBag.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.01f;
            g.Init();
            return g;
        }

        private static GameState State(Gameplay g) => g.GetComponent<GameStateManager>().CurrentState;

        private static string Texts(Gameplay g) => string.Join("|", System.Array.ConvertAll(g.GetComponentsInChildren<Text>(), t => t.text));

        [Fact]
        public void LevelIsDecoratedPausedAndWonOnce()
        {
            var g = Level();
            Host.Do("wait 2");
            // Two frames in, the labels read "Level 1|Normal" and the game waits in BoxState.
            Assert.Equal("Level 1|Normal", Texts(g));
            Assert.IsType<BoxState>(State(g));
            Host.Do("down 0 0");
            Host.Do("wait 20");
            var done = g.Level.CurrentSurface.CurrentPath.TraveledDistance;
            Assert.True(done > 0);
            g.Pause();
            Host.Do("wait 20");
            // While paused, 20 frames add no distance.
            Assert.Equal(done, g.Level.CurrentSurface.CurrentPath.TraveledDistance);
            g.Resume();
            // Up to 200 frames are stepped one at a time until WinState is reached.
            for (int i = 0; i < 200 && !(State(g) is WinState); i++) Host.Do("wait 1");
            Assert.IsType<WinState>(State(g));
            Assert.Contains("YOU WON!", Host.Describe());
            Assert.Equal(g.TotalLength, g.FinishedLength);
            Assert.Equal((1, 1), (Profile.SpecialLevelNumber, Profile.BeatenLevels.Count));
            Profile.LevelNumber = 0;
            g.Win();
            // With LevelNumber 0, a second Win sets the special level to 0 and adds no beaten
            // level.
            Assert.Equal((0, 1), (Profile.SpecialLevelNumber, Profile.BeatenLevels.Count));
        }

        [Fact]
        public void AnObstacleRevivesWithAnAdAndLosesOnTheSixthFailOrWithoutFill()
        {
            var g = Level(4);
            var jelly = g.Level.GetComponentInChildren<Jelly>();
            Host.Do("down 0 0");
            // Holds until the first fail, which comes near the path's start.
            for (int i = 0; i < 100 && g.FailCount == 0; i++) Host.Do("wait 1");
            Assert.True(g.Level.CurrentSurface.CurrentPath.TraveledDistance < 0.01f);
            Host.Do("wait 150");
            Assert.Equal(1, g.FailCount);
            Assert.IsType<PlayState>(State(g));
            // After 150 frames the game is back in play with one fail, and the jelly is gone.
            Assert.False(jelly);
            var rock = new GameObject("rock").AddComponent<Jelly>();
            // Four more hits make fails 2–5 and stay in play. The next one, the sixth, loses.
            for (int i = 0; i < 4; i++) g.Obstacle(rock);
            Assert.IsType<PlayState>(State(g));
            g.Obstacle(rock);
            Assert.IsType<LoseState>(State(g));

            AdNetwork.Fill = false;
            g.FailCount = 0;
            g.Init();
            g.Obstacle(rock);
            // Without ad fill, the first hit after Init loses.
            Assert.IsType<LoseState>(State(g));
        }

        [Fact]
        public void TheBezierLevelsKeyIsCollectedWhereTheBagPasses()
        {
            StartGame();
            Host.Do("press Restart 5");
            Assert.IsType<BezierPath>(Gameplay.Instance.Level.CurrentSurface.CurrentPath);
            Host.Do("down 0 0");
            Host.Do("wait 5");
            // Five frames in, the bag has not reached the key. By 65 frames it has.
            Assert.Equal(0, Profile.I.KeyAmount);
            Host.Do("wait 60");
            Assert.Equal(1, Profile.I.KeyAmount);
        }

        [Fact]
        public void ToggleTypeFlipsAndRestartsAndPlayFillsTheBox()
        {
            var g = Level();
            Host.Do("down 0 0");
            Host.Do("wait 10");
            g.ToggleType();
            // Toggling mid-play switches to index 1, "Hard" and BoxState. Toggling again returns
            // to Normal.
            Assert.Equal((1, "Level 2|Hard"), (Profile.LevelNumber, Texts(g)));
            Assert.IsType<BoxState>(State(g));
            g.ToggleType();
            Assert.Equal("Level 1|Normal", Texts(g));
            g.Play();
            g.Play();
            // Two Play calls bring CakeSpawn to 2.
            Assert.Equal(2, Profile.CakeSpawn);
            // A winning player's last slot takes a key-locked pastry for a key, and that pastry goes into the box.
            PlayerPrefs.SetInt("Wins", 1);
            var locked = new GameObject("locked").AddComponent<Pastry>();
            locked.gameObject.AddComponent<AntiPastryBuff>().Count = 6;
            int keys = g.KeyAmount;
            g.Play();
            Assert.Equal(keys - 1, g.KeyAmount);
            // The pastry is read from the private boxItem field.
            Assert.Contains(locked, ((Profile.BoxItem)typeof(Gameplay).GetField("boxItem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(g)).pastries);
        }
    }
}
