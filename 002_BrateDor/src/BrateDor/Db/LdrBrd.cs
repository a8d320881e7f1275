/*
 * Names the leaderboard's root path in the realtime database.
 */
using UnityEngine;

using Firebase.Database;

namespace BrateDor.Db
{
    public class LdrBrd
    {
        public const string dbPath = "leaderboard";
    }
}
