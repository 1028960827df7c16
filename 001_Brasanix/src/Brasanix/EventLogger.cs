using System.Collections.Generic;
using Firebase.Analytics;

namespace Brasanix
{
    internal class FacebookEvent
    {
        public string name;
        public Dictionary<string, object> parameters;
    }

    /// <summary>
    /// Same name-plus-parameters shape as FacebookEvent, but Firebase takes typed Parameter objects
    /// instead of a dictionary.
    /// </summary>
    internal class FirebaseEvent
    {
        public string name;
        public Parameter[] parameters;
    }
}
