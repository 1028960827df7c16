/*
 * Checks saving and loading, skins, boxes, VIP, analytics queueing, remote config, purchases and
 * attribution. Most tests call StartGame, change Profile or send host commands, take a step, then
 * call StartGame again to see what was read back. The alias keeps Path meaning System.IO.Path
 * here, since the game also has a Path type. Tests that change static settings (FilePath,
 * NextPurchaseSucceeds, platform) put them back before ending.
 */
using Path = System.IO.Path;
using System.IO;
using System.Linq;
using System.Threading;
using Brasanix;
using Example;
using Firebase;
using Firebase.RemoteConfig;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Firebase.Analytics.FirebaseAnalytics;

namespace Tests
{
    public class DataTests : EngineTest
    {
        [Fact]
        public void ProgressKeptAcrossRestart()
        {
            StartGame();
            Profile.I.CoinAmount = 120;
            Profile.Key = 3;
            Profile.SpecialLevelNumber = 7;
            Profile.LevelBeaten = 6;
            // The step lets the frame finish before the game is started again.
            Engine.Step();
            StartGame();
            // SpecialLevelNumber 7 shows up both as Level and as CurrentLevelNumber, and 3 keys
            // come back as KeyAmount.
            Assert.Equal((120, 3, 7, 7), (Profile.I.CoinAmount, Profile.I.KeyAmount, Profile.I.Level, Profile.CurrentLevelNumber));
            Assert.Equal(new[] { 6 }, Profile.BeatenLevels);
        }

        [Fact]
        public void SkinsOwnedAddedAndRandomized()
        {
            StartGame();
            var all = Game.GetModel<CharacterSkinModel>().Query();
            var p = Profile.I;
            Assert.Equal(all[0], p.CharacterSkin);
            p.AddCharacterSkin(all[1].name);
            p.AddCharacterSkin(all[1].name);
            // Adding the same skin twice lists it once, after the starting skin.
            Assert.Equal(new[] { all[0], all[1] }, p.GetAvailableSkins());
            // The rewarded pick is a known skin not yet owned. Once all skins are owned, it is
            // null.
            var picked = p.RandomizeRewardedSkin();
            Assert.Contains(picked, all);
            Assert.False(p.CharacterSkinOwned(picked.name));
            foreach (var s in all) p.AddCharacterSkin(s.name);
            Assert.Null(p.RandomizeRewardedSkin());
            // Setting the skin by name selects the matching model entry.
            p.CharacterSkinName = all[2].name;
            Assert.Equal(all[2], p.CharacterSkin);
        }

        [Fact]
        public void BoxesUnlockedAndUpgraded()
        {
            StartGame();
            var box = Profile.I.UnlockBox("gold");
            // Unlocking a name that is already owned returns the same box object.
            Assert.Same(box, Profile.I.UnlockBox("gold"));
            Profile.I.UpgradeBox(box);
            Profile.I.UnlockBox("silver");
            Engine.Step();
            StartGame();
            // Owned boxes come back in unlock order, with the upgrade flag kept.
            Assert.Equal(new[] { ("gold", true), ("silver", false) }, Profile.I.OwnedBoxes.Select(b => (b.name, b.upgraded)));
        }

        [Fact]
        public void VipRaisedAndKept()
        {
            StartGame();
            object seen = null;
            EventManager.I.AddListener(EVENT_TYPE.VIP_CHANGED, d => seen = d);
            Profile.I.VIP = true;
            // The VIP_CHANGED listener receives the new value as its payload.
            Assert.Equal(true, seen);
            Engine.Step();
            StartGame();
            Assert.True(Profile.I.VIP);
        }

        [Fact]
        public void EventsReachFirebaseAfterHalfASecondOneAFrame()
        {
            StartGame();
            // Clearing first leaves only this test's events.
            Events.Clear();
            Analytics.I.LogEvent("a");
            Analytics.I.LogEvent("b", "p", "v");
            var frames = 0;
            // Counts frames until the first event arrives. 30–31 frames is half a second.
            for (; frames < 60 && Events.Count == 0; frames++) Engine.Step();
            Assert.InRange(frames, 30, 31);
            // Only the first event has arrived on that frame. The second follows one frame later
            // with its parameter pair.
            Assert.Equal(new[] { ("a", (string)null, (string)null) }, Events);
            Engine.Step();
            Assert.Equal(("b", "p", "v"), Events[1]);
        }

        [Fact]
        public void EventsStayQueuedWhileFirebaseUnavailable()
        {
            StartGame();
            Events.Clear();
            var checks = 0;
            EventManager.I.AddListener(EVENT_TYPE.FIREBASE_ANALYTICS_PROPERTIES_CHECK, d => checks++);
            // While the dependency status is unavailable, nothing is sent and the properties check
            // event fires once per frame, 40 in 40 frames.
            FirebaseApp.Status = DependencyStatus.UnavailableOther;
            Analytics.SendAction("x");
            Engine.Step(40);
            FirebaseApp.Status = DependencyStatus.Available;
            Assert.Empty(Events);
            Assert.Equal(40, checks);
            Engine.Step();
            // One step after the status becomes available, the queued action is sent as ("action",
            // "name", "x").
            Assert.Equal(("action", "name", "x"), Events.Single());
        }

