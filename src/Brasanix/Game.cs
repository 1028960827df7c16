using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Brasanix
{
    /// <summary>
    /// Starts the game's services and opens its first screens.
    /// </summary>
    class Game : Singleton<Game>
    {
        private static readonly Dictionary<Type, object> models = new Dictionary<Type, object>();

        /// <summary>
        /// A circle path's point count, and how far its guideline reaches as it is drawn (CirclePath).
        /// </summary>
        public int CirclePoints = 64;
        public float MaximumLength = 1;

        public static T GetModel<T>() where T : new()
        {
            if (!models.TryGetValue(typeof(T), out var model))
                models[typeof(T)] = model = new T();
            return (T)model;
        }

        /// <summary>The player's saved data.</summary>
        public Profile Data => Profile.I;

        public void Load()
        {
            Localization.I.Init(Application.systemLanguage);
            _ = Data;
            _ = Analytics.I;
            Config.I.Init();
            StartCoroutine(StartMiniXPromo());
            IAP.I.Init();
            gameObject.AddComponent<AppsFlyerTrackerCallbacks>();
            Scene.Open<GameplayScene>();
            Scene.Open<UIGlobal>();
            Scene.Open<UIHome>();
        }

        /// <summary>
        /// Starts the mini cross-promotion once the remote config (its url set last) enables it and the day has reached its start hour.
        /// </summary>
        private IEnumerator StartMiniXPromo()
        {
            yield return new WaitUntil(() => Config.I.MiniXPromoUrl != null && Config.I.MiniXPromoEnabled && DateTime.Now.Hour >= Config.I.MiniXPromoStartHour);
            MiniXPromoManager.I.Init(Config.I.MiniXPromoUrl, Config.I.MiniXPromoVersion);
        }
    }
}
