// Stand-in for Firebase Analytics (Firebase.Analytics.FirebaseAnalytics): each event is recorded
// in Events and printed.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventLogin = "login";

        public static readonly List<string> Events = new List<string>();
        public static string UserId { get; private set; }

        public static void SetUserId(string userId)
        {
            UserId = userId;
            Debug.Log("FirebaseAnalytics user: " + userId);
        }

        public static void LogEvent(string name)
        {
            Record(name);
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            Record(string.Format("{0} {1}={2}", name, parameterName, parameterValue));
        }

        /// <summary>
        /// In this stub events are only listed and logged, while Firebase Analytics uploads them to
        /// its service.
        /// </summary>
        static void Record(string entry)
        {
            Events.Add(entry);
            Debug.Log("FirebaseAnalytics event: " + entry);
        }
    }
}
