using UnityEngine;
using UnityEngine.UI;

namespace Brasanix
{
    /// <summary>
    /// What watching an ad button's ad gives; Highlight marks the button when that is on offer.
    /// </summary>
    internal class AdButtonInstructions : MonoBehaviour
    {
        public enum AdAction { GetCoin }

        public AdAction Action;

        public Image Highlight;
    }
}
