/*
 * Keeps a local map of the signed-in user's friends and syncs it with two Firebase Realtime
 * Database trees. uploadFaceFriends publishes the user's own list of friend IDs under
 * friends-book/<fire user ID>. fetchFriendsListRare then queries that tree for every entry whose c
 * map marks this user's face ID as true, turns the matches into a fire ID to face ID map, and
 * stores it in _curFriends and in PlayerPrefs. FrndsFire.uploadFireFriends copies that map into
 * friends-fire/<fire user ID>/c. myFriends is the cache both classes read, and it loads lazily
 * from PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Firebase.Database;
using Firebase.Extensions;

namespace BrateDor.Db
{
    public class FrndsBook
    {
        /// <summary>
        /// Analytics category shared by every event this class sends.
        /// </summary>
        private const String category = "FrndBook";
        
        /// <summary>
        /// PlayerPrefs key under which the whole friend map is kept as one JSON string.
        /// </summary>
        private const string sKeyFriendsFace = "sKeyFriendsBook";

        public const string dbPath = "friends-book";
        
        public static Root curRootFrndsBook;
        /// <summary>
        /// Holds fire user ID to face user ID pairs; it stays null until it is first read through
        /// myFriends or set by a fetch.
        /// </summary>
        private static Dictionary<string, string> _curFriends;

        #region Object Lifecycle

        /// <summary>
        /// Loads from PlayerPrefs only while the cache is still null. Later reads return the same
        /// dictionary, including a map that fetchFriendsListRare has replaced.
        /// </summary>
        public static Dictionary<string, string> myFriends
        {
            get
            {
                if (_curFriends == null)
                {
                    reloadFaceFriendsFromStorage();
                }
                return _curFriends;
            }
        }

        public static void reloadFaceFriendsFromStorage()
        {
            // PlayerPrefs.GetString returns an empty string when the key has never been written,
            // which leads to the first branch below.
            string jStr = PlayerPrefs.GetString(sKeyFriendsFace);

            LCLog.Debug("reloadFaceFriendsFromStorage: " + jStr);

            if (string.IsNullOrEmpty(jStr))
            {
                // no data was stored
                _curFriends = new Dictionary<string, string>();
                // Writes the empty map straight back, so later launches find a stored value
                // instead of a missing key.
                saveFaceFriendsInStorage();
            }
            else 
            {
                JSONObject jsObject = new JSONObject(jStr);
                if (jsObject != null)
                {
                    // Replaces the cache entirely with whatever the stored JSON holds.
                    _curFriends = jsObject.ToDictionary();
                }
                else
                {
                    // no data was stored
                    _curFriends = new Dictionary<string, string>();
                }
            }
        }
        
        public static void saveFaceFriendsInStorage()
        {
            // Returns without touching PlayerPrefs while the cache does not exist yet, so any
            // stored map is left as it was.
            if (_curFriends == null)
            {
                return;
            }
            
            // The whole dictionary is stored under one key, so each save replaces every friend
            // saved before. It is written as JSONObject, which reloadFaceFriendsFromStorage reads.
            string jsStr = new JSONObject(_curFriends).ToString();

            PlayerPrefs.SetString(sKeyFriendsFace, jsStr);
            // PlayerPrefs.Save flushes the value to disk now instead of waiting for the
            // application to quit.
            PlayerPrefs.Save();
        }
        #endregion

        #region Object Defs
        
        public class Root
        {
            /// <summary>
            /// Matches a friends-book record's c map, with an ID as each key and true as each
            /// value.
            /// </summary>
            public Dictionary<string, bool> c = new Dictionary<string, bool>();
        }

        #endregion

        #region Frined Management

        /// <summary>
        /// Public entry point that searches for the current user's face ID taken from
        /// BrateDorUtils.
        /// </summary>
        public static void fetchFriendsListRare()
        {
            fetchFriendsListRare(BrateDorUtils.faceUserID);
        }
        
        private static void fetchFriendsListRare(string myFacebookID)
        {
            String action = "FetFrnsRare";
            
            // Without the face ID there is nothing to search for. This gate is only logged, while
            // a missing fire ID below is reported to analytics.
            if (String.IsNullOrEmpty(myFacebookID))
            {
                LCLog.Debug("fetchFriendsListRare: Failed: Invalid Facebook ID");
                return;
            }

            String fireId = BrateDorUtils.fireUserID;
            if (String.IsNullOrEmpty(fireId))
            {
                LCAnalytics.Event(category, action, "FireIDNA");
                return;
            }
            
            LCAnalytics.Event(category, action, "Start");

            // OrderByChild("c/<id>").EqualTo(true) returns every child of friends-book whose c map
            // has this user's ID set to true, meaning each user who listed this user through
            // uploadFaceFriends. For example, if entry F2 holds ub = X2 and c = { me: true }, the
            // result contains the key F2.
            FirebaseDatabase.DefaultInstance
                .GetReference(dbPath)
                .OrderByChild("c/" + myFacebookID).EqualTo(true)
                .GetValueAsync()
                .ContinueWithOnMainThread(task =>
                {
                    // ContinueWithOnMainThread runs this callback on Unity's main thread, so
                    // _curFriends and PlayerPrefs are changed there.
                    String err = BrateDorUtils.taskErrorMsg(task);
                    if (String.IsNullOrEmpty(err))
                    {
                        DataSnapshot dataSnap = task.Result; 
                        string strValue = dataSnap.GetRawJsonValue();

                        // When no entry matches, the snapshot carries no JSON, and both the cached
                        // map and PlayerPrefs stay unchanged.
                        if (string.IsNullOrEmpty(strValue))
                        {
                            // no data
                            LCAnalytics.Event(category, action, "NoData");
                        }
                        else
                        {
                            JSONObject jsObject = new JSONObject(strValue);
                            if (jsObject != null)
                            {
                                LCAnalytics.Event(category, action, "Sucs");
                                
                                LCLog.Debug("fetchFriendsListRare: Count: " + jsObject.keys.Count);

                                // The fetched map replaces the cache whole, so friends cached
                                // earlier but missing from this result are dropped.
                                _curFriends = NormalizeFriendsRare(jsObject);

                            }
                            else 
                            {
                                LCAnalytics.Event(category, action, "Sucs NoData");
                            }
                            
                            // Persists the new map so that a later reloadFaceFriendsFromStorage
                            // returns the fetched friends.
                            saveFaceFriendsInStorage();
                            
                            LCLog.Debug("Friend Count:" + myFriends.Count);
                        }
                    }
                    else
                    {
                        // error path: service error
                        LCAnalytics.ErrorEvnt(category, action, err);
                    }
                });
        }
        
        /// <summary>
        /// Turns the query result into a fire ID to face ID map. Each key is the friends-book child
        /// name, which uploadFaceFriends sets to the uploader's fire ID. Each value is that entry's
        /// ub string, which uploadFaceFriends sets to the uploader's face ID. For example, { F2: {
        /// ub: X2, c: {...} } } becomes { F2: X2 }.
        /// </summary>
        private static Dictionary<string, string> NormalizeFriendsRare(JSONObject dic)
        {
            Dictionary<string, string> cleanFriends = new Dictionary<string, string>();

            foreach (string key in dic.keys)
            {
                JSONObject friend = dic[key];
                string fireUser = friend["ub"].str;
                cleanFriends.Add(key, fireUser);
            }
            return cleanFriends;
        }
        
        /// <summary>
        /// Publishes the current user's record at friends-book/&lt;fire ID&gt;. ub holds the user's
        /// face ID and c maps each friend ID to true, which is the shape fetchFriendsListRare
        /// queries.
        /// </summary>
        public static void uploadFaceFriends(List<String> friendsFacebookIDs)
        {
            String action = "UplFacFrnds";
            
            // A null or empty list is refused before any write, so an existing c map in the
            // database is never replaced by an empty one.
            if ((friendsFacebookIDs == null) || (friendsFacebookIDs.Count == 0))
            {
                LCLog.Debug("uploadFriendsList: Denied: 0 count");
                return;
            }
            
            String fireId = BrateDorUtils.fireUserID;
            if (String.IsNullOrEmpty(fireId))
            {
                LCAnalytics.Event(category, action, "FireIDNA");
                return;
            }

            Dictionary<String, object> childUpdates = new Dictionary<string, object>();
            childUpdates["ub"] = BrateDorUtils.faceUserID;
            childUpdates["c"] = friendsListToUploadDictionary(friendsFacebookIDs);
            
            // UpdateChildrenAsync sets only ub and c, but each of those two is replaced whole.
            // Friend IDs dropped from the list therefore also disappear from c, while other
            // children of the record are kept.
            FirebaseDatabase.DefaultInstance
                .GetReference(dbPath)
                .Child(fireId)
                .UpdateChildrenAsync(childUpdates)
                .ContinueWith(task =>
                {
                    // This callback only reports the outcome to analytics and touches no shared
                    // state.
                    String err = BrateDorUtils.taskErrorMsg(task);
                    if (String.IsNullOrEmpty(err))
                    {
                        LCAnalytics.Event(category, action, "Sucs");
                    }
                    else
                    {
                        // error path: service error
                        LCAnalytics.ErrorEvnt(category, action, err);
                    }
                });
        }
        
        /// <summary>
        /// Skips null or empty IDs and collapses repeats, since each ID becomes a dictionary key.
        /// For example, ["a", "", "a", "b"] gives { a: true, b: true }.
        /// </summary>
        private static Dictionary<string, object> friendsListToUploadDictionary(List<String> friendList)
        {
            Dictionary<string, object> dictRtn = new Dictionary<string, object>();
            foreach (String friendId in friendList)
            {
                if (!String.IsNullOrEmpty(friendId))
                {
                    dictRtn[friendId] = true;
                }
            }
            return dictRtn;
        }
        #endregion
    }

    /// <summary>
    /// Reads and writes the friends-fire/&lt;fire ID&gt; record, whose c child holds the fire ID to
    /// face ID map taken from FrndsBook.myFriends.
    /// </summary>
    public class FrndsFire
    {
         private const String category = "FrndFire";
       
        public const string dbPath = "friends-fire";
        
        public static Root curRootFrndsFire;
        
        #region Method Sets   
        
        /// <summary>
        /// Reads friends-fire/&lt;fire ID&gt; and reports the outcome to analytics; the snapshot's
        /// raw JSON is only logged. The face ID is checked for emptiness before the read.
        /// </summary>
        public static void fetchFriendsListSingle(string myFacebookID)
        {
            String action = "FetFrndSing";

            if (String.IsNullOrEmpty(myFacebookID))
            {
                LCAnalytics.Event(category, action, "FaceIDNA");
                return;
            }
            
            String fireId = BrateDorUtils.fireUserID;
            if (String.IsNullOrEmpty(fireId))
            {
                LCAnalytics.Event(category, action, "FireIDNA");
                return;
            }

            FirebaseDatabase.DefaultInstance
                .GetReference(dbPath)
                .Child(fireId)
                .GetValueAsync()
                .ContinueWith(task =>
                {
                    String err = BrateDorUtils.taskErrorMsg(task);
                    if (String.IsNullOrEmpty(err))
                    {
                        LCAnalytics.Event(category, action, "Sucs");
                        
                        DataSnapshot dataSnap = task.Result; 
                        string strValue = dataSnap.GetRawJsonValue();

                        if (string.IsNullOrEmpty(strValue))
                        {
                            // no data
                            LCLog.Debug("fetchFriendsListCommon: Completed: null");
                        }
                        else
                        {
                            LCLog.Debug("fetchFriendsListCommon: Completed: " + strValue);
                        }
                    }
                    else
                    {
                        LCAnalytics.ErrorEvnt(category, action, err);
                    }
                });
        }
        
        public static void uploadFireFriends()
        {
            String action = "UplFireFrnd";
            
            // Reading myFriends here loads the map from PlayerPrefs if it has not been loaded yet.
            LCLog.Debug("Friend Count:" + FrndsBook.myFriends.Keys.Count);

            // Copies the cache into a new dictionary with object values, as UpdateChildrenAsync
            // takes. For example, { F2: X2 } becomes c/F2 = "X2".
            Dictionary<String, object> childUpdates = FrndsBook.myFriends.ToDictionary(pair => pair.Key, pair => pair.Value as object);
            if (childUpdates == null || childUpdates.Keys.Count == 0)
            {
                LCAnalytics.Event(category, action, "NoFrnds");
                return;
            }
            
            String fireId = BrateDorUtils.fireUserID;
            if (String.IsNullOrEmpty(fireId))
            {
                LCAnalytics.Event(category, action, "FireIDNA");
                return;
            }
            
            // An update under c merges. Keys in the cache overwrite their entries, and entries
            // already in the database but no longer in the cache are left in place.
            FirebaseDatabase.DefaultInstance
                .GetReference(dbPath)
                .Child(fireId)
                .Child("c")
                .UpdateChildrenAsync(childUpdates)
                .ContinueWith(task =>
                {
                    String err = BrateDorUtils.taskErrorMsg(task);
                    if (String.IsNullOrEmpty(err))
                    {
                        LCAnalytics.Event(category, action, "Sucs");
                    }
                    else
                    {
                        // error path: service error
                        LCAnalytics.ErrorEvnt(category, action, err);
                    }
                });
        }
        
        /// <summary>
        /// Does the same conversion as FrndsBook.friendsListToUploadDictionary: empty IDs are
        /// skipped and repeats collapse into one true key.
        /// </summary>
        private static Dictionary<string, object> friendsListToUploadDictionary(List<String> friendList)
        {
            Dictionary<string, object> dictRtn = new Dictionary<string, object>();
            foreach (String friendId in friendList)
            {
                if (!String.IsNullOrEmpty(friendId))
                {
                    dictRtn[friendId] = true;
                }
            }
            return dictRtn;
        }
        #endregion

        
        #region Object Defs

        public class Root
        {
            public Dictionary<string, bool> c = new Dictionary<string, bool>();
        }
        #endregion

    }
}
