/*
 * Drives the gameplay scene through the host's text commands and through GameplayScene's
 * navigation methods, reading the level label and profile counters after each move. Start runs
 * StartGame and returns the opened scene. Label reads the first Text under Gameplay.
 */
using System.IO;
using Brasanix;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class GameplaySceneTests : EngineTest
    {
        private GameplayScene Start()
        {
            StartGame();
            return SceneController.I.Find<GameplayScene>();
        }

        private static string Label() => Gameplay.Instance.GetComponentInChildren<Text>().text;

        [Fact]
        public void WinThenNextLoadsAndLabelsTheNextLevel()
        {
            StartGame();
            Host.Do("down 0 0");
            // Holding for 300 frames finishes the first level.
            Host.Do("wait 300");
            Assert.Contains("YOU WON!", Host.Describe());
            Host.Do("press Next");
            // The next level is labelled Level 2 and has two surfaces.
            Assert.Equal(("Level 2", 2), (Label(), Gameplay.Instance.Level.Cake.Surfaces.Length));
        }

        [Fact]
        public void RestartAfterAnObstaclesLossPlaysOn()
        {
            // Without ad fill, an obstacle hit ends in a loss rather than a revive.
            AdNetwork.Fill = false;
            StartGame();
            Host.Do("press Restart 4");
            Host.Do("down 0 0");
            Host.Do("wait 200");
            Host.Do("up");
            Assert.Contains("WATCH OUT", Host.Describe());
            Host.Do("press restartButton");
            Host.Do("down 0 0");
            Host.Do("wait 10");
            Assert.DoesNotContain("WATCH OUT", Host.Describe());
            // After Restart, drawing moves again and the warning is gone.
            Assert.True(Gameplay.Instance.Level.CurrentSurface.CurrentPath.TraveledDistance > 0);
        }

        [Fact]
        public void NavigationLoadsTheLevelsItNames()
        {
            var scene = Start();
            Assert.True(scene.Opened && Gameplay.Instance.Level);
            scene.Restart(1);
            // Labels show the level index plus one, so index 1 reads "Level 2".
            Assert.Equal((1, "Level 2"), (Profile.DefaultLevelNumber, Label()));
            scene.Next();
            Assert.Equal(("Level 3", "New_Pastry_Tut"), (Label(), AdsManager.PlacementName));
            scene.Skip();
            // Skip jumps from Level 3 to Level 6, and Prev then goes back one.
            Assert.Equal("Level 6", Label());
            scene.Prev();
            Assert.Equal("Level 5", Label());
            Profile.LevelNumber = 1;
            scene.Prev();
            // Going back from level 1 resets to index 0 and the start special level, with an empty
            // placement name.
            Assert.Equal((0, LevelModel.Start, ""), (Profile.DefaultLevelNumber, Profile.SpecialLevelNumber, AdsManager.PlacementName));
            Profile.LevelNumber = -1;
            scene.Next();
            // Next from −1 gives index 1, LastLevel 0 and the placement "Start".
            Assert.Equal((1, 0, "Start"), (Profile.DefaultLevelNumber, Profile.LastLevel, AdsManager.PlacementName));
            Profile.LevelNumber = 15;
            scene.Restart(2);
            scene.Next();
            Assert.Equal((14, "Level_50"), (Profile.LastLevel, AdsManager.PlacementName));
            // The purchase attempted on this path logs that the product is not found and changes
            // no VIP state.
            Assert.Contains("Product not found or not available", Debug.Messages);
            Assert.False(IAP.I.Purchasing || Profile.I.VIP);
            Profile.LevelNumber = 0;
            scene.Next();
            // From level 0, Next loads the Home scene.
            Assert.Contains("Home", Engine.LoadedScenes);
            Assert.Equal(0, Profile.DefaultLevelNumber);
        }

        [Fact]
        public void ScreenShotIsAPngOfTheScreensSize()
        {
            var scene = Start();
            (Screen.width, Screen.height) = (64, 48);
            try
            {
                scene.TakeScreenShot();
                Engine.Step();
                var png = File.ReadAllBytes(Directory.GetFiles(DICommon.EmailPath, "*_64x48_*.png")[0]);
                // A PNG header stores width and height as big-endian 4-byte values at offsets 16
                // and 20. Since 64 and 48 are below 256, their low bytes at 19 and 23 hold them.
                Assert.Equal((64, 48), (png[19], png[23]));
            }
            finally { (Screen.width, Screen.height) = (1080, 1920); }
        }
    }
}
