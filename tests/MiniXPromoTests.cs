/*
 * Exercises the cross-promotion manager against a local "server": Serve writes a config and media
 * files next to DataDir and returns a file URL, and StartGame(url, hour) feeds that URL and a
 * start hour through the remote config. The tests cover the download and the versioned local copy,
 * the fallback to the embedded list when the download fails, rotation that skips items whose media
 * failed, and the promo view playing, clicking and stopping. Rotated runs frames after Rotate so
 * its result can be read.
 */
using Path = System.IO.Path;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Brasanix;
using Example;
using Firebase.RemoteConfig;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MiniXPromoTests : EngineTest
    {
        // Writes a config whose items' media are files in a temp folder (null: a media url that fails) and returns its url.
        private string Serve(params string[] media)
        {
            // The "-server" suffix keeps the fake server outside the game's data folder, so the
            // local copy can be told apart from the source.
            var dir = Directory.CreateDirectory(DataDir + "-server").FullName;
            var items = media.Select((m, i) =>
            {
                var path = Path.Combine(dir, "v" + i);
                // A null entry writes no file, so that item's videoUrl points at a missing file
                // and its download fails.
                if (m != null) File.WriteAllText(path, m);
                return $"{{\"id\":\"g{i}\",\"storeUrl\":\"market://g{i}\",\"file\":\"g{i}.mp4\",\"videoUrl\":\"{new Uri(path).AbsoluteUri}\",\"title\":\"Game {i}\",\"version\":1}}";
            });
            File.WriteAllText(Path.Combine(dir, "config.json"), "{\"items\":[" + string.Join(",", items) + "]}");
            return new Uri(Path.Combine(dir, "config.json")).AbsoluteUri;
        }

        private static MiniXPromoItem Rotated()
        {
            MiniXPromoManager.I.Rotate();
            // Five frames give the rotation time to settle before ShowableOne is read.
            Engine.Step(5);
            return MiniXPromoManager.I.ShowableOne;
        }

        // Starts the game with the promotion's remote values, from the given hour, and runs frames past their arrival.
        private void StartGame(string url, int hour)
        {
            var remote = Path.Combine(DataDir, "remote.json");
            // Width and height 1, config version 3, and the given start hour; the URL points at
            // the fake server.
            File.WriteAllText(remote, $"{{\"the_minix_banner_width\":1,\"the_minix_banner_height\":1,\"the_minix_banner_start_hour\":{hour},\"the_minix_config_version\":3,\"the_minix_config_url\":\"{url}\"}}");
            FirebaseRemoteConfig.FilePath = remote;
            Host.Start(DataDir);
            // Each poll steps the engine, so frame-driven fetching moves forward while waiting up
            // to 5000 ms for the URL to reach Config.
            Assert.True(SpinWait.SpinUntil(() => { Engine.Step(); return Config.I.MiniXPromoUrl == url; }, 5000));
            // Ten more frames let the download finish.
            Engine.Step(10);
        }

        [Fact]
        public void StartDownloadsKeepsAndReusesTheConfig()
        {
            Directory.CreateDirectory(DataDir);
            // This StartGame overload calls Host.Start directly, so the policy flag is written
            // into the prefs file first.
            File.WriteAllText(Path.Combine(DataDir, "PlayerPrefs.json"), "{\"PolicyDate\":1}");
            var url = Serve("video0", "video1");
            try
            {
                // With start hour 24, no local promo folder is expected; with hour 0, the config
                // and media are downloaded.
                StartGame(url, 24);
                Assert.False(Directory.Exists(MiniXPromoManager.Directory));

                StartGame(url, 0);
                var local = MiniXPromoManager.Directory;
                // The saved config version matches the remote one, 3.
                Assert.Equal(3, PlayerPrefs.GetInt("MiniXPromoConfigVersion"));
                Assert.Contains("Game 1", File.ReadAllText(local + "Config.json"));
                Assert.Equal("video1", File.ReadAllText(local + "g1.mp4"));

                // Same version again, the server now listing nothing and holding no media: the local copy serves.
                Directory.Delete(DataDir + "-server", true);
                // Serve writes an empty item list to the same config URL.
                Serve();
                StartGame(url, 0);
                Assert.Equal("Game 1", Rotated().title);
            }
            finally
            {
                // Emptying the remote file and fetching again clears the promotion values; the
                // static path is then reset so other tests read no remote file.
                File.WriteAllText(FirebaseRemoteConfig.FilePath, "{}");
                FirebaseRemoteConfig.DefaultInstance.FetchAndActivateAsync().Wait();
                FirebaseRemoteConfig.FilePath = null;
            }
        }

        [Fact]
        public void BrokenDownloadFallsBackToEmbedded()
        {
            // The URL points nowhere, so the download fails.
            MiniXPromoManager.I.Init("file:///nowhere/config.json", 3);
            Engine.Step(2);
            // A failed download saves no version and writes no local config.
            Assert.Equal(0, PlayerPrefs.GetInt("MiniXPromoConfigVersion"));
            Assert.False(File.Exists(MiniXPromoManager.Directory + "Config.json"));
            // The list is private, so reflection reads it; the embedded list is expected to hold 2
            // items, none of them available.
            var list = (MiniXPromoList)typeof(MiniXPromoManager).GetField("xpromoList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MiniXPromoManager.I);
            Assert.Equal(2, list.items.Count);
            Assert.All(list.items, i => Assert.False(i.Available));
            Assert.Null(Rotated());
        }

        [Fact]
        public void RotateSkipsUnshowableAndViewPlaysClicksStops()
        {
            Host.Start(DataDir);
            // The middle item has no media, so it can never be shown.
            MiniXPromoManager.I.Init(Serve("video0", null, "video2"), 3);
            Engine.Step(2);
            // Rotation is expected to give Game 2 and then Game 0, passing over Game 1.
            Assert.Equal("Game 2", Rotated().title);
            Assert.Equal("Game 0", Rotated().title);

            var view = Scenes.Make<MiniXPromoView>("MiniXPromo");
            // Play is expected to return true, and 5 frames later the title is on screen and the
            // video is running.
            Assert.True(view.Play());
            Engine.Step(5);
            Assert.Contains("Game 0", Host.Describe());
            Assert.True(MiniXPromoManager.I.VideoPlayer.isPlaying);
            // A click opens the shown item's store URL, and only that one.
            view.Click();
            Assert.Equal("market://g0", Assert.Single(Application.OpenedUrls));
            view.Stop();
            Assert.False(view.Playing);
            Assert.False(MiniXPromoManager.I.VideoPlayer.isPlaying);
        }
    }
}
