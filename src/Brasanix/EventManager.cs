using System;
using System.Collections.Generic;

namespace Brasanix
{
    public enum EVENT_TYPE { OPEN_SHOP, ADD_COIN, FIREBASE_ANALYTICS_PROPERTIES_CHECK, VIP_CHANGED }

    /// <summary>
    /// The game's event bus: Add raises an event with its data to the listeners of its type.
    /// </summary>
    class EventManager : Singleton<EventManager>
    {
        private readonly Dictionary<EVENT_TYPE, Action<object>> listeners = new Dictionary<EVENT_TYPE, Action<object>>();

        public void Add(EVENT_TYPE type, object data)
        {
            if (listeners.TryGetValue(type, out var listener))
                listener(data);
        }

        public void AddListener(EVENT_TYPE type, Action<object> listener)
        {
            listeners.TryGetValue(type, out var all);
            listeners[type] = all + listener;
        }

        /// <summary>Removes every listener of the type.</summary>
        public void RemoveListener(EVENT_TYPE type) => listeners.Remove(type);
    }
}
