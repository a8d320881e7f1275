// Stand-in for the Firebase SDK's analytics and cloud messaging parts (Firebase.Analytics,
// Firebase.Messaging): events are printed; messaging hands out one registration token and no
// message ever arrives.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name, value;

        public Parameter(string parameterName, string parameterValue) { name = parameterName; value = parameterValue; }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) { Debug.Log("FirebaseAnalytics: " + name); }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            // Like the overload above, this only writes to the Unity log; no event is uploaded to
            // Firebase Analytics.
            Debug.Log("FirebaseAnalytics: " + name + " " + string.Join(", ", parameters.Select(p => p.name + "=" + p.value)));
        }

        public static void SetUserProperty(string name, string property) { Debug.Log("FirebaseAnalytics: user " + name + "=" + property); }
    }
}

namespace Firebase.Messaging
{
    public class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; internal set; }
    }

    public class FirebaseMessage
    {
        public string From { get; internal set; }
        public IDictionary<string, string> Data { get; internal set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; internal set; }
    }

    public static class FirebaseMessaging
    {
        static event EventHandler<TokenReceivedEventArgs> tokenReceived;
        static string token;

        /// <summary>The first handler hears the registration token at the next frame; it comes once.</summary>
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add
            {
                tokenReceived += value;
                if (token == null)
                {
                    token = Guid.NewGuid().ToString("N");
                    StandInEngine.NextFrame(() => tokenReceived?.Invoke(null, new TokenReceivedEventArgs { Token = token }));
                }
            }
            remove { tokenReceived -= value; }
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        /// <summary>
        /// Only logs the topic; no subscription is registered with Firebase Cloud Messaging.
        /// </summary>
        public static void Subscribe(string topic) { Debug.Log("FirebaseMessaging: subscribed to " + topic); }
    }
}
