/*
 * Checks how rewarded and interstitial ads report, depending on AdNetwork.Fill and
 * AdsManager.IgnoreAds, and how the sound switch mutes audio.
 */
using System.Linq;
using Brasanix;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ServicesTests : EngineTest
    {
        private static RewardedVideoState Rewarded(RewardedVideoState asked)
        {
            // The callback must run before ShowRewardedVideo returns; if it does not, the helper
            // returns the default Watched.
            var got = RewardedVideoState.Watched;
            AdsManager.I.ShowRewardedVideo(asked, s => got = s);
            return got;
        }

        [Fact]
        public void RewardedAdReportsTheAskedStateOnlyWhenWatched()
        {
            AdNetwork.Fill = true;
            // With fill, the callback receives exactly the state that was asked for.
            Assert.True(AdsManager.I.IsAvailable(RewardedVideoState.Revise));
            Assert.Equal(RewardedVideoState.Revise, Rewarded(RewardedVideoState.Revise));
            Assert.Equal(RewardedVideoState.SkipFrosting, Rewarded(RewardedVideoState.SkipFrosting));

            // Without fill, nothing is loaded, free coins are not eligible, and the callback
            // receives NotReady.
            AdNetwork.Fill = false;
            Assert.False(AdsManager.I.IsAvailable(RewardedVideoState.Revise));
            Assert.False(AdsManager.IsRewardedLoaded(RewardedAdPlacement.ShopPopupGetCoinButton));
            Assert.False(FreeCoinEligibilityChecker.IsEligible());
            Assert.Equal(RewardedVideoState.NotReady, Rewarded(RewardedVideoState.Revise));

            // IgnoreAds makes rewards available and reports the asked state even without fill.
            AdsManager.I.IgnoreAds = true;
            Assert.True(AdsManager.I.IsAvailable(RewardedVideoState.Revise));
            Assert.Equal(RewardedVideoState.Revise, Rewarded(RewardedVideoState.Revise));
        }

        [Fact]
        public void ImpressionsReachAnalyticsUnlessAdsAreIgnored()
        {
            Firebase.Analytics.FirebaseAnalytics.Events.Clear();
            AdsManager.PlacementName = "End_of_Level";
            // Only this first interstitial is shown before IgnoreAds; the interstitial and the
            // reward after it must add no impression.
            AdsManager.I.ShowInterstitial();
            AdsManager.I.IgnoreAds = true;
            AdsManager.I.ShowInterstitial();
            Rewarded(RewardedVideoState.Revise);
            // Sixty frames let any delayed impression reports arrive before counting.
            Engine.Step(60);
            // Single fails on zero or on several impressions, and the one event must carry the
            // placement name.
            var e = Assert.Single(Firebase.Analytics.FirebaseAnalytics.Events, x => x.Name == "ad_impression");
            Assert.Contains("End_of_Level", e.Value);
        }

        [Fact]
        public void SoundOffMutesAndPlaysNothing()
        {
            Example.Host.Start(DataDir);
            var sources = AudioManager.I.GetComponentsInChildren<AudioSource>(true);
            // With sound off, every source, inactive ones included, is muted and none is given the
            // "Win" clip.
            AudioManager.SoundOn = false;
            AudioManager.Play("Win");
            AudioManager.I.PlayMusic(AudioManager.SOUND_TYPE.MUSIC_MAIN);
            Assert.All(sources, s => Assert.True(s.mute));
            Assert.DoesNotContain(sources, s => s.clip && s.clip.name == "Win");

            AudioManager.SoundOn = true;
            AudioManager.Play("Win");
            Assert.All(sources, s => Assert.False(s.mute));
            Assert.Contains(sources, s => s.clip && s.clip.name == "Win");
            // Turning sound on unmutes the sources; the clip and the main music are expected to
            // play.
            Assert.Contains(sources, s => s.isPlaying && s.clip.name == "MUSIC_MAIN");
        }
    }
}
