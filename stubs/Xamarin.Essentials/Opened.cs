// Stand-in for Xamarin.Essentials on this machine: Browser, Launcher, Email, PhoneDialer and Share record and print what they were asked to open.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Everything the app asked the phone to open, oldest first, e.g. "browser https://…".
    /// </summary>
    public static class Opened
    {
        public static readonly List<string> Log = new List<string>();

        internal static Task Add(string what)
        {
            lock (Log)
                Log.Add(what);
            Console.WriteLine("Opened: " + what);
            return Task.CompletedTask;
        }
    }

    public enum BrowserLaunchMode { SystemPreferred }

    public static class Browser
    {
        // A malformed address throws UriFormatException, as on the phone.
        public static Task OpenAsync(string uri) => Opened.Add("browser " + new Uri(uri).OriginalString);
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode) => OpenAsync(uri);
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri) => Opened.Add("launcher " + new Uri(uri).OriginalString);
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; }
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message) =>
            Opened.Add($"email {string.Join(",", message.To ?? new List<string>())} {message.Subject}");
    }

    public static class PhoneDialer
    {
        public static void Open(string number) => Opened.Add("dialer " + number);
    }

    public class ShareTextRequest
    {
        public string Uri { get; set; }
        public string Title { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request) => Opened.Add($"share {request.Title} {request.Uri}");
    }
}
