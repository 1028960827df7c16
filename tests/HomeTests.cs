/*
 * Drives the home screen, the result screen and the rate dialog of a started game. Host.Do presses
 * buttons, sends keys and waits frames. The tests then check scenes through SceneController, data
 * through Profile, and outside effects through the recorded analytics events, opened URLs and quit
 * flag. Each test inherits a reset engine and its own data folder from EngineTest.
 */
using Path = System.IO.Path;
using System.IO;
using System.Linq;
using Brasanix;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Firebase.Analytics.FirebaseAnalytics;

namespace Tests
{
    public class HomeTests : EngineTest
    {
        /// <summary>
        /// A scene that was never created gives null from Find, and the pattern match turns that
        /// into false, so "not open" and "not there" read the same.
        /// </summary>
        private static bool Open<T>() where T : Scene => SceneController.I.Find<T>() is T s && s.Opened;

        /// <summary>
        /// A missing child makes transform.Find return null and the test throws rather than
        /// returning false; activeSelf reads only the child's own flag, not its parents'.
        /// </summary>
        private static bool Active(Component c, string child) => c.transform.Find(child).gameObject.activeSelf;

        [Fact]
        public void HomeShowsTheLevelAndBadgeAndItsButtonsWork()
        {
            StartGame();
            Assert.True(Open<UIHome>());
            // Home is hidden so the profile changes below are read when it is opened again.
            SceneController.I.Hide(SceneController.I.Find<UIHome>());
            // The label is expected to show one more than the stored special level number: 4 reads
            // "Level 5".
            Profile.SpecialLevelNumber = 4;
            // With one skin added and the starting coins, the badge is expected off; with 20 coins
            // on the next opening it is expected on.
            Profile.I.AddCharacterSkin(Game.GetModel<CharacterSkinModel>().Query(1).name);
            var home = Scene.Open<UIHome>();
            Assert.Equal("Level 5", home.GetComponentInChildren<Text>().text);
            Assert.False(Active(home, "notification"));
            SceneController.I.Hide(home);
            Profile.I.CoinAmount = 20;
            home = Scene.Open<UIHome>();
            Assert.True(Active(home, "notification"));

            // The Start button toggles settings: the first press shows them and sets timeScale to
            // 0, the second hides them and sets it back to 1.
            Host.Do("button Start");
            Assert.True(Active(home, "UISettings") && Time.timeScale == 0);
            Host.Do("button Start");
            Assert.True(!Active(home, "UISettings") && Time.timeScale == 1);
            Host.Do("button Start");
            Host.Do("key Escape");
            Assert.True(!Active(home, "UISettings") && Time.timeScale == 1);
            // Settings opened through code must also close on Escape, without the key falling
            // through to the exit dialog.
            home.Settings();
            Host.Do("key Escape");
            Assert.False(Active(home, "UISettings") || Open<UIExit>());
            Host.Do("key Escape");
            Host.Do("key Escape");
            Assert.True(Open<UIExit>());
            // Back dismisses the exit dialog; Escape reopens it and Exit sets the quit flag.
            Host.Do("press Back");
            Assert.False(Open<UIExit>());
            Host.Do("key Escape");
            Host.Do("press Exit");
            Assert.True(Application.QuitRequested);

            // Single also proves that no other URL was opened earlier in this test.
            home.Rate();
            Assert.Contains("store/apps/details?id=", Application.OpenedUrls.Single());
            home.Shop();
            Assert.True(Open<UIShop>());
            home.Academy();
            Assert.True(Open<AcademyGameplayScene>());
        }

        [Fact]
        public void ResultShowsTheOutcomeFillsSavesAndGoesOn()
        {
            StartGame();
            // Marked as rated, so the later check that no rate dialog opens does not depend on the
            // games-for-rating count.
            Profile.I.IsRated = true;
            var g = Gameplay.Instance;
            g.Lose();
            Assert.Contains("THE WALLS!", Host.Describe());
            // The loss message depends on the finished length: 0 gives "THE WALLS!", 0.25 gives
            // "THE CORNERS!".
            g.FinishedLength = 0.25f;
            g.Lose();
            Assert.Contains("THE CORNERS!", Host.Describe());

            // Events comes from the static FirebaseAnalytics import; clearing it leaves only the
            // events of this win for the level_complete check.
            Events.Clear();
            (g.TotalLength, g.CurrentPathLength) = (1, 0.25f);
            g.Win();
            var result = SceneController.I.Find<UIResult>();
            var save = Path.Combine(DataDir, "save.dat");
            // The file is deleted after 2 frames and is still absent 10 frames later, so the win
            // is not saved in its first frames; after 120 more frames it must be there.
            Host.Do("wait 2");
            File.Delete(save);
            Host.Do("wait 10");
            Assert.Contains("YOU WON!", Host.Describe());
            Assert.False(File.Exists(save));
            Host.Do("wait 120");
            Assert.True(File.Exists(save) && Active(result, "nextButton") && !Active(result, "restartButton"));
            // With a current length of 0.25 out of a total of 1, the fill is expected at 0.5,
            // compared to 3 decimal places.
            Assert.Equal(0.5f, result.transform.Find("fill").GetComponent<Image>().fillAmount, 3);
            Assert.Contains(("level_complete", "level", "1"), Events);
            Assert.Contains("Level 2", Host.Describe());

            result.Next();
            Host.Do("wait 10");
            Assert.False(Open<UIResult>() || Open<UIRate>());
            // After Next, the gameplay state machine is expected back in BoxState.
            Assert.IsType<BoxState>(g.GetComponent<GameStateManager>().CurrentState);
        }

        [Fact]
        public void RateOpensEveryGamesForRatingResultsUntilRated()
        {
            var file = Path.Combine(DataDir, "remote.json");
            Directory.CreateDirectory(DataDir);
            // The remote file must exist before StartGame so that the fetched config carries
            // games_for_rating 2.
            File.WriteAllText(file, "{\"games_for_rating\":2}");
            Firebase.RemoteConfig.FirebaseRemoteConfig.FilePath = file;
            StartGame();
            // Polls for up to 5000 ms, because the value can arrive after Start returns.
            var ok = System.Threading.SpinWait.SpinUntil(() => Config.I.GamesForRating == 2, 5000);
            // The static path is cleared before the assert, so a failed wait does not leave it set
            // for other tests.
            Firebase.RemoteConfig.FirebaseRemoteConfig.FilePath = null;
            Assert.True(ok);
            // One lost game, then 30 frames so the result screen and any rate dialog can open.
            void Result()
            {
                Gameplay.Instance.Lose();
                Host.Do("wait 30");
            }
            // With games_for_rating 2, the first result opens no dialog and the second does.
            Result();
            Assert.False(Open<UIRate>());
            Result();
            var rate = SceneController.I.Find<UIRate>();
            Assert.True(rate.Opened);
            // Rating 2 stars opens the store page for this app, sets both rating flags, and shows
            // the single child named Stars2.
            rate.Rate(2);
            Assert.EndsWith("store/apps/details?id=" + Application.identifier, Application.OpenedUrls.Single());
            Assert.True(Profile.I.IsRated && Profile.I.IsRateDialogShown);
            Assert.Equal("Stars2", rate.GetComponentsInChildren<Transform>().Single(t => t.name.StartsWith("Stars")).name);
            // The dialog stays open for 29 frames and is closed after 31.
            Host.Do("wait 29");
            Assert.True(rate.Opened);
            Host.Do("wait 2");
            Assert.False(rate.Opened);
            // Once rated, further results never open the dialog again.
            Result();
            Result();
            Assert.False(rate.Opened);
        }
    }
}
