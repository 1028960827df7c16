using System;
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
            IAP.I.Init();
            gameObject.AddComponent<AppsFlyerTrackerCallbacks>();
            Scene.Open<UIGlobal>();
        }
    }
}
