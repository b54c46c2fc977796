// Stand-in for Xamarin.Essentials on this machine: Preferences and SecureStorage kept in one JSON file under the local data folder.
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly object gate = new object();

        // LocalApplicationData follows XDG_DATA_HOME, so tests can move the file to a temp folder.
        static string FilePath =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "xamarin-essentials.json");

        internal static T Read<T>(string section, string key, T defaultValue)
        {
            lock (gate)
            {
                var node = Load()[section]?[key];
                return node == null ? defaultValue : node.Deserialize<T>();
            }
        }

        internal static void Write(string section, string key, JsonNode value)
        {
            lock (gate)
            {
                var root = Load();
                var part = root[section] as JsonObject ?? new JsonObject();
                root[section] = part;
                if (value == null)
                    part.Remove(key);
                else
                    part[key] = value;
                File.WriteAllText(FilePath, root.ToJsonString());
            }
        }

        static JsonObject Load() =>
            File.Exists(FilePath) ? JsonNode.Parse(File.ReadAllText(FilePath)) as JsonObject ?? new JsonObject() : new JsonObject();

        public static string Get(string key, string defaultValue) => Read("Preferences", key, defaultValue);
        public static int Get(string key, int defaultValue) => Read("Preferences", key, defaultValue);
        public static long Get(string key, long defaultValue) => Read("Preferences", key, defaultValue);
        public static bool Get(string key, bool defaultValue) => Read("Preferences", key, defaultValue);
        public static double Get(string key, double defaultValue) => Read("Preferences", key, defaultValue);

        public static void Set(string key, string value) => Write("Preferences", key, value);
        public static void Set(string key, int value) => Write("Preferences", key, value);
        public static void Set(string key, long value) => Write("Preferences", key, value);
        public static void Set(string key, bool value) => Write("Preferences", key, value);
        public static void Set(string key, double value) => Write("Preferences", key, value);

        public static void Remove(string key) => Write("Preferences", key, null);
    }

    public static class SecureStorage
    {
        /// <summary>
        /// Kept as plain text in the same JSON file as Preferences, whereas Xamarin.Essentials
        /// keeps these values in the platform's encrypted key store.
        /// </summary>
        public static Task<string> GetAsync(string key) => Task.FromResult(Preferences.Read<string>("SecureStorage", key, null));

        public static Task SetAsync(string key, string value)
        {
            Preferences.Write("SecureStorage", key, value);
            return Task.CompletedTask;
        }
    }
}
