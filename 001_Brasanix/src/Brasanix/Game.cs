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
