/*
 * Keeps the list of promo items, taken from a downloaded config or the one built into resources.
 * It rotates to an item whose video is stored locally, so that video can be prepared and played.
 * Init compares config versions and either downloads a newer config or loads the local one. Load
 * then initialises each item and starts downloads for missing media. Rotate finds the next
 * available item, and PrepareVideo loads that item's file into the player within a timeout.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Video;
using System.Collections;
using System.IO;

namespace Brasanix
{
    internal class MiniXPromoManager : Singleton<MiniXPromoManager>
    {
        [SerializeField] private VideoPlayer videoPlayer;
        public VideoPlayer VideoPlayer { get { return videoPlayer; } }

        private const string MINI_XPROMO_CONFIG_VERSION = "MiniXPromoConfigVersion";
        private const string MINI_XPROMO_CONFIG_FILE = "Config.json";
        private const string MINI_XPROMO_EMBEDED_CONFIG_FILE = "XPromo/Mini/Config";
        private const string MINI_XPROMO_DIRECTORY = "/MiniXPromo/";
        private const int MINI_XPROMO_EMBEDDED_CONFIG_VERSION = 2;

        private MiniXPromoList xpromoList;

        private int iActive = 0;

        private RotateState rotateState = RotateState.None;
        private MiniXPromoItem showableOne = null;

        private enum RotateState
        {
            None, Finding, Found
        }

        private const float PREPARE_TIMEOUT = 2f;
        private VideoState videoState = VideoState.None;

        public static string Directory { get { return Application.persistentDataPath + MINI_XPROMO_DIRECTORY; } }
        private static string ConfigFile { get { return Directory + MINI_XPROMO_CONFIG_FILE; } }

        public void Init(string url, int version)
        {
            int localVersion = PlayerPrefs.GetInt(MINI_XPROMO_CONFIG_VERSION, 0);
            // A download happens only when the remote version beats both the stored version and
            // the embedded one. For example, remote 3 with stored 0 downloads. Remote 2 with
            // stored 0 loads locally, which falls back to the embedded config.
            if (version > localVersion && version > MINI_XPROMO_EMBEDDED_CONFIG_VERSION)
                StartCoroutine(DownloadConfig(url, version, localVersion));
            else
                LoadLocal(localVersion);
        }

        private IEnumerator DownloadConfig(string url, int version, int localVersion)
        {
            using (var request = UnityWebRequest.Get(url))
            {
                yield return request.SendWebRequest();
                if (request.result != UnityWebRequest.Result.Success)
                {
                    Debug.LogWarning("MiniXPromo config: " + request.error);
                    LoadLocal(localVersion);
                    yield break;
                }
                // The old config and media are deleted only once the new config has arrived. A
                // failed request keeps them and uses LoadLocal instead.
                CleanUpLocal();
                System.IO.Directory.CreateDirectory(Directory);
                File.WriteAllText(ConfigFile, request.downloadHandler.text);
                PlayerPrefs.SetInt(MINI_XPROMO_CONFIG_VERSION, version);
                Load(request.downloadHandler.text);
            }
        }

        /// <summary>
        /// Drops the old config and media before a newer config is kept.
        /// </summary>
        private void CleanUpLocal()
        {
            if (System.IO.Directory.Exists(Directory))
                System.IO.Directory.Delete(Directory, true);
        }

        private void LoadLocal(int localVersion)
        {
            // A stored version at or below the embedded one, or a missing file, means the config
            // from resources is used.
            if (localVersion > MINI_XPROMO_EMBEDDED_CONFIG_VERSION && File.Exists(ConfigFile))
                Load(File.ReadAllText(ConfigFile));
            else
                Load(Resources.Load<TextAsset>(MINI_XPROMO_EMBEDED_CONFIG_FILE).text);
        }

        /// <summary>
        /// Whether any item's media is in place, so a search for a showable one ends.
        /// </summary>
        private bool Available { get { return xpromoList != null && xpromoList.items.Exists(i => i.Available); } }

        public void Rotate()
        {
            // A search starts only if some item is available, which lets NextItem's loop end, and
            // never while another search is running.
            if (Available && rotateState != RotateState.Finding)
                StartCoroutine(NextItem());
        }

        private void Load(string json)
        {
            xpromoList = JsonUtility.FromJson<MiniXPromoList>(json);
            foreach (var item in xpromoList.items)
            {
                item.Init();
                if (!item.Available)
                    StartCoroutine(item.Download());
            }
        }

        private bool CheckShowable()
        {
            return xpromoList.items[iActive].Available;
        }

        private IEnumerator NextItem()
        {
            rotateState = RotateState.Finding;
            do
            {
                // The index steps cyclically, one item per frame, starting after the current one.
                // With 3 items and iActive 2, item 0 is checked next. If only the current item is
                // available, the loop wraps round to it.
                iActive = (iActive + 1) % xpromoList.items.Count;
                yield return null;
            } while (!CheckShowable());
            showableOne = xpromoList.items[iActive];
            rotateState = RotateState.Found;
        }

        private void LoadEmbedded()
        {
            xpromoList = new MiniXPromoList();
        }

        public MiniXPromoItem ShowableOne { get { return showableOne; } }
        public bool VideoPrepared { get { return videoState == VideoState.Prepared; } }
        public MiniXPromoItem ShowingOne { get; private set; }

        public void PrepareVideo()
        {
            // Preparation starts only after a rotation has found an item, and only while the state
            // is None. StopVideo resets the state.
            if (showableOne != null && videoState == VideoState.None)
                StartCoroutine(PreparePlayer());
        }

        private enum VideoState
        {
            None, Preparing, Prepared
        }

        private IEnumerator PreparePlayer()
        {
            videoState = VideoState.Preparing;
            // ShowingOne is fixed here, so a later rotation that changes showableOne does not
            // change which video is loaded.
            ShowingOne = showableOne;
            videoPlayer.source = VideoSource.Url;
            videoPlayer.url = Directory + ShowingOne.file;
            videoPlayer.Prepare();
            float until = Time.unscaledTime + PREPARE_TIMEOUT;
            while (!videoPlayer.isPrepared && Time.unscaledTime < until)
                yield return null;
            // If the player is not ready within PREPARE_TIMEOUT seconds of unscaled time, which
            // timeScale does not stretch, the state returns to None so PrepareVideo can try again.
            videoState = videoPlayer.isPrepared ? VideoState.Prepared : VideoState.None;
        }

        public void PlayVideo()
        {
            if (VideoPrepared)
                videoPlayer.Play();
        }

        public void StopVideo()
        {
            videoPlayer.Stop();
            videoState = VideoState.None;
        }
    }
}
