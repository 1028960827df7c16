/*
 * Fades a full-screen overlay image in and out with DOTween and exposes the last awakened instance
 * statically. Each fade kills any playing fade first, then tweens the image's alpha over 0.2
 * seconds, so a new call takes over from one in progress.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

namespace Brasanix
{
    class SceneShield : MonoBehaviour
    {
        [SerializeField] private Image image;
        [SerializeField] private RectTransform rectTransform;
        private Tweener tween;

        public RectTransform RectTransform { get => rectTransform; set => rectTransform = value; }

        public static SceneShield Instance { get; private set; }

        /// <summary>Whether the shield stops touches reaching the screens under it.</summary>
        public bool RayBlockerActive { get => image.raycastTarget; set => image.raycastTarget = value; }

        /// <summary>Fits the shield to the screen.</summary>
        public void RequestHarmonized() => rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);

        public void Blur(bool on)
        {
            if (on) Show(); else Hide();
        }

        private void Awake()
        {
            // With several shields, Instance ends up as the last one awoken.
            Instance = this;
            HideIfNotAlphaZero();
        }

        private void StopTween()
        {
            // A killed fade never fires OnComplete, so a Show callback is dropped when a later
            // Show or Hide interrupts it.
            if (tween != null && tween.IsPlaying())
            {
                tween.Kill();
            }
        }

        public void Show()
        {
            Show(0.7f);
        }

        private void HideIfNotAlphaZero()
        {
            // Only a visible image needs the fade out.
            if (image.color.a != 0)
                Hide();
        }

        public void Show(float opacity = 0.7f, Action onComplete = null)
        {
            Color color = image.color;
            color.a = 0;
            StopTween();
            tween = image.DOFade(opacity, 0.2f).OnComplete(() =>
            {
                onComplete?.Invoke();
            });
        }

        public void Hide()
        {
            Color color = image.color;
            color.a = 0;
            StopTween();
            tween = image.DOFade(0, 0.2f);
        }
    }
}