        [Fact]
        public void RemoteValuesLandInConfig()
        {
            var file = Path.Combine(Application.persistentDataPath, "remote.json");
            // The banner flag arrives as the string "true", and the id as the string "null". These
            // come out as true and IS_DEFAULT_ID.
            File.WriteAllText(file, "{\"initialized\":true,\"games_for_rating\":3,\"interstitial_capping_time\":30.5,\"banner_enabled\":\"true\",\"ironsource_id_android\":\"null\"}");
            FirebaseRemoteConfig.FilePath = file;
            StartGame();
            // The fetch continuation runs on a worker thread; NewLevelDesign is the last value it sets.
            Assert.True(SpinWait.SpinUntil(() => Config.I.NewLevelDesign, 5000));
            Assert.Equal((3, 30.5f, true, Config.IS_DEFAULT_ID), (Config.I.GamesForRating, Config.I.InterstitialCappingTime, Config.I.BannerEnabled, Config.I.IronSourceId));
            // Writing an empty object and fetching again replaces the activated values before
            // FilePath is cleared.
            File.WriteAllText(file, "{}");
            FirebaseRemoteConfig.DefaultInstance.FetchAndActivateAsync().Wait();
            FirebaseRemoteConfig.FilePath = null;
        }

        [Fact]
        public void BrokenRemoteConfigRunsOnTheDefaults()
        {
            var file = Path.Combine(Application.persistentDataPath, "remote.json");
            // An empty config is activated first. Then truncated JSON is written, so the fetch at
            // start fails.
            File.WriteAllText(file, "{}");
            FirebaseRemoteConfig.FilePath = file;
            FirebaseRemoteConfig.DefaultInstance.FetchAndActivateAsync().Wait();
            File.WriteAllText(file, "{\"games_for_rating\": 3,");
            StartGame();
            FirebaseRemoteConfig.FilePath = null;
            // With the failed fetch, the home screen still opens. After a loss and 30 frames, the
            // rate screen opens on the default values.
            Assert.True(SceneController.I.Find<UIHome>().Opened);
            Gameplay.Instance.Lose();
            Host.Do("wait 30");
            Assert.True(SceneController.I.Find<UIRate>().Opened);
        }

        [Fact]
        public void PurchaseComesBackUnpaid()
        {
            StartGame();
            // Initialisation logs the product id with its availability.
            Assert.Contains("com.brasanix.sausage.dunk.noads True", UnityEngine.Debug.Messages);
            IAP.I.PurchaseVip();
            // Without a succeeding store, the purchase ends with Purchasing cleared and VIP unset.
            Assert.False(IAP.I.Purchasing);
            Assert.False(Profile.I.VIP);
        }

        [Fact]
        public void PurchaseBeforeInitOrWhileOneRunsDoesNothing()
        {
            FakeStore.NextPurchaseSucceeds = true;
            // Called before Init, the purchase leaves NextPurchaseSucceeds unconsumed.
            IAP.I.PurchaseVip();
            IAP.I.Init();
            typeof(IAP).GetProperty("Purchasing").SetValue(IAP.I, true);
            // While Purchasing is already true, a second purchase also leaves the flag unconsumed.
            IAP.I.PurchaseVip();
            Assert.True(IAP.I.Purchasing);
            Assert.True(FakeStore.NextPurchaseSucceeds);
            // The static flag is reset so that later tests start from an unpaid store.
            FakeStore.NextPurchaseSucceeds = false;
        }

        [Fact]
        public void RestoreOnlyOnAppleSetsVipFromReceipt()
        {
            StartGame();
            FakeStore.NextPurchaseSucceeds = true;
            IAP.I.PurchaseVip();
            Assert.True(Profile.I.VIP);
            Profile.I.VIP = false;
            IAP.I.RestorePurchases();
            // On Android, restoring does not set VIP.
            Assert.False(Profile.I.VIP);
            Application.platform = RuntimePlatform.IPhonePlayer;
            IAP.I.RestorePurchases();
            // The platform is put back before asserting, so a failure cannot leave iPhone set for
            // other tests.
            Application.platform = RuntimePlatform.Android;
            Assert.True(Profile.I.VIP);
        }

        [Fact]
        public void AttributionLineSetsUserAfOnce()
        {
            StartGame();
            // Joins the four source_ user properties with spaces, in a fixed order.
            string Props() => string.Join(" ", new[] { "media", "campaign", "creative_set", "creative" }.Select(k => UserProperties["source_" + k]));
            Host.Do("attribution {\"source_media\":\"m1\",\"source_campaign\":\"c1\",\"source_creative_set\":\"s1\",\"source_creative\":\"k1\"}");
            // Two frames let the profile be written to save.dat.
            Host.Do("wait 2");
            Assert.Contains("\"userAf\":\"m1\"", File.ReadAllText(Path.Combine(DataDir, "save.dat")));
            Assert.Equal("m1 c1 s1 k1", Props());
            // A truncated JSON line throws from the JSON parser.
            Assert.ThrowsAny<System.Text.Json.JsonException>(() => Host.Do("attribution {\"source_media\":"));
            Host.Do("attribution {\"source_media\":\"m2\",\"source_campaign\":\"c2\"}");
            // A later valid line changes neither the properties nor UserAf, because the first
            // attribution is kept.
            Assert.Equal(("m1 c1 s1 k1", "m1"), (Props(), Profile.I.UserAf));
        }
    }
}
