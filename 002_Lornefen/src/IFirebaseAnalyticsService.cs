/*
 * Defines an analytics contract for logging events with no, one or many string parameters,
 * recording screen views, setting a user identifier and saving streamed picture data.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.AppCenter.Analytics;
using Xamarin.Essentials;

namespace Lornefen
{
    public interface IFirebaseAnalyticsService
    {
        void LogEvent(string eventId);
        void LogEvent(string eventId, string paramName, string value);
        void LogEvent(string eventId, IDictionary<string, string> parameters);
        void LogScreenView(string screenName);
        void SetUserId(string userId);
        string SavePicture(string name, Stream data, string location = "temp");
    }
}
