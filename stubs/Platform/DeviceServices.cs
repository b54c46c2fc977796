// Stand-ins for the phone's fingerprint reader and Firebase analytics; compiled into the projects that reference the app.
using System;
using System.Collections.Generic;
using System.IO;
using Lornefen;
using Xamarin.Forms;

namespace StubPlatform
{
    public static class DeviceServices
    {
        /// <summary>Registers the device services the app asks DependencyService for.</summary>
        public static void Register()
        {
            DependencyService.Register<ILocalAuthHelper, FingerprintStandIn>();
            DependencyService.Register<IFirebaseAnalyticsService, AnalyticsStandIn>();
        }
    }

    public class FingerprintStandIn : ILocalAuthHelper
    {
        /// <summary>The kind of sign-in the phone offers.</summary>
        public static LocalAuthType AuthType { get; set; } = LocalAuthType.None;

        /// <summary>Whether the finger on the sensor is the enrolled one.</summary>
        public static bool Matches { get; set; }

        public LocalAuthType GetLocalAuthType() => AuthType;

        public void Authenticate(string userId, Action onSuccess, Action onFailure)
        {
            Console.WriteLine($"Fingerprint for {userId}: {(Matches ? "match" : "no match")}");
            if (Matches)
                onSuccess();
            else
                onFailure?.Invoke();
        }
    }

    public class AnalyticsStandIn : IFirebaseAnalyticsService
    {
        public void LogEvent(string eventId) => Print(eventId);

        public void LogEvent(string eventId, string paramName, string value) => Print($"{eventId} {paramName}={value}");

        public void LogEvent(string eventId, IDictionary<string, string> parameters) => Print($"{eventId} {string.Join(", ", parameters)}");

        public void LogScreenView(string screenName) => Print($"screen {screenName}");

        public void SetUserId(string userId) => Print($"user {userId}");

        /// <summary>Saves the picture in a folder named by location under the temp folder and gives its path.</summary>
        public string SavePicture(string name, Stream data, string location = "temp")
        {
            var folder = Path.Combine(Path.GetTempPath(), location);
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, name);
            using (var file = File.Create(path))
                data.CopyTo(file);
            return path;
        }

        static void Print(string text) => Console.WriteLine($"Analytics: {text}");
    }
}
