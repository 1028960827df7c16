// Stand-in for Firebase (app, analytics, remote config): analytics records what it is sent; remote config reads a local JSON file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public static class FirebaseApp
    {
        public static DependencyStatus Status = DependencyStatus.Available;
        /// <summary>
        /// The status is whatever Status holds, with no check of the device, unlike Firebase, which
        /// checks its dependencies.
        /// </summary>
        public static DependencyStatus CheckDependencies() => Status;
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        public readonly string Name, Value;
        public Parameter(string name, string value) { Name = name; Value = value; }
    }

    public static class FirebaseAnalytics
    {
        public static readonly List<(string Name, string Param, string Value)> Events = new();
        public static readonly Dictionary<string, string> UserProperties = new();
        /// <summary>
        /// Events are only added to Events; nothing is sent anywhere.
        /// </summary>
        public static void LogEvent(string name) => Events.Add((name, null, null));
        public static void LogEvent(string name, string parameterName, string parameterValue) => Events.Add((name, parameterName, parameterValue));
        public static void SetUserProperty(string name, string property) => UserProperties[name] = property;
    }
}

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        internal string Raw;
        public string StringValue => Raw ?? "";
        public bool BooleanValue => Raw != null && Array.IndexOf(new[] { "1", "true", "t", "yes", "y", "on" }, Raw.ToLowerInvariant()) >= 0;
        public double DoubleValue => double.TryParse(Raw, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;
        public long LongValue => long.TryParse(Raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l) ? l : 0;
    }

    // Values come from the JSON object in the file that FilePath (or the REMOTE_CONFIG_FILE variable) names; missing keys give Firebase's defaults.
    public sealed class FirebaseRemoteConfig
    {
        public static string FilePath;
        public static FirebaseRemoteConfig DefaultInstance { get; } = new FirebaseRemoteConfig();
        private Dictionary<string, string> values = new();
        public FirebaseRemoteConfig Values => this;
        public ConfigValue this[string key] => new ConfigValue { Raw = values.TryGetValue(key, out var v) ? v : null };

        /// <summary>
        /// Values come from a local file read at once, not from a server fetch, and the task is
        /// already complete when returned.
        /// </summary>
        public Task<bool> FetchAndActivateAsync()
        {
            var path = FilePath ?? Environment.GetEnvironmentVariable("REMOTE_CONFIG_FILE");
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return Task.FromResult(false);
            var read = new Dictionary<string, string>();
            // A file that is not valid JSON fails the task; the last activated values stay.
            try
            {
                foreach (var p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
                    read[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
            }
            catch (JsonException e) { return Task.FromException<bool>(e); }
            values = read;
            return Task.FromResult(true);
        }
    }
}
