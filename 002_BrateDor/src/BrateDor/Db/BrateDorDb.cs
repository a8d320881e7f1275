namespace BrateDor.Db
{
    /// <summary>
    /// Short database keys. Several share a value (partyRequests and partyRecipe are "pr",
    /// posRequested and posOwls are "po"), so they must never sit in the same node.
    /// </summary>
    public static class DbKey
    {
        // The following are generic game keyes
        public const string kMultiGameVersion = "v1";
        public const string kMultiGameVerDisplay = "1";
        public const string actionEncData = "ed"; // Encoded Operation Data - used in moves, bids, ads, etc
        public const string actionID = "ai";
        public const string benchMain = "bz"; // Not to be used by plugin
        public const string bench1 = "b1";
        public const string bench2 = "b2";
        public const string bench3 = "b3";
        public const string bench4 = "b4";
        public const string contacts = "c";
        public const string digLocal = "dl";
        public const string digMulti = "dm";
        public const string digRound = "dr";
        public const string digAction = "da";
        public const string feedEntID = "fi";
        public const string feedMain = "fm";
        public const string gameMultiplayer = "gm";
        public const string gamesPlayed = "gp";
        public const string gameIDType = "gi"; // Game's identifier attribute in database
        public const string gameEnumType = "ge"; // Game's type. Some core dependency for UI and others
        public const string partyID = "pi"; // Appared twice. general and Pc specific
        public const string partyPrime = "pp"; // Appeared twice. General as well as PC only
        public const string partyRequests = "pr"; // Appared twice. General as well as PC only
        public const string partyRecipe = "pr"; // Appared twice. General as well as PC only
        public const string partyY = "py"; // Game starting call, only used at the time of game
        public const string posRequested = "po";
        public const string owlIDs = "oa";
        public const string posOwls = "po";
        public const string secVisa = "sv";
        public const string secChallenge = "sc"; // Used in multiple games
        public const string secHandshake = "sh";
        public const string jabsMain = "jz";
        public const string nameBookFace = "nb";
        public const string nameFirebase = "nf";
        public const string nameGameCenter = "ng";
        public const string namePlayGoogle = "np";
        public const string timeUpdated = "tu";
        public const string timeCreated = "tc";
        public const string unqBookFace = "ub";
        public const string unqFirebase = "uf";
        public const string unqGameCenter = "ug";
        public const string unqPlayGoogle = "up";
        public const string visaStatus = "vs";
        /// <summary>
        /// For example, player position 1, bid 3, sent by a bot gives "BB3X".
        /// </summary>
        public static string bid(int plPos, int bidCount, bool isSenderBot)
        {
            return BrateDorUtils.PlrPosToKeyPrefix(plPos) + "B" + bidCount + BrateDorUtils.BotSuffix(isSenderBot);
        }

        public static string gameStart(int plPos)
        {
            return BrateDorUtils.PlrPosToKeyPrefix(plPos) + "Y";
        }

        /// <summary>
        /// Only the position, the trick index and the bot flag make up the key; for example 2, 5,
        /// false gives "CM5".
        /// </summary>
        public static string partyMove(int rndIndex, int trickIndex, int playerPos, bool isBot)
        {
            return BrateDorUtils.PlrPosToKeyPrefix(playerPos) + "M" + trickIndex + BrateDorUtils.BotSuffix(isBot);
        }

        /// <summary>
        /// The key depends only on the position; for example position 3 gives "DD".
        /// </summary>
        public static string recipeIngreds(int round, int playerPos)
        {
            return BrateDorUtils.PlrPosToKeyPrefix(playerPos) + "D";
        }

        public static string PlrInfoKey(int playerPos)
        {
            return BrateDorUtils.PlrPosToKeyPrefix(playerPos) + "P";
        }

        public static string chatKey(int playerPos)
        {
            return BrateDorUtils.PlrPosToKeyPrefix(playerPos) + "C";
        }

        public static string recipeModifier(int rndIndex, int recSelectorPos, bool isSenderBot)
        {
            return BrateDorUtils.PlrPosToKeyPrefix(recSelectorPos) + "T" + BrateDorUtils.BotSuffix(isSenderBot);
        }

        /// <summary>
        /// The key uses the round index and no bot suffix; for example 0, 2 gives "AS2".
        /// </summary>
        public static string recipeSummary(int rndIndex, int recSelectorPos, bool isSenderBot)
        {
            return BrateDorUtils.PlrPosToKeyPrefix(recSelectorPos) + "S" + rndIndex;
        }
    }
}

public static class BrateDorDb
{
    const string category = "BrateDorDb";

    public const string keyTimestampGeneral = "t";

    // MARK:- Key Defination Go Here
    // Core Keys
    public const string keyPlayerID = "pi"; // Appeared twice. Counter1600 and required here in separate Root
    public const string keyPlayerName = "pn"; // Appeared multi-occasions. In header, private and may find need in some games

    // Database Path Key Goes Here
    public const string pathUnityTests = "unity-tests";
    const string pathUsersContacts = "users-contacts";
    public const string pathLeaderboard = "leaderboard";
    public const string pathUsersGames = "users-games";
    public const string pathUsersData = "users-data";
    const string pathGameRooms = "game-rooms";

    // Now, dependencies related to table
    // Root Keys
    const string keyGameVersion = "version";
    const string keyGameLastMove = "lastmove";
    const string keyGameSpeed = "speed";
    const string pathGames = "games";

    // header keys
    const string dicRoomRequest = "rr";
    const string keyChallenge = "c";

    // Players Sub-Branch Keys. 
    const string dicPlayers = "players";
    const string keyTimestampJoining = "tj"; // Below two keys are redundant. They appear at multiple places
    const string keyTimestampActive = "ta"; // These are handled by JABS. Keep distance from these keys

    // Round Branch Keys
    const string dicData = "data";
    const string keyDealerID = "di";
    const string keyRulerID = "ri";
    const string keyMain = "main";

    // Table Chats. 
    const string dicChats = "chats";
    const string keyMessage = "mg";

    // Moves (Last Move). This is a redundent key and might have an optimization
    const string dicMoves = "moves";
    const string keyMoveData = "md";

    // METHODS

    public static void CreateMyProfile()
    {

    }

    public static void pushPublicProfile()
    {

    }

    /// <summary>
    /// Queries game rooms whose main child for the current user is true, and only logs the result.
    /// It throws when no user is signed in.
    /// </summary>
    public static void fetchFriends()
    {
        string action = "FecFrnds";
        string myFireID = Firebase.Auth.FirebaseAuth.DefaultInstance.CurrentUser.UserId;
        Firebase.Database.DatabaseReference rootRef = Firebase.Database.FirebaseDatabase.DefaultInstance.GetReference(pathGameRooms);
        // Canceled is checked before faulted, and only a completed task reads Result.
        rootRef.OrderByChild("main/" + myFireID).EqualTo(true).GetValueAsync().ContinueWith(task =>
        {
            if (task.IsCanceled)
            {
                LCAnalytics.Event(category, action, "Cancelled");
            }
            else if (task.IsFaulted)
            {
                LCAnalytics.Event(category, action, "Faulted");
            }
            else if (task.IsCompleted)
            {
                LCAnalytics.Event(category, action, "Success");
                Firebase.Database.DataSnapshot snapshot = task.Result;
                LCLog.Debug("fetchFriends(): Completed: " + snapshot.GetRawJsonValue());
            }
        });
    }
}
