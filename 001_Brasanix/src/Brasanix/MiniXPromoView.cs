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
            return false;
        }

        public void Stop()
        {
        }

        public bool Playing { get { return false; } }

        public void Click()
        {
        }

    }
}
