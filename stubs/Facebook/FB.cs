// Stand-in for the Facebook SDK for Unity (Facebook.Unity): a sign-in stand-in. Login answers at
// the next frame with the user named by CARDGAME_FB_USER_ID / CARDGAME_FB_USER_NAME (defaults
// "100000000000001" / "Player"), or with an error when CARDGAME_FB_REFUSE=1 or FB.StandInRefuse is
// set. A picture request answers with a blank texture; app events are printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public Texture2D Texture { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
        internal string userName;
    }

    public static class FB
    {
        /// <summary>When set, login answers with an error (as if the user refused).</summary>
        public static bool StandInRefuse = Environment.GetEnvironmentVariable("CARDGAME_FB_REFUSE") == "1";

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete)
        {
            StandInEngine.NextFrame(() =>
            {
                IsInitialized = true;
                onInitComplete?.Invoke();
            });
        }

        /// <summary>
        /// The permissions are ignored and no login dialog appears, unlike the Facebook SDK; the
        /// result's Cancelled flag is never set, so a refusal shows up only as an error.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            StandInEngine.NextFrame(() =>
            {
                var result = new Result();
                if (StandInRefuse)
                {
                    result.Error = "Login refused";
                    result.ResultDictionary["error"] = result.Error;
                }
                else
                {
                    AccessToken.CurrentAccessToken = new AccessToken
                    {
                        TokenString = Guid.NewGuid().ToString("N"),
                        UserId = Environment.GetEnvironmentVariable("CARDGAME_FB_USER_ID") ?? "100000000000001",
                        userName = Environment.GetEnvironmentVariable("CARDGAME_FB_USER_NAME") ?? "Player",
                    };
                    result.ResultDictionary["user_id"] = AccessToken.CurrentAccessToken.UserId;
                    result.ResultDictionary["access_token"] = AccessToken.CurrentAccessToken.TokenString;
                }
                callback?.Invoke(result);
            });
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; }

        /// <summary>Only a picture request ("/&lt;id&gt;/picture...") has an answer: a blank 128x128 texture.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            StandInEngine.NextFrame(() =>
            {
                var result = new Result();
                // No Graph API request is made and the HttpMethod is ignored; this check on the
                // query text alone decides the answer.
                if (query.Contains("/picture"))
                {
                    result.Texture = new Texture2D(128, 128);
                    result.RawResult = "";
                }
                else
                    result.Error = "Not available: " + query;
                callback?.Invoke(result);
            });
        }

        public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
        {
            // The parameters are dropped and nothing is sent to Facebook; the event only reaches
            // the Unity log.
            Debug.Log("FB app event: " + logEvent + " " + valueToSum);
        }
    }
}
