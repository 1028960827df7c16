/*
 * Models analytics events that wait to be sent. The base class turns a given elapsed wait into a
 * backdated start time on Unity's real-time clock. The two subclasses add a name and at most one
 * optional string parameter, stored either as a dictionary or as a Firebase Parameter array.
 */
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine;

namespace Brasanix
{
    /// <summary>
    /// An event waiting to be sent; elapsed is how many seconds it has already waited.
    /// </summary>
    internal abstract class LoggedEvent
    {
        private readonly float time;

        protected LoggedEvent(float elapsed)
        {
            // Backdating example: an event created at realtime 100 with elapsed 5 gets time 95, so
            // GetElapsedSeconds at realtime 110 returns 15.
            time = Time.realtimeSinceStartup - elapsed;
        }

        public float GetElapsedSeconds() => Time.realtimeSinceStartup - time;
    }

    internal class FacebookEvent : LoggedEvent
    {
        public string name;
        public Dictionary<string, object> parameters;

        public FacebookEvent(float elapsed, string name, string paramName = null, string paramValue = null) : base(elapsed)
        {
            this.name = name;
            // With no parameter name the collection stays null, not empty, and paramValue is
            // ignored.
            if (paramName != null)
                parameters = new Dictionary<string, object> { { paramName, paramValue } };
        }
    }

    internal class FirebaseEvent : LoggedEvent
    {
        public string name;
        public Parameter[] parameters;

        public FirebaseEvent(float elapsed, string name, string paramName = null, string paramValue = null) : base(elapsed)
        {
            this.name = name;
            if (paramName != null)
                parameters = new[] { new Parameter(paramName, paramValue) };
        }

        public string Name => name;
        /// <summary>
        /// These accessors return null when no parameter was given; otherwise they read the single
        /// first entry.
        /// </summary>
        public string Param_Name => parameters?[0].Name;
        public string Param_Value => parameters?[0].Value;
    }
}
