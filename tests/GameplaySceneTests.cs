using System.IO;
using Brasanix;
using Example;
using UnityEngine;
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

        [Fact]
        public void NavigationMovesTheLevelNumbers()
        {
            var scene = Start();
            Assert.True(scene.Opened && Gameplay.Instance.Level);
            Profile.LevelNumber = 1;
            scene.Restart(1);
            Assert.Equal((1, LevelModel.Start), (Profile.DefaultLevelNumber, Profile.SpecialLevelNumber));
            scene.Next();
            Assert.Equal((2, "New_Pastry_Tut"), (Profile.SpecialLevelNumber, AdsManager.PlacementName));
            scene.Skip();
            Assert.Equal(5, Profile.SpecialLevelNumber);
            scene.Prev();
            Assert.Equal((0, LevelModel.Start, ""), (Profile.DefaultLevelNumber, Profile.SpecialLevelNumber, AdsManager.PlacementName));
            Profile.LevelNumber = -1;
            scene.Next();
            Assert.Equal((1, 0, "Start"), (Profile.DefaultLevelNumber, Profile.LastLevel, AdsManager.PlacementName));
            Profile.LevelNumber = 15;
            scene.Restart(2);
            scene.Next();
            Assert.Equal((14, "Level_50"), (Profile.LastLevel, AdsManager.PlacementName));
            Assert.Contains("Product not found or not available", Debug.Messages);
            Assert.False(IAP.I.Purchasing || Profile.I.VIP);
            Profile.LevelNumber = 0;
            scene.Next();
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
                Assert.Equal((64, 48), (png[19], png[23]));
            }
            finally { (Screen.width, Screen.height) = (1080, 1920); }
        }
    }
}
