/*
 * Holds the game's tuning and ad settings: fixed static drawing values, a vibration switch kept in
 * PlayerPrefs, and per-instance values filled from Firebase Remote Config. Init starts a
 * fetch-and-activate, and OnRemoteConfigLoaded runs when that task finishes, copying each remote
 * key into a property with a private setter. Until that callback has run, those properties keep
 * their type defaults (false, 0 or null), so readers must not assume the remote values are
 * present. UpdateUserProperties combines the loaded tutorial setting with the game's saved data
 * and reports it to Analytics.
 */
using System.Threading.Tasks;

using UnityEngine;
using Firebase.Analytics;

namespace Brasanix
{
    class Config : Singleton<Config>
    {
        public static float DrawSpeed;
        public static float FallbackDistance;
        /// <summary>The saved vibration setting, on until turned off.</summary>
        public static bool DrawVibrate { get => PlayerPrefs.GetInt("Vibrate", 1) == 1; set => PlayerPrefs.SetInt("Vibrate", value ? 1 : 0); }

        /// <summary>
        /// Remote Config key under which the IronSource id is looked up.
        /// </summary>
        public const string IS_CONFIG_NAME = "ironsource_id_android";
        /// <summary>
        /// Placeholder id used when the remote value contains "null".
        /// </summary>
        public const string IS_DEFAULT_ID = "YOUR_IRONSOURCE_APP_KEY";

        public bool Initialized { get; private set; }
        public float InterstitialCappingTime { get; private set; }//Interstitial pauzasa idoa
        public float FirstInterstitialCappingTime { get; private set; }//Lehen interstitiala erakutsi baino lehen zenbat itxaron behar den
        public float InterstitialRewardedVideoCappingTime { get; private set; }//Interstitial rewarded bat erakusteko azken bideotik zenbat idoa
        public bool InterstitialAsRewadedVideo { get; private set; }//Interstitiala bezala erakutsiko den
        public int GamesForInterstitial { get; private set; }//Zenbat jokoz behin interstitiala ikusi behar den
        public int GamesForRating { get; private set; }      //Zenbat jokoz behin ikusi behar den ebaluazioa erabiltzaileak
        public int RewardMultiplier { get; private set; }    //Zenbat saiakera bikoizteko emango den behin ikusita
        public int GamesForTutorial { get; private set; }    //Zenbat jokolari eman artean emango den tutoriala
        public int StarToGift { get; private set; }          //Zenbat izar behar den gailu berria irabazteko

        public bool BannerEnabled { get; private set; }
        public string IronSourceId { get; private set; }
        public int MiniXPromoWidth { get; private set; }
        public int MiniXPromoHeight { get; private set; }
        public int MiniXPromoStartHour { get; private set; }
        public int MiniXPromoVersion { get; private set; }
        public string MiniXPromoUrl { get; private set; }
        /// <summary>
        /// The promo counts as enabled only when both sizes are nonzero; for example, width 320
        /// with height 0 gives false.
        /// </summary>
        public bool MiniXPromoEnabled => MiniXPromoWidth != 0 && MiniXPromoHeight != 0;

        public readonly static int[] SkinPrices = { 100, 250, 350, 1000 };

        public bool DefaultMusic { get; private set; }
        public bool NewLevelDesign { get; private set; }
        public bool SausageEnabled { get; set; } = true;

        /// <summary>
        /// The fetch runs asynchronously, so the remote-backed properties change later, when the
        /// continuation runs.
        /// </summary>
        public void Init()
        {
            Firebase.RemoteConfig.FirebaseRemoteConfig.DefaultInstance.FetchAndActivateAsync().ContinueWith(OnRemoteConfigLoaded);
        }

        private void UpdateUserProperties()
        {
            // The property is "true" only when GamesForTutorial is at least 2, SausageEnabled is
            // set and Game.I.Data.SausageFeed is nonzero; bool.ToString().ToLower() yields "true"
            // or "false". Below 2 the value is always "false".
            if (GamesForTutorial >= 2)
                FirebaseAnalytics.SetUserProperty("tutorial_active", (SausageEnabled && Game.I.Data.SausageFeed != 0).ToString().ToLower());
            else
            {
                FirebaseAnalytics.SetUserProperty("tutorial_active", "false");
            }
        }

        /// <summary>
        /// Runs once before any Config member is first used, so DrawSpeed and FallbackDistance
        /// start at 0.25 and 500.
        /// </summary>
        static Config()
        {
            DrawSpeed = 0.25f;

            FallbackDistance = 500f;
        }

        private void OnRemoteConfigLoaded(Task task)
        {
            Firebase.RemoteConfig.FirebaseRemoteConfig firebaseRemoteConfig = Firebase.RemoteConfig.FirebaseRemoteConfig.DefaultInstance;
            Initialized = firebaseRemoteConfig.Values["initialized"].BooleanValue;
            // Remote numbers come back as double or long and are cast to float or int here.
            InterstitialCappingTime = (float)firebaseRemoteConfig.Values["interstitial_capping_time"].DoubleValue;
            FirstInterstitialCappingTime = (float)firebaseRemoteConfig.Values["first_interstitial_capping_time"].DoubleValue;
            InterstitialRewardedVideoCappingTime = (float)firebaseRemoteConfig.Values["interstitial_ad_capping_time_after_rv"].DoubleValue;
            InterstitialAsRewadedVideo = firebaseRemoteConfig.Values["interstitial_as_rewarded_video"].BooleanValue;
            GamesForInterstitial = (int)firebaseRemoteConfig.Values["games_for_interstitial"].LongValue;
            GamesForRating = (int)firebaseRemoteConfig.Values["games_for_rating"].LongValue;
            RewardMultiplier = (int)firebaseRemoteConfig.Values["reward_multiplier"].LongValue;
            GamesForTutorial = (int)firebaseRemoteConfig.Values["games_for_tutorial"].LongValue;

            BannerEnabled = firebaseRemoteConfig.Values["banner_enabled"].BooleanValue;
            IronSourceId = firebaseRemoteConfig.Values[IS_CONFIG_NAME].StringValue;
            // This is a substring test, so any id with "null" anywhere in it, not just the exact
            // word, falls back to IS_DEFAULT_ID.
            if (IronSourceId.Contains("null"))
                IronSourceId = IS_DEFAULT_ID;
            MiniXPromoWidth = (int)firebaseRemoteConfig.Values["the_minix_banner_width"].LongValue;
            MiniXPromoHeight = (int)firebaseRemoteConfig.Values["the_minix_banner_height"].LongValue;
            MiniXPromoStartHour = (int)firebaseRemoteConfig.Values["the_minix_banner_start_hour"].LongValue;
            MiniXPromoVersion = (int)firebaseRemoteConfig.Values["the_minix_config_version"].LongValue;
            MiniXPromoUrl = firebaseRemoteConfig.Values["the_minix_config_url"].StringValue;

            DefaultMusic = firebaseRemoteConfig.Values["default_music"].BooleanValue;
            // NewLevelDesign has no remote key of its own; it copies the "initialized" flag.
            NewLevelDesign = Initialized;
        }
    }
}
