/*
 * Holds one promo entry as read from JSON and tracks whether its video file and matching version
 * file are stored locally. The entry can download the video when the local copy is missing.
 */
using System;
using System.IO;
using UnityEngine.Networking;

namespace Brasanix
{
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

        public bool Embbeded { get { return false; } }
        /// <summary>
        /// The media counts as in place when its file and the version file naming this item's version are there.
        /// </summary>
        public void Init()
        {
            VersionFile = MiniXPromoManager.Directory + file + ".version";
            // With version 3 the version file must hold exactly "3". A missing file or any other
            // text leaves Available false, and the manager's Load then starts a download.
            Available = File.Exists(MiniXPromoManager.Directory + file) && File.Exists(VersionFile) && File.ReadAllText(VersionFile) == version.ToString();
        }

        public bool Available { get; private set; }

        /// <summary>
        /// This coroutine fetches videoUrl and writes files only on success: the media first, then
        /// the version file, then it sets Available. VersionFile is set by Init, so Init must run
        /// first. onComplete receives Available either way, so after a failure it reports the
        /// earlier value.
        /// </summary>
        public System.Collections.IEnumerator Download(Action<bool> onComplete = null)
        {
            using (var request = UnityWebRequest.Get(videoUrl))
            {
                yield return request.SendWebRequest();
                if (request.result == UnityWebRequest.Result.Success)
                {
                    Directory.CreateDirectory(MiniXPromoManager.Directory);
                    File.WriteAllBytes(MiniXPromoManager.Directory + file, request.downloadHandler.data);
                    File.WriteAllText(VersionFile, version.ToString());
                    Available = true;
                }
                onComplete?.Invoke(Available);
            }
        }
    }
}
