/*
 * Copies attribution conversion data into Firebase user properties once both the conversion data
 * and the Kochava attribution signal have arrived, in either order. Start asks AppsFlyer for the
 * data, onConversionDataSuccess parses it, and OnKochavaAttribution or Update then calls
 * SetUserProperty.
 */
using AppsFlyerSDK;
using Firebase.Analytics;
using UnityEngine;

namespace Brasanix
{
    public class AppsFlyerTrackerCallbacks : MonoBehaviour, IAppsFlyerConversionData
    {
        private BrasanixConversionData brasanixData;
        /// <summary>
        /// Set by SetUserProperty; stops Update from writing the properties again.
        /// </summary>
        private bool kochavaReceiveSuccess = false;
        private bool kochavaHasSet = false;

        private void Start()
        {
            AppsFlyer.getConversionData(this);
        }

        /// <summary>The attribution service hands in the conversion data.</summary>
        public void onConversionDataSuccess(string conversionData)
        {
            // Only stores the parsed data; properties are written later by OnKochavaAttribution or
            // Update.
            brasanixData = JsonUtility.FromJson<BrasanixConversionData>(conversionData);
        }

        /// <summary>
        /// If conversion data is already present, properties are set at once. Otherwise Update sets
        /// them after the data arrives.
        /// </summary>
        public void OnKochavaAttribution()
        {
            kochavaHasSet = true;
            if (null != brasanixData)
            {
                SetUserProperty();
            }
        }
        
        private void Update()
        {
            // Skipped whenever user_af already holds a value.
            bool hasAf = !string.IsNullOrEmpty(Profile.I.UserAf);

            if (!hasAf)
            {
                // Needs both signals, so data arriving after the Kochava call is picked up here on
                // the next frame.
                if (brasanixData != null && !kochavaReceiveSuccess && kochavaHasSet)
                {
                    SetUserProperty();
                }
            }
        }
        
        private void SetUserProperty()
        {
            FirebaseAnalytics.SetUserProperty("source_media", brasanixData.source_media);
            FirebaseAnalytics.SetUserProperty("source_campaign", brasanixData.source_campaign);
            FirebaseAnalytics.SetUserProperty("source_creative_set", brasanixData.source_creative_set);
            FirebaseAnalytics.SetUserProperty("source_creative", brasanixData.source_creative);
            kochavaReceiveSuccess = true;
            // A null or empty source_media leaves UserAf empty, so kochavaReceiveSuccess alone
            // then stops Update from repeating.
            Profile.I.UserAf = brasanixData.source_media;
        }
    }
}
