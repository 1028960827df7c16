using System;

namespace Brasanix
{
    internal enum RewardedAdPlacement { ShopPopupGetCoinButton }

    internal enum InterstitialAdPlacement { ChestPopupAtClose }

    /// <summary>
    /// Shows the ad network's interstitials and rewarded videos under PlacementName; IgnoreAds skips them and grants the reward.
    /// </summary>
    internal class AdsManager : Singleton<AdsManager>
    {
        public static string PlacementName;

        /// <summary>The saved no-ads purchase (VIP).</summary>
        public bool IgnoreAds { get => Profile.I.VIP; set => Profile.I.VIP = value; }

        private void Awake()
        {
            GAMopubIntegration.ListenForImpressions(data => Analytics.I.LogEvent("ad_impression", "data", data));
        }

        public static bool IsRewardedLoaded(RewardedAdPlacement placement) => AdNetwork.Fill;

        public static bool IsInterstitialLoaded(InterstitialAdPlacement placement) => AdNetwork.Fill;

        public bool IsAvailable(RewardedVideoState state) => IgnoreAds || AdNetwork.Fill;

        public void ShowInterstitial()
        {
            if (!IgnoreAds)
                AdNetwork.Show("Fullscreen", PlacementName);
        }

        /// <summary>
        /// The callback gets the state asked for once the ad is watched, else NotReady.
        /// </summary>
        public void ShowRewardedVideo(RewardedVideoState state, Action<RewardedVideoState> callback)
        {
            callback(IgnoreAds || AdNetwork.Show("Rewarded Video", PlacementName) ? state : RewardedVideoState.NotReady);
        }
    }

    internal static class FreeCoinEligibilityChecker
    {
        public static bool IsEligible() => AdsManager.IsRewardedLoaded(RewardedAdPlacement.ShopPopupGetCoinButton);
    }
}
