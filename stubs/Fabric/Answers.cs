// Stand-in for Fabric's Answers analytics kit for Unity (Fabric.Answers): each event is printed.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric.Answers
{
    public static class Answers
    {
        static void Print(string name, params object[] fields)
        {
            Debug.Log("Answers: " + name + " " + string.Join(", ", fields));
        }

        /// <summary>
        /// Only the event name is printed; the custom attributes are dropped here, as they are by
        /// every method in this class, whereas Fabric's Answers kit records them with the event.
        /// </summary>
        public static void LogCustom(string eventName, Dictionary<string, object> customAttributes) { Print(eventName); }

        public static void LogLevelStart(string level, Dictionary<string, object> customAttributes) { Print("LevelStart", level); }

        public static void LogLevelEnd(string level, double? score, bool? success, Dictionary<string, object> customAttributes)
        {
            Print("LevelEnd", level, score, success);
        }

        public static void LogInvite(string method, Dictionary<string, object> customAttributes) { Print("Invite", method); }

        public static void LogLogin(string method, bool? success, Dictionary<string, object> customAttributes) { Print("Login", method, success); }

        public static void LogSignUp(string method, bool? success, Dictionary<string, object> customAttributes) { Print("SignUp", method, success); }

        public static void LogShare(string method, string contentName, string contentType, string contentId, Dictionary<string, object> customAttributes)
        {
            Print("Share", method);
        }

        public static void LogRating(int? rating, string contentName, string contentType, string contentId, Dictionary<string, object> customAttributes)
        {
            Print("Rating", rating, contentName);
        }

        public static void LogAddToCart(decimal? itemPrice, string currency, string itemName, string itemType, string itemId, Dictionary<string, object> customAttributes)
        {
            Print("AddToCart", itemId, itemPrice, currency);
        }

        public static void LogPurchase(decimal? price, string currency, bool? success, string itemName, string itemType, string itemId, Dictionary<string, object> customAttributes)
        {
            Print("Purchase", itemId, price, currency, success);
        }
    }
}
