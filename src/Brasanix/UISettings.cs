/*
 * Settings popup that toggles vibration and sound, opens a social page and starts the no-ads
 * purchase. On enable it copies the current values from Config and AudioManager into local flags,
 * shows them on the toggles and subscribes to VIP changes. Each toggle handler then flips its
 * flag, writes it back and refreshes the toggle, which keeps the flag, the stored value and the
 * display in step.
 */
using DG.Tweening;
using GameAnalyticsSDK;
using Brasanix;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Brasanix
{
    internal class UISettings : Popup
    {
        [SerializeField]
        private CustomToggle sfxToggle;
        [SerializeField]
        private CustomToggle vibrateToggle;
        [SerializeField]
        private RectTransform noAdsButton;
        [SerializeField]
        private RectTransform fbButton;
        private bool vibrateCheck;
        private bool sfxCheck;

        private const string FB_URL = "https://www.facebook.com/YOUR_PAGE";

        private void OnEnable()
        {
            vibrateCheck = Config.DrawVibrate;
            sfxCheck = AudioManager.SoundOn;
            vibrateToggle.Set(vibrateCheck);
            sfxToggle.Set(sfxCheck);
            // Applied once from the current profile before subscribing, so the button is correct
            // even if no VIP_CHANGED event arrives while the popup is open.
            OnVipChanged(Profile.I.VIP);
            EventManager.I.AddListener(EVENT_TYPE.VIP_CHANGED, OnVipChanged);
        }

        private void OnDisable()
        {
            EventManager.I.RemoveListener(EVENT_TYPE.VIP_CHANGED);
        }

        public void ToogleVibration()
        {
            vibrateCheck = !vibrateCheck;
            Config.DrawVibrate = vibrateCheck;
            vibrateToggle.Set(vibrateCheck);
        }

        public void ToggleSfx()
        {
            sfxCheck = !sfxCheck;
            AudioManager.SoundOn = sfxCheck;
            sfxToggle.Set(sfxCheck);
        }

        public void RemoveAds()
        {
            IAP.I.PurchaseVip();
        }

        /// <summary>
        /// Expects data to be a bool VIP flag. For a VIP player the no-ads button is hidden.
        /// </summary>
        private void OnVipChanged(object data)
        {
            noAdsButton.gameObject.SetActive(!(bool)data);
        }

        public void FB()
        {
            Application.OpenURL(FB_URL);
        }

        /// <summary>
        /// No-argument overload that forwards null to the other Close overload.
        /// </summary>
        public void Close()
        {
            Close(null);
        }
    }
}
