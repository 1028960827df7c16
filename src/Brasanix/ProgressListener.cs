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
        /// TotalLength, FinishedLength and CurrentPathLength are stored with no checks, so the
        /// caller must keep them consistent; setting CurrentPathLength shows the progress.
        /// </summary>
        public float TotalLength { get; set; }
        public float FinishedLength { get; set; }
        private float currentPathLength;
        public float CurrentPathLength
        {
            get { return currentPathLength; }
            set { currentPathLength = value; uiProgress.Progress = (FinishedLength + value) / TotalLength; }
        }
    }
}
