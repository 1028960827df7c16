using Foundation;
using Foundation.UI;
using UnityEngine;

namespace Brasanix
{
    public class ProgressListener : MonoBehaviour
    {
        [SerializeField]
        protected UIProgress uiProgress;

        /// <summary>
        /// TotalLength, FinishedLength and CurrentPathLength are plain stored values with no
        /// checks, so the caller must keep them consistent.
        /// </summary>
        public float TotalLength { get; set; }
        public float FinishedLength { get; set; }
        private float currentPathLength;
        public float CurrentPathLength
        {
            get { return currentPathLength; }
            set { currentPathLength = value; }
        }
    }
}
