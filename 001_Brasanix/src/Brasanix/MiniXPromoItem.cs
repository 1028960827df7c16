using System;

namespace Brasanix
{
    /// <summary>
    /// One promoted app from the config list; public fields match the config's JSON keys.
    /// </summary>
    [Serializable]
    internal class MiniXPromoItem
    {
        public string VersionFile { get; set; }

        public string id;
        public string packageName;
        public string storeUrl;
        public string file;
        public string videoUrl;
        public string title;
        public string incentiveText;
        public int version;

        /// <summary>
        /// Always false here, so an item is never treated as built in.
        /// </summary>
        public bool Embbeded { get { return false; } }
        public void Init()
        {
        }

        /// <summary>
        /// Set only inside this class, after its media is in place.
        /// </summary>
        public bool Available { get; private set; }

        public System.Collections.IEnumerator Download(Action<bool> onComplete = null)
        {
            return null;
        }
    }
}
