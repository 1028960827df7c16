using DG.Tweening;
using GameAnalyticsSDK;
using Brasanix;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Brasanix
{
    /// <summary>
    /// Settings popup. Its serialized fields are assigned in the Inspector, so renaming one loses
    /// the assigned reference.
    /// </summary>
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

        private void OnEnable()
        {
        }

        private void OnDisable()
        {
        }

        /// <summary>
        /// Public and parameterless so a UI event can bind to it in the Inspector. Renaming it
        /// breaks those bindings.
        /// </summary>
        public void ToogleVibration()
        {
        }

        public void ToggleSfx()
        {
        }

        public void RemoveAds()
        {
        }

        private void OnVipChanged(object data)
        {
        }

        public void FB()
        {
        }

        public void Close()
        {
        }
    }
}
