using UnityEngine;
using UnityEngine.Video;
using System.Collections;

namespace Brasanix
{
    internal class MiniXPromoManager : Singleton<MiniXPromoManager>
    {
        [SerializeField] private VideoPlayer videoPlayer;
        public VideoPlayer VideoPlayer { get { return videoPlayer; } }

        /// <summary>
        /// Key under which the version of the locally stored config is kept.
        /// </summary>
        private const string MINI_XPROMO_CONFIG_VERSION = "MiniXPromoConfigVersion";
        private const string MINI_XPROMO_CONFIG_FILE = "Config.json";
        private const string MINI_XPROMO_EMBEDED_CONFIG_FILE = "XPromo/Mini/Config";
        private const string MINI_XPROMO_DIRECTORY = "/MiniXPromo/";
        /// <summary>
        /// Version of the config shipped in Resources under the embedded path, to compare with the
        /// stored and remote versions.
        /// </summary>
        private const int MINI_XPROMO_EMBEDDED_CONFIG_VERSION = 2;

        private MiniXPromoList xpromoList;

        /// <summary>
        /// Index of the current item in the list, advanced when rotating.
        /// </summary>
        private int iActive = 0;

        /// <summary>
        /// Tracks the search for an item that can be shown, so the search runs once at a time.
        /// </summary>
        private MiniXPromoManager.RotateState rotateState = RotateState.None;
        private MiniXPromoItem showableOne = null;

        private enum RotateState
        {
            None, Finding, Found
        }

        /// <summary>
        /// Seconds allowed for video preparation before giving up.
        /// </summary>
        private const float PREPARE_TIMEOUT = 2f;
        private MiniXPromoManager.VideoState videoState = VideoState.None;

        /// <summary>
        /// Resolved on every access from the app's persistent data folder, so the cached config and
        /// media sit outside the build and outlive app updates.
        /// </summary>
        public static string Directory { get { return Application.persistentDataPath + MINI_XPROMO_DIRECTORY; } }
        /// <summary>
        /// The downloaded config is Config.json inside that folder.
        /// </summary>
        private static string ConfigFile { get { return Directory + MINI_XPROMO_CONFIG_FILE; } }

        public void Init(string url, int version)
        {
        }

        private System.Collections.IEnumerator DownloadConfig(string url, int version, int localVersion)
        {
            return null;
        }

        private void CleanUpLocal()
        {
        }

        private void LoadLocal(int localVersion)
        {
        }

        private bool Available
        {
            get
            {
                bool a;
                a = default(bool);
                return a;
            }
        }

        public void Rotate()
        {
        }

        private void Load(string json)
        {
        }

        private bool CheckShowable()
        {
            bool a;
            a = default(bool);
            return a;
        }

        private IEnumerator NextItem()
        {
            yield return null;
        }

        private void LoadEmbedded()
        {
            // A fresh empty list replaces any list already loaded.
            xpromoList = new MiniXPromoList();
        }

        public MiniXPromoItem ShowableOne { get { return showableOne; } }
        public bool VideoPrepared
        {
            get
            {
                bool a;
                a = default(bool);
                return a;
            }
        }
        /// <summary>
        /// The item actually on screen, which can differ from ShowableOne while rotation goes on.
        /// </summary>
        public MiniXPromoItem ShowingOne { get; private set; }

        public void PrepareVideo()
        {
        }

        private enum VideoState
        {
            None, Preparing, Prepared
        }

        private IEnumerator PreparePlayer()
        {
            yield break;
        }

        public void PlayVideo()
        {
        }

        public void StopVideo()
        {
        }
    }
}
