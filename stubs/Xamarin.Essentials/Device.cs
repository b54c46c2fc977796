// Stand-in for Xamarin.Essentials on this machine: the device facts of a plain phone, always online.
using System;
using System.Reflection;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { Internet }
    public enum DevicePlatform { Android, iOS }
    public enum DeviceIdiom { Phone, Tablet }
    public enum DeviceType { Virtual }
    public enum DisplayOrientation { Portrait, Landscape }

    public static class Connectivity
    {
        /// <summary>
        /// Fixed at Internet here, whereas Xamarin.Essentials reports the device's actual access.
        /// </summary>
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }

    public static class AppInfo
    {
        static Version Version => Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(1, 0, 0, 0);
        public static string VersionString => Version.ToString(3);
        public static string BuildString => Math.Max(Version.Revision, 0).ToString();
    }

    public static class VersionTracking
    {
        public static void Track() => Preferences.Set("VersionTracking.CurrentVersion", AppInfo.VersionString);
        public static string CurrentVersion => AppInfo.VersionString;
    }

    public static class DeviceInfo
    {
        public static string Manufacturer => "Stand-in";
        public static string Name => Environment.MachineName;
        public static string Model => "Phone";
        public static Version Version => new Version(14, 0);
        public static string VersionString => Version.ToString();
        public static DevicePlatform Platform => DevicePlatform.Android;
        public static DeviceIdiom Idiom => DeviceIdiom.Phone;
        public static DeviceType DeviceType => DeviceType.Virtual;
    }

    public struct DisplayInfo
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public double Density { get; set; }
        public DisplayOrientation Orientation { get; set; }
    }

    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo =>
            new DisplayInfo { Width = 1080, Height = 2340, Density = 2.75, Orientation = DisplayOrientation.Portrait };
    }

    public static class MainThread
    {
        /// <summary>
        /// Runs the action at once on the caller's thread, whereas Xamarin.Essentials posts it to
        /// the main thread when called off it.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action) => action();
    }
}
