/*
 * Shows a promo pop-up for the item the manager offers, asks the manager to prepare its video,
 * then waits up to two seconds before playing it into the raw image or closing the pop-up. Stop
 * hides the pop-up and stops the video, and Click opens the store link of the item the manager
 * reports as showing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Video;

namespace Brasanix
{
    public class MiniXPromoView : MonoBehaviour
    {
        [SerializeField] private RectTransform popup;
        [SerializeField] private RawImage rawImage;
        [SerializeField] private Text title;
        [SerializeField] private Text incentiveText;

        /// <summary>
        /// Seconds to wait for the video before the pop-up gives up playing.
        /// </summary>
        private const float PREPARE_TIMEOUT = 2f;

        /// <summary>
        /// Returns whether the pop-up started.
        /// </summary>
        public bool Play()
        {
            MiniXPromoItem item = MiniXPromoManager.I.ShowableOne;
            if (item == null)
                return false;
            title.text = item.title;
            incentiveText.text = item.incentiveText;
            popup.gameObject.SetActive(true);
            MiniXPromoManager.I.PrepareVideo();
            StartCoroutine(PlayWhenPrepared());
            return true;
        }

        private IEnumerator PlayWhenPrepared()
        {
            // Unscaled time keeps the timeout running even when Time.timeScale is zero.
            float until = Time.unscaledTime + PREPARE_TIMEOUT;
            while (!MiniXPromoManager.I.VideoPrepared && Time.unscaledTime < until)
                yield return null;
            // Checked again because the loop may have ended on the timeout instead.
            if (!MiniXPromoManager.I.VideoPrepared)
            {
                Stop();
                yield break;
            }
            rawImage.texture = MiniXPromoManager.I.VideoPlayer.texture;
            MiniXPromoManager.I.PlayVideo();
        }

        public void Stop()
        {
            popup.gameObject.SetActive(false);
            MiniXPromoManager.I.StopVideo();
        }

        /// <summary>
        /// True from Play until Stop, including while the video is still preparing.
        /// </summary>
        public bool Playing { get { return popup.gameObject.activeSelf; } }

        public void Click()
        {
            Application.OpenURL(MiniXPromoManager.I.ShowingOne.storeUrl);
        }

    }
}
