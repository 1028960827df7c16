using System.IO;
using DG.Tweening;
using UnityEngine;

namespace Brasanix
{
    public static class DICommon
    {
        /// <summary>
        /// The folder for what the player sends by mail (screenshots), made on first use.
        /// </summary>
        public static string EmailPath => Directory.CreateDirectory(Application.persistentDataPath + "/Email").FullName;
    }

    public class DebugManager : Singleton<DebugManager>
    {
        public void Log(string message) => Debug.Log(message);
    }

    /// <summary>
    /// The auto-level: how far the player has come in the special levels and how many of them were won.
    /// </summary>
    public static class LevelModel
    {
        public const int Start = 1, ModifiedKey = 5;

        public static int Autolevel => PlayerPrefs.GetInt(nameof(Autolevel), Start);

        /// <summary>
        /// The share, in percent, of the levels reached that were won.
        /// </summary>
        public static int ExpectedPass => PlayerPrefs.GetInt("Wins") * 100 / Autolevel;

        public static void NewWin(int level)
        {
            PlayerPrefs.SetInt("Wins", PlayerPrefs.GetInt("Wins") + 1);
            PlayerPrefs.SetInt(nameof(Autolevel), level);
        }
    }

    /// <summary>
    /// Guides the first pastries.
    /// </summary>
    public class TutorialManager : Singleton<TutorialManager>
    {
        /// <summary>
        /// The first new pastry is the tutorial's, and so is its ad.
        /// </summary>
        public bool FirstAd => Profile.PastryLevel == 0;

        /// <summary>
        /// After delay, one more pastry is made ahead.
        /// </summary>
        public void LoadAPastry(float delay, bool ignoreTimeScale) =>
            DOVirtual.DelayedCall(delay, () => PastryProducer.Instance.produceRemain++, ignoreTimeScale);
    }

    /// <summary>The tutorial's pointing hand; Disable hides it.</summary>
    public class TutorialHand : Singleton<TutorialHand>
    {
        public void Disable() => gameObject.SetActive(false);
    }
}
