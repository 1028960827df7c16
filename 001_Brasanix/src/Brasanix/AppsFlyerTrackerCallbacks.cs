using UnityEngine;

namespace Brasanix
{
    public class AppsFlyerTrackerCallbacks : MonoBehaviour
    {
        private BrasanixConversionData brasanixData;
        private bool kochavaReceiveSuccess = false;
        private bool kochavaHasSet = false;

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
            bool hasAf = !string.IsNullOrEmpty(GameService.sGameData.userData.user_af);

            if (!hasAf)
            {
                if (brasanixData != null && !kochavaReceiveSuccess && kochavaHasSet)
                {
                    SetUserProperty();
                }
            }
        }
        
        private void SetUserProperty()
        {

        }
    }
}
