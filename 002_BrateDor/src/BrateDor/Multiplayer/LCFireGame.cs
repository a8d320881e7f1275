using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using BrateDor.Db;
using Firebase.Database;
using Firebase.Extensions;

namespace BrateDor.Multiplayer
{
    public class LCFireGame
    {
        /// <summary>
        /// Request path whose child events are currently subscribed; RegisterPlayerRequests
        /// compares against it to avoid a second subscription, and UnregisterPlayerRequests resets
        /// it to null.
        /// </summary>
        private static string curListenLocation;

        /// <summary>
        /// Category string passed first to every LCAnalytics call in this class, so all join, feed
        /// and request events group together.
        /// </summary>
        const string category = "FirGam";

        public static bool didJoinGame, didSelectPosition, isReadyToPlay;

        /// <summary>
        /// Join progress set only by TableJoined: JOIN_INITIATED when the read starts, then JOINED
        /// on success or JOIN_ERROR on any failure path.
        /// </summary>
        static PlayerStatus plStatus;

        #region Encrypto

        /// <summary>
        /// Symmetric cipher used for every feed post and bench request: each instance builds one
        /// encryptor and one decryptor from the Key and Vector fields, and the string methods pair
        /// encryption with a three-digits-per-byte text encoding. Callers make a new instance per
        /// message, so no transform state carries over between messages.
        /// </summary>
        private class LocoFireEncryptoAES
        {
            /// <summary>
            /// A 32-byte key makes Rijndael use a 256-bit key. Every peer must hold identical bytes
            /// here or decryption of the others' posts fails.
            /// </summary>
            private byte[] Key = new byte[32]; // placeholder: set the 32-byte AES key
            /// <summary>
            /// Sixteen bytes match Rijndael's default 128-bit block size, which the IV must equal.
            /// </summary>
            private byte[] Vector = new byte[16]; // placeholder: set the 16-byte AES vector
            /// <summary>
            /// Built once in the constructor and reused by every Encrypt or Decrypt call on the
            /// same instance.
            /// </summary>
            private ICryptoTransform EncryptorTransform, DecryptorTransform;
            private UTF8Encoding UTFEncoder;

            /// <summary>
            /// RijndaelManaged defaults to CBC mode with PKCS7 padding, so ciphertext length is
            /// always a whole number of 16-byte blocks.
            /// </summary>
            public LocoFireEncryptoAES()
            {
                //This is our encryption method
                RijndaelManaged rm = new RijndaelManaged();

                //Create an encryptor and a decryptor using our encryption method, key, and vector.
                EncryptorTransform = rm.CreateEncryptor(this.Key, this.Vector);
                DecryptorTransform = rm.CreateDecryptor(this.Key, this.Vector);

                //Used to translate bytes to text and vice versa
                UTFEncoder = new UTF8Encoding();
            }

            /// -------------- Two Utility Methods (not used but may be useful) -----------
            /// Generates an encryption key.
            static public byte[] GenerateEncryptionKey()
            {
                //Generate a Key.
                RijndaelManaged rm = new RijndaelManaged();
                // GenerateKey fills Key with random bytes at the default key size, which is 256
                // bits for RijndaelManaged.
                rm.GenerateKey();
                return rm.Key;
            }

            /// Generates a unique encryption vector
            static public byte[] GenerateEncryptionVector()
            {
                //Generate a Vector
                RijndaelManaged rm = new RijndaelManaged();
                // GenerateIV returns random bytes sized to the block, 16 bytes by default.
                rm.GenerateIV();
                return rm.IV;
            }


            /// ----------- The commonly used methods ------------------------------    
            /// Encrypt some text and return a string suitable for passing in a URL.
            public string EncryptToString(string TextValue)
            {
                // Output has three digits per ciphertext byte. For example, 10 bytes of UTF-8 pad
                // to 16 bytes of ciphertext and give 48 digits, while exactly 16 bytes gain a full
                // padding block and give 32 bytes, or 96 digits.
                return ByteArrToString(Encrypt(TextValue));
            }

            /// Encrypt some text and return an encrypted byte array.
            public byte[] Encrypt(string TextValue)
            {
                //Translates our text value into a byte array.
                Byte[] bytes = UTFEncoder.GetBytes(TextValue);

                //Used to stream the data in and out of the CryptoStream.
                MemoryStream memoryStream = new MemoryStream();

                /*
                 * We will have to write the unencrypted bytes to the stream,
                 * then read the encrypted result back from the stream.
                 */
                #region Write the decrypted value to the encryption stream
                CryptoStream cs = new CryptoStream(memoryStream, EncryptorTransform, CryptoStreamMode.Write);
                // Plaintext goes into the write-mode CryptoStream, which pushes encrypted blocks
                // into memoryStream as each 16-byte block fills.
                cs.Write(bytes, 0, bytes.Length);
                // FlushFinalBlock adds the padding and writes the last block. Reading before it
                // would return ciphertext missing its final block.
                cs.FlushFinalBlock();
                #endregion

                #region Read encrypted value back out of the stream
                // Writing leaves the position at the end, so it must be rewound or Read would
                // return nothing.
                memoryStream.Position = 0;
                // After the flush, Length is the full padded ciphertext size.
                byte[] encrypted = new byte[memoryStream.Length];
                memoryStream.Read(encrypted, 0, encrypted.Length);
                #endregion

                //Clean up.
                cs.Close();
                memoryStream.Close();

                // Raw ciphertext; EncryptToString turns it into digits for storage in the
                // database.
                return encrypted;
            }

            /// The other side: Decryption methods
            public string DecryptString(string EncryptedString)
            {
                // Accepts only strings produced by EncryptToString: digits are turned back into
                // bytes first, then decrypted.
                return Decrypt(StrToByteArray(EncryptedString));
            }

            /// Decryption when working with byte arrays.    
            public string Decrypt(byte[] EncryptedValue)
            {
                #region Write the encrypted value to the decryption stream
                // Mirrors Encrypt: ciphertext goes into a write-mode decrypting stream and the
                // plaintext collects in encryptedStream.
                MemoryStream encryptedStream = new MemoryStream();
                CryptoStream decryptStream = new CryptoStream(encryptedStream, DecryptorTransform, CryptoStreamMode.Write);
                decryptStream.Write(EncryptedValue, 0, EncryptedValue.Length);
                // FlushFinalBlock strips PKCS7 padding and throws CryptographicException when
                // padding is invalid, as with a mismatched key or altered digits. Callers in this
                // class catch that exception.
                decryptStream.FlushFinalBlock();
                #endregion

                #region Read the decrypted value from the stream.
                // Rewind so the plaintext is read from its first byte.
                encryptedStream.Position = 0;
                Byte[] decryptedBytes = new Byte[encryptedStream.Length];
                encryptedStream.Read(decryptedBytes, 0, decryptedBytes.Length);
                encryptedStream.Close();
                #endregion
                // Bytes are read back as UTF-8, matching the encoding used in Encrypt.
                return UTFEncoder.GetString(decryptedBytes);
            }

            /// Convert a string to a byte array.
            // The byte values are laid out in a long string of numbers (three per - numbers less than 100 are padded),
            // so that the result can be passed in a URL.
            public byte[] StrToByteArray(string str)
            {
                // Empty input throws here. A non-empty length that is not a multiple of three
                // makes Substring throw at the leftover tail, for example a 4-digit string fails
                // on its second pass.
                if (str.Length == 0)
                    throw new Exception("Invalid string value in StrToByteArray");

                byte val;
                // One byte per three digits: "007042200" has 9 digits, so the array holds 3 bytes,
                // {7, 42, 200}.
                byte[] byteArr = new byte[str.Length / 3];
                int i = 0;
                int j = 0;
                do
                {
                    // byte.Parse throws OverflowException for groups above 255, such as "300", and
                    // FormatException for non-digits.
                    val = byte.Parse(str.Substring(i, 3));
                    byteArr[j++] = val;
                    i += 3;
                }
                while (i < str.Length);
                return byteArr;
            }

            // Same layout as above, in the other direction.
            public string ByteArrToString(byte[] byteArr)
            {
                byte val;
                string tempStr = "";
                // GetUpperBound(0) is the last index, so every byte is visited. An empty array
                // returns "".
                for (int i = 0; i <= byteArr.GetUpperBound(0); i++)
                {
                    val = byteArr[i];
                    // Zero-padding keeps every byte at three characters: 7 becomes "007", 42
                    // becomes "042", and 200 stays "200".
                    if (val < (byte)10)
                        tempStr += "00" + val.ToString();
                    else if (val < (byte)100)
                        tempStr += "0" + val.ToString();
                    else
                        tempStr += val.ToString();
                }
                return tempStr;
            }
        }

        /// <summary>
        /// Two SHA-256 helpers that return 64 lowercase hex characters. They differ only in how
        /// text becomes bytes, so the same input yields different hashes from each.
        /// </summary>
        private static class LocoFireEncryptoSHA
        {
            public static string getHashSha256(string text)
            {
                SHA256Managed hashstring = new SHA256Managed();
                string hashString = string.Empty;
                // Encoding.Unicode is UTF-16 little-endian, two bytes per ASCII character, so the
                // result differs from the ASCII-based sha256 below.
                byte[] x = System.Text.Encoding.Unicode.GetBytes(text);
                byte[] hash = hashstring.ComputeHash(x);
                foreach (byte x2 in hash)
                {
                    // "x2" gives two lowercase hex digits per byte, so 32 hash bytes give 64
                    // characters.
                    hashString += string.Format("{0:x2}", x2);
                }
                return hashString;
            }

            public static string sha256(string text)
            {
                SHA256Managed sha256 = new SHA256Managed();
                string hashString = string.Empty;
                // Encoding.ASCII turns each non-ASCII character into '?' before hashing, so
                // strings differing only in such characters hash alike.
                byte[] checkSumBytes = sha256.ComputeHash(Encoding.ASCII.GetBytes(text), 0,
                    Encoding.ASCII.GetByteCount(text));
                foreach (byte bytex in checkSumBytes)
                {
                    hashString += bytex.ToString("x2");
                }
                return hashString;
            }
        }
        #endregion

        #region Static Block

        /// <summary>
        /// Backing field for Instance, created on first access.
        /// </summary>
        static LCFireGame _myIns;
        public static LCFireGame Instance
        {
            get {
                if (_myIns == null)
                {
                   _myIns = new LCFireGame();
                }
                return _myIns;
            }
        }

        public LCFireGame()
        {
        }

        #endregion

        #region Step0:MyTable (Action)

        /// <summary>
        /// Seats the local user at index 0 before creating the table, so the host always occupies
        /// position 0. CreateNewTable supplies both the returned queue and errorMsg.
        /// </summary>
        public static LCFireQueue HostNewTable(GamesDatabase.GameType gameType, out string errorMsg)
        {
            LoadLocalPlayerAtAllottedIndex(0);
            return TablesPvt.CreateNewTable(gameType, out errorMsg);
        }

        /// <summary>
        /// Joins an existing table. The callback receives an error code, or null on success, plus
        /// the table ID: "Error 4" for invalid input, "Error 1" for an empty private node, "Error
        /// 2" for no players, "Error 3" for no bench or a failed read, and "Error 5" for an
        /// exception in the read continuation. An exception before the read starts is only logged,
        /// and the callback is not called.
        /// </summary>
        public static void TableJoined(TablesPub.Root tableObj, GamesDatabase.GameType gameType, Action<string, string> resCallback)
        {
            string action = "TablJoined1";

            try
            {
                // The same game-type dictionary is attached to every analytics event of this join.
                Dictionary<string, object> anaDic = new Dictionary<string, object>();
                anaDic.Add("GameType", gameType.ToString());

                // With a null table the callback gets a null table ID, since there is none to
                // report.
                if (gameType == GamesDatabase.GameType.NONE || tableObj == null)
                {
                    LCAnalytics.Event(category, action, "InvGam", anaDic);

                    plStatus = PlayerStatus.JOIN_ERROR;
                    if (resCallback != null)
                    {
                        resCallback("Error 4", tableObj == null ? null : tableObj.tableID);
                    }
                }
                else
                {
                    LCAnalytics.Event(category, action, "Started", anaDic);

                    // Current game type, table ID and an empty private data object are set before
                    // any database reference below is built.
                    TablesPvt.curGameTypeEnum = gameType;

                    TablesPvt.curTableID = tableObj.tableID;
                    // A fresh private object receives LoadExistingTableData in the continuation.
                    // The continuation also checks it for null to detect a table cleared before
                    // the read returned.
                    TablesPvt.curTablePvtData = new TablesPvt.Root();
                    plStatus = PlayerStatus.JOIN_INITIATED;

                    #region Register for node 1

                    // Mode comes from the public digest, not tableObj. Example: digestActions 1
                    // with digestRounds 0 gives NORMAL, while digestActions 2 or any finished
                    // round gives QUICK_SETUP, since the table is already mid-game.
                    if (TablesPub.curTablePubData.digestActions > 1 || TablesPub.curTablePubData.digestRounds > 0)
                    {
                        Game.curGame.gameUIMode = CardsPlayMode.QUICK_SETUP;
                    }
                    else
                    {
                        Game.curGame.gameUIMode = CardsPlayMode.NORMAL;
                    }

                    // Added and changed feed children share one handler, while removals go to
                    // their own. Firebase raises ChildAdded for every existing child when a
                    // listener attaches, so stored entries reach the handler as well.
                    FirebaseDatabase.DefaultInstance
                   .GetReference(TablesPvt.curGameDbFeedPath).ChildAdded += FireEvItemAddedChangedInFeed;
                    FirebaseDatabase.DefaultInstance
                   .GetReference(TablesPvt.curGameDbFeedPath).ChildChanged += FireEvItemAddedChangedInFeed;
                    FirebaseDatabase.DefaultInstance
                   .GetReference(TablesPvt.curGameDbFeedPath).ChildRemoved += FireEvItemRemovedInFeed;

                    // Position children map seat keys to Firebase user IDs. Added and changed
                    // share FireEvPositionAdded, and removal means the seat was vacated.
                    FirebaseDatabase.DefaultInstance
                   .GetReference(TablesPvt.curGameDbPositionPath).ChildAdded += FireEvPositionAdded;
                    FirebaseDatabase.DefaultInstance
                   .GetReference(TablesPvt.curGameDbPositionPath).ChildChanged += FireEvPositionAdded;
                    FirebaseDatabase.DefaultInstance
                   .GetReference(TablesPvt.curGameDbPositionPath).ChildRemoved += FireEvPositionRemoved;

                    #endregion
                    // Reads the whole private table once. ContinueWithOnMainThread runs the
                    // continuation on Unity's main thread, where it can update Game and Round
                    // state.
                    FirebaseDatabase.DefaultInstance
                    .GetReference(TablesPvt.curGameDbPvtPath).GetValueAsync().ContinueWithOnMainThread(task =>
                    {
                        try
                        {
                            // If either table object is gone when the read finishes, the join ends
                            // after one analytics event, with no callback and plStatus left at
                            // JOIN_INITIATED.
                            if (TablesPub.curTablePubData == null
                            || TablesPvt.curTablePvtData == null)
                            {
                                LCAnalytics.Event(category, action, "NoPubData");
                            }
                            else
                            {
                                // An empty message from taskErrorMsg means the read succeeded.
                                string errMsg = BrateDorUtils.taskErrorMsg(task);
                                if (string.IsNullOrEmpty(errMsg))
                                {
                                    DataSnapshot snapshot = task.Result;
                                    string pvtTableJsonSt = snapshot.GetRawJsonValue();
                                    if (string.IsNullOrEmpty(pvtTableJsonSt))
                                    {
                                        LCAnalytics.Event(category, action, "Err1 Empty", anaDic);

                                        if (resCallback != null)
                                        {
                                            resCallback("Error 1", tableObj.tableID);
                                        }

                                        plStatus = PlayerStatus.JOIN_ERROR;
                                    }
                                    else
                                    {
                                        var pvtJson = new JSONObject(pvtTableJsonSt, -2, false, false);

                                        // Fills curTablePvtData, including the fm feed map
                                        // replayed below.
                                        TablesPvt.curTablePvtData.LoadExistingTableData(pvtJson, false);

                                        #region Apply digest

                                        // Copied to a list so the feed can be iterated, and later
                                        // filtered, independently of the map.
                                        List<TablesPvt.FeedPost> x1 = TablesPvt.curTablePvtData.fm.Values.ToList<TablesPvt.FeedPost>();

                                        LocoFireEncryptoAES x2;
                                        string myDecodeErr;
                                        foreach (TablesPvt.FeedPost fEntry in x1)
                                        {
                                            // Each post is decrypted here so baseData exists for
                                            // the RoundSummary filter below. skipJab is true so
                                            // stored chat is not replayed as new messages.
                                            x2 = new LocoFireEncryptoAES();
                                            myDecodeErr = x2.DecryptString(fEntry.ed);
                                            fEntry.baseData = JsonUtility.FromJson<TablesPvt.FeedDecData>(myDecodeErr);
                                            ProcessFeedEntry(fEntry.postKey, fEntry, true);
                                        }

                                        //Loading summary now since it will start a round and thus erase whats there
                                        List<TablesPvt.FeedPost> rndSums = x1.FindAll(x => x.baseData.fi == FeedEntryType.RoundSummary);

                                        List<RndSumFeedModel> rndSumList = new List<RndSumFeedModel>();
                                        RndSumFeedModel rndSum;
                                        foreach (TablesPvt.FeedPost fEntry in rndSums)
                                        {
                                            // A summary's payload is itself JSON for
                                            // RndSumFeedModel, written by sendRoundSummary.
                                            rndSum = JsonUtility.FromJson<RndSumFeedModel>(fEntry.baseData.ad);
                                            rndSumList.Add(rndSum);
                                        }

                                        //Load decks(for correponding dealers) and Round summaries(loads dealers/master too)
                                        rndSumList.Sort((x, y) => x.round.CompareTo(y.round));

                                        List<MLPDeck> tKs; MLPDeck tDeck;
                                        foreach (RndSumFeedModel sumObj in rndSumList)
                                        {
                                            // Each summary opens a new Round, then restores its
                                            // dealer and master from that round's latest deck
                                            // before LoadSummary applies the result.
                                            Round.NewRound();

                                            tKs = Game.curGame.queueDeck.FindAll(x => x.round == sumObj.round);
                                            if (tKs.Count > 0)
                                            {
                                                // Descending deckIndex puts the latest deal first:
                                                // decks 0 and 1 for round 3 leave deck 1 at tKs[0].
                                                tKs.Sort((x, y) => y.deckIndex.CompareTo(x.deckIndex));
                                                tDeck = tKs[0];
                                                // A negative index means the deck named no dealer or
                                                // master, so the round keeps its default.
                                                if (tDeck.dealerIndex >= 0)
                                                {
                                                    Round.curRound.dealer = Game.curGame.players[tDeck.dealerIndex];
                                                }
                                                if (tDeck.masterIndex >= 0)
                                                {
                                                    Round.curRound.master = Game.curGame.players[tDeck.masterIndex];
                                                }
                                            }

                                            LCMultiMsging.LoadSummary(sumObj);
                                        }
                                        #endregion

                                        // Seat assigned to this Firebase user in the private data.
                                        // A negative result means no bench belongs to the user.
                                        int plAvailableIndex = TablesPvt.curTablePvtData.benchAllocatedToPlayer(BrateDorUtils.fireUserID);
                                        // An empty player count is checked first, so it reports
                                        // "Error 2" even when a bench was found.
                                        if (TablesPvt.playersCount == 0)
                                        {
                                            LCAnalytics.Event(category, action, "Err2 NoPls", anaDic);

                                            if (resCallback != null)
                                            {
                                                resCallback("Error 2", tableObj.tableID);
                                            }

                                            plStatus = PlayerStatus.JOIN_ERROR;
                                        }
                                        else if (plAvailableIndex < 0)
                                        {
                                            LCAnalytics.Event(category, action, "Err3 InvBench", anaDic);

                                            if (resCallback != null)
                                            {
                                                resCallback("Error 3", tableObj.tableID);
                                            }

                                            plStatus = PlayerStatus.JOIN_ERROR;
                                        }
                                        else
                                        {
                                            try
                                            {
                                                LCAnalytics.Event(category, action, "Sucs", anaDic);

                                                // A previously held seat is handed back to its bot
                                                // before the user is placed at the allotted index.
                                                if (Game.curGame.localPlayer != null)
                                                {
                                                    LCLog.Debug("TableJoined: Success: Existing Index > " + Game.curGame.localPlayer.index);

                                                    Game.curGame.localPlayer.RestoreBot();
                                                    Game.curGame.localPlayer = null;
                                                }

                                                LoadLocalPlayerAtAllottedIndex(plAvailableIndex);

                                                // Status is JOINED before the callback runs, so the
                                                // callback sees a finished join.
                                                plStatus = PlayerStatus.JOINED;

                                                if (resCallback != null)
                                                {
                                                    resCallback(null, tableObj.tableID);
                                                }

                                                // Listening for bench requests starts only after a
                                                // successful join, and RegisterPlayerRequests
                                                // ignores a repeat for the same path.
                                                RegisterPlayerRequests();
                                            }
                                            catch (Exception e)
                                            {
                                                // An exception after the success event is logged
                                                // here. Depending on where it occurred, the callback
                                                // may already have been called.
                                                LCAnalytics.Exception(e, action, "APICallback");
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A failed read reuses the "Error 3" code. The analytics copy
                                    // adds the error text without altering anaDic.
                                    if (resCallback != null)
                                    {
                                        resCallback("Error 3", tableObj.tableID);
                                    }

                                    Dictionary<string, object> anaDic2 = new Dictionary<string, object>(anaDic);
                                    anaDic2.Add("ErrorMsg", errMsg);
                                    LCAnalytics.Event(category, action, "Err1 Empty", anaDic2);

                                    plStatus = PlayerStatus.JOIN_ERROR;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Any exception in the continuation, including a failed decryption
                            // during replay, ends the join as "Error 5".
                            LCAnalytics.Exception(e, action, "Main2");

                            if (resCallback != null)
                            {
                                resCallback("Error 5", tableObj.tableID);
                            }

                            plStatus = PlayerStatus.JOIN_ERROR;
                        }
                    });
                }
            }
            catch (Exception e)
            {
                LCAnalytics.Exception(e, action, "Main1");
            }
        }
        #endregion

        #region AI players
        /// <summary>
        /// Gives the local seat back to its bot and forgets it. Safe to call when no game or no
        /// local player exists.
        /// </summary>
        public static void ClearLocalPlayerAndItsPos()
        {
            if(Game.curGame!=null && Game.curGame.localPlayer!=null)
            {
                Game.curGame.localPlayer.RestoreBot();
                Game.curGame.localPlayer = null;
            }
        }

        /// <summary>
        /// Precondition: Game.curGame is not null and allotedIndex is a valid index into players.
        /// The guard only protects RestoreBot. Reseating at the same index skips RestoreBot and
        /// just refreshes the identity fields.
        /// </summary>
        public static void LoadLocalPlayerAtAllottedIndex(int allotedIndex)
        {
            if (Game.curGame != null && Game.curGame.localPlayer != null
                && Game.curGame.localPlayer.index != allotedIndex)
            {
                Game.curGame.localPlayer.RestoreBot();
            }

            // The chosen Player object becomes the local player and takes the signed-in user's
            // name, social ID and Firebase ID.
            Game.curGame.localPlayer = Game.curGame.players[allotedIndex];
            Game.curGame.localPlayer.name = BrateDorUtils.faceUserFirstName;
            Game.curGame.localPlayer.facebookID = BrateDorUtils.faceUserID;
            Game.curGame.localPlayer.playID = BrateDorUtils.fireUserID;

            // Both flags are set, just as AddUser sets mlpPosition for a remote player it seats.
            Game.curGame.localPlayer.mlpInfo = true;
            Game.curGame.localPlayer.mlpPosition = true;
        }
        #endregion

        #region Encryption methods

        /// <summary>
        /// Encrypts with a fresh instance and returns digits; CleanUpString reverses it. Used for
        /// bench-request payloads.
        /// </summary>
        public static string WrapUpString(string data)
        {
            LocoFireEncryptoAES beatchallengecrypto = new LocoFireEncryptoAES();

            string final = beatchallengecrypto.EncryptToString(data);

            return final;
        }
        /// <summary>
        /// Throws on anything not produced by WrapUpString, since decoding and padding checks both
        /// fail.
        /// </summary>
        public static string CleanUpString(string data)
        {
            LocoFireEncryptoAES b = new LocoFireEncryptoAES();
            string x = b.DecryptString(data);
            return x;
        }
        #endregion

        #region  Step1:OnHost: FireFeed Changed|Added Event

        /// <summary>
        /// [Players should subscribe to this only after they approve a match]
        /// </summary>
        /// <param name="args">If args.Snapshot == null then this event arguments carry error otherwise success event</param>
        private static void FireEvItemAddedChangedInFeed(object sender,
            ChildChangedEventArgs args)
        {
            // Entry point for feed child added or changed. The raw JSON holds only the encrypted
            // ed field, and ProcessFeedEntry decrypts it into baseData.
            string action = "FireFeed";

            // A database error ends handling after analytics, with no retry.
            if (args.DatabaseError != null)
            {
                LCAnalytics.DBErrEvent(category, action, args.DatabaseError.Message);
                return;
            }

            if (args.Snapshot == null)
            {
                LCLog.Error("FireEvNewItemInFeed: Null");
                return;
            }

            string raywFeed = args.Snapshot.GetRawJsonValue();
            if (string.IsNullOrEmpty(raywFeed))
            {
                LCLog.Error("FireEvNewItemInFeed: No Data");
                return;
            }

            TablesPvt.FeedPost newEntry = JsonUtility.FromJson<TablesPvt.FeedPost>(raywFeed);
            // The snapshot key is the feed key; ProcessFeedEntry derives the author's seat from
            // it. skipJab is false so live chat is shown.
            ProcessFeedEntry(args.Snapshot.Key, newEntry, false);

            LCLog.Debug("FireEvNewItemInFeed: " + newEntry.baseData.fi.ToString() + " Completed: " + args.Snapshot.Key + " > " + raywFeed);
        }
        #endregion

        #region Step1 : Actions : Party Actions
        /// <summary>
        /// Decrypts one post, drops this seat's own GameStart, OwlData and chat entries, then sends
        /// the payload to the handler for its type. Every exception is caught and logged with the
        /// entry type, so one bad post does not stop later ones.
        /// </summary>
        private static void ProcessFeedEntry(string feedKey, TablesPvt.FeedPost newEntry, bool skipJab)
        {
            string action = "FireFeed";
            
            try
            {
                #region Read newEntry Data
                // Decrypts ed and replaces baseData, even when a caller has already filled it.
                var x2 = new LocoFireEncryptoAES();
                string myDecodeErr = x2.DecryptString(newEntry.ed);
                newEntry.baseData = JsonUtility.FromJson<TablesPvt.FeedDecData>(myDecodeErr);

                #region Ignore self entry

                // The author seat comes from the feed key; comparing it with the local index
                // detects this client's own posts.
                int addedEntryPosInt = BrateDorUtils.PlrKeyToPos(feedKey);
                if (Game.curGame.localPlayer != null
                    && addedEntryPosInt == Game.curGame.localPlayer.index)
                {
                    // Own posts of these three types are dropped. Every other type from this seat
                    // is still applied again.
                    if (newEntry.baseData.fi == FeedEntryType.GameStart
                    || newEntry.baseData.fi == FeedEntryType.OwlData
                    || newEntry.baseData.fi == FeedEntryType.Jabs)
                    {
                        LCLog.Debug("FireEvNewItemInFeed: Ignore self entry");
                        return;
                    }
                    else
                    {
                        LCLog.Debug("FireEvNewItemInFeed: Process self entry (Just in case)");
                    }
                }
                #endregion

                #endregion

                LCLog.Debug("FireEvNewItemInFeed: " + newEntry.baseData.fi.ToString() + " Start");

                FeedEntryType actionType = newEntry.baseData.fi;
                switch (actionType)
                {
                    case FeedEntryType.GameStart:
                        {
                            // The game-start payload is only logged; the start itself runs in
                            // RecievedGameStart.
                            GameStartFeedModel actData = JsonUtility.FromJson<GameStartFeedModel>(newEntry.baseData.ad);
                            LCLog.Debug("Recieved Game Start: " + actData.xx);
                            LCMultiMsging.RecievedGameStart();
                        }
                        break;
                    case FeedEntryType.Jabs:
                        // During replay chat is skipped, so old messages do not pop up on join.
                        if (!skipJab)
                        {
                            ChatFeedModel actData = JsonUtility.FromJson<ChatFeedModel>(newEntry.baseData.ad);
                            if (actData != null)
                            {
                                LCMultiMsging.RecievedChat(addedEntryPosInt, actData.msg);
                            }
                            else
                            {
                                LCAnalytics.Event(category, action, "InvJab");
                            }
                        }
                        break;

                    case FeedEntryType.MoveMade:
                        {
                            MoveFeedModel actData = JsonUtility.FromJson<MoveFeedModel>(newEntry.baseData.ad);
                            if (actData != null)
                            {
                                LCMultiMsging.RecievedMove(actData.round, actData.trick, actData.suit, actData.gameVal);
                            }
                            else
                            {
                                LCAnalytics.Event(category, action, "InvMoveMade");
                            }
                        }
                        break;

                    case FeedEntryType.RecipModifier:
                        {
                            TrumpFeedModel actData = JsonUtility.FromJson<TrumpFeedModel>(newEntry.baseData.ad);
                            if (actData != null)
                            {
                                // The trump arrives as an int and is cast back to Suit.Color, the
                                // reverse of sendTrump.
                                LCMultiMsging.RecievedTrump(actData.round, (Suit.Color)actData.trump);
                            }
                            else
                            {
                                LCAnalytics.Event(category, action, "InvRecMod");
                            }
                        }
                        break;

                    case FeedEntryType.Bid:
                        {
                            BidFeedModel actData = JsonUtility.FromJson<BidFeedModel>(newEntry.baseData.ad);
                            if (actData != null)
                            {
                                LCMultiMsging.RecievedBid(actData.round, actData.player, actData.bid, actData.bidCount, actData.isBlindBid, actData.deckIndex);
                            }
                            else
                            {
                                LCAnalytics.Event(category, action, "InvBid");
                            }
                        }
                        break;

                    case FeedEntryType.RoundNew:
                        {
                            DeckFeedModel actData = JsonUtility.FromJson<DeckFeedModel>(newEntry.baseData.ad);
                            if (actData != null)
                            {
                                // Cards are dash-separated numbers: "12-5-40" gives [12, 5, 40],
                                // and empty pieces from doubled or trailing dashes are skipped, so
                                // "12-5-" gives [12, 5]. A non-numeric piece throws and is caught
                                // below.
                                string[] cardsList = actData.cards.Split('-');
                                List<int> cards = new List<int>();
                                foreach (string s in cardsList)
                                {
                                    if (!string.IsNullOrEmpty(s))
                                    {
                                        cards.Add(int.Parse(s));
                                    }
                                }

                                LCMultiMsging.RecievedDeck(cards, actData.round, actData.dealer, actData.master, actData.deckIndex);
                            }
                            else
                            {
                                LCAnalytics.Event(category, action, "InvRndNew");
                            }
                        }
                        break;

                    case FeedEntryType.RoundSummary:
                        {
                            RndSumFeedModel actData = JsonUtility.FromJson<RndSumFeedModel>(newEntry.baseData.ad);
                            if (actData != null)
                            {
                                LCMultiMsging.RecievedSummary(actData);
                            }
                            else
                            {
                                LCAnalytics.Event(category, action, "InvRndSum");
                            }
                        }
                        break;

                    case FeedEntryType.OwlData:
                        {
                            OwlFeedModel actData = JsonUtility.FromJson<OwlFeedModel>(newEntry.baseData.ad);
                            // The seat key prefix comes from the payload position, not from the
                            // feed key.
                            string plKey = BrateDorUtils.PlrPosToKeyPrefix(actData.position);

                            //First Callback and then updating owlToAccess
                            LCMultiplayer.onPlayersJoined(PlayerJoinMethod.Info, actData.position, actData.nameFirebase, actData.uidFirebase, actData.uidFacebook);

                            // owlToAccess maps user ID to seat key and is written only when a seat
                            // key was found.
                            if (!string.IsNullOrEmpty(plKey))
                            {
                                TablesPvt.curTablePvtData.owlToAccess[actData.uidFirebase] = plKey;
                            }

                            //Only if the object was destroyed i.e. kicked or claimed bots will have the respective message
                            if (!string.IsNullOrEmpty(actData.uidFirebase))
                            {
                                TablesPvt.curTablePvtData.positionToOwl[plKey] = actData.uidFirebase;
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                // baseData is null when decryption or parsing failed first, so the type is logged
                // as "Unknown".
                string type = newEntry.baseData == null ? "Unknown" : newEntry.baseData.fi.ToString();
                LCAnalytics.Exception(e, category, action + type);
            }
        }

        private static void FireEvItemRemovedInFeed(object sender,
            ChildChangedEventArgs args)
        {
            // Handles removed feed entries. Only the key PlrInfoKey builds for the derived seat
            // counts as a departure, and that is the key SendOwlLeft deletes. Removed moves or
            // chat keys are ignored.
            string action = "FirEvRemInFeed";

            if (args.DatabaseError != null)
            {
                LCAnalytics.DBErrEvent(category, action, args.DatabaseError.Message);
                return;
            }

            try
            {
                if (args != null && !string.IsNullOrEmpty(args.Snapshot.Key))
                {
                    string plKey = args.Snapshot.Key;
                    int owlIDLeftIndex = BrateDorUtils.PlrKeyToPos(args.Snapshot.Key);

                    LCLog.Debug("FireEvItemRemovedInFeed(): key> " + plKey +
                        " posInt> " + owlIDLeftIndex);

                    // The key is rebuilt from the derived seat and compared with the removed key,
                    // which rejects every other entry kind.
                    if (DbKey.PlrInfoKey(owlIDLeftIndex) == plKey)
                    {
                        LCMultiplayer.onPlayersLeft(owlIDLeftIndex);
                    }
                }
            }
            catch (Exception e)
            {
                LCAnalytics.Exception(e, category, "FirRemFeed");
            }
        }
        #endregion

        #region Step1 : Room : FirePlayers : Changed|Added|Moved

        /// <summary>
        /// This will invoke (1) 48 hours passed on Table i.e. no actions happened (2)? All players Left (3) Host changed
        /// </summary>
        private static void FireEvPositionAdded(object sender, ChildChangedEventArgs args)
        {
            // Each child under the position node maps a seat key to the Firebase ID of the user
            // there, as AddUser writes it. The handler reports the join and records the mapping
            // both ways.
            string action = "FirEvPosAd";

            if (args.DatabaseError != null)
            {
                LCAnalytics.DBErrEvent(category, action, args.DatabaseError.Message);
                return;
            }

            try
            {
                if (!string.IsNullOrEmpty(args.Snapshot.Key))
                {
                    string plKey = args.Snapshot.Key;
                    // A negative index means the key is not a seat key. An index past the player
                    // list throws and is caught below.
                    int owlIndex = BrateDorUtils.PlrKeyToPos(args.Snapshot.Key);
                    if (owlIndex >= 0)
                    {
                        Player joinedPlayer = Game.curGame.players[owlIndex];

                        if(joinedPlayer!=null)
                        {
                            LCLog.Debug("FireEvPositionAdded: Process: " + args.Snapshot.Key + ":" + owlIndex);
                            // The snapshot value is the joining user's Firebase ID.
                            LCMultiplayer.onPlayersJoined(PlayerJoinMethod.Position, owlIndex, null, args.Snapshot.Value.ToString(), null);

                            // The maps use the seat's playID as it stands after onPlayersJoined
                            // has run.
                            TablesPvt.curTablePvtData.owlToAccess[joinedPlayer.playID] = plKey;
                            TablesPvt.curTablePvtData.positionToOwl[plKey] = joinedPlayer.playID;
                        }
                        else
                        {
                            LCAnalytics.Event(category, action, "Inv Plr");
                        }
                    }
                    else
                    {
                        LCAnalytics.Event(category, action, "Inv Pos");
                    }
                }
                else
                {
                    LCAnalytics.Event(category, action, "NoKey");
                }
            }
            catch (Exception e)
            {
                LCAnalytics.Exception(e, category, action);
            }
        }

        public static void FireEvPositionRemoved(object sender, ChildChangedEventArgs args)
        {
            // Handles removal of a seat's position entry, as SendOwlLeft queues it. Only a seat
            // still held by a human triggers onPlayersLeft, and a seat already back to a bot is
            // logged as "Inv Plr".
            string action = "FirEvPoRem";

            if (args.DatabaseError != null)
            {
                LCAnalytics.DBErrEvent(category, action, args.DatabaseError.Message);
                return;
            }

            try
            {
                if (!string.IsNullOrEmpty(args.Snapshot.Key))
                {
                    string plKey = args.Snapshot.Key;
                    int owlIndex = BrateDorUtils.PlrKeyToPos(args.Snapshot.Key);

                    if (owlIndex >= 0)
                    {
                        Player x= Game.curGame.players[owlIndex];
                        if (x != null && x.isHuman())
                        {
                            LCMultiplayer.onPlayersLeft(owlIndex);
                            LCLog.Debug("FireEvPositionRemoved: Error: Success");
                        }
                        else
                        {
                            LCAnalytics.Event(category, action, "Inv Plr");
                        }
                    }
                    else
                    {
                        LCAnalytics.Event(category, action, "Inv Pos");
                    }
                }
                else
                {
                    LCAnalytics.Event(category, action, "NoKey");
                }
            }
            catch (Exception e)
            {
                LCAnalytics.Exception(e, category, action);
            }
        }
        #endregion

        #region Step1 : Actions : Pub Table Changes
        public static void MovePubRoomToAppropriateLocation()
        {
            // Local games and games with no public table data have nothing to move.
            if(Game.gameMode==Game.GameMode.LOCAL 
                || TablesPub.curTablePubData == null)
            {
                return;
            }

            // Recomputed from the current seats and progress; SendInGameAction calls this before
            // every action it sends.
            BrateDorPubLocation locDeisred = ShouldBePubTableLocation();
            if (TablesPub.curPubDesiredLocation != locDeisred)
            {
                TablesPub.curPubDesiredLocation = locDeisred;
            }

            // The move is requested even when the location is unchanged; the assignment above only
            // runs on a change.
            TablesPub.MovePubRoomTable(locDeisred);
        }
        #endregion

        #region Step1 : Requests : Changed|Added

        public static void FireEvPlayerRequestAddedModified(object sender, ChildChangedEventArgs args)
        {
            // Handles one bench request under the table's request path. This client's own request
            // carries the host's replies. Otherwise, as host, it answers CREATED with a CHALLENGE
            // carrying the session key, then seats the requester if the HANDSHAKE echoes that key
            // back, and replies FULL once four remote players are seated.
            string action = "FirEvPlReqAddMod";

            if (args.DatabaseError != null)
            {
                LCAnalytics.DBErrEvent(category, action, args.DatabaseError.Message);
                return;
            }

            try
            {
                string plKey = args.Snapshot.Key;
                if (string.IsNullOrEmpty(plKey))
                {
                    LCLog.Error(action+ "NoKey Return");
                    return;
                }

                string raywData = args.Snapshot.GetRawJsonValue();
                TablesPub.BenchRequestMain plrRequest = null;
                if (!string.IsNullOrEmpty(raywData))
                {
                    LCLog.Debug(action + "Process: " + plKey + " : " + raywData);
                    plrRequest = JsonUtility.FromJson<TablesPub.BenchRequestMain>(raywData);

                    // The public record holds only ed; decrypting it gives the status, session
                    // key, requested seat and name in baseData.
                    string abc = CleanUpString(plrRequest.ed);
                    plrRequest.baseData = JsonUtility.FromJson<TablesPub.BenchRequestEncrypto>(abc);
                }
                else
                {
                    LCAnalytics.Event(category, action, "Err1 Empty");
                    return;
                }

                // An empty sv field invalidates the request, and AddUser applies the same check.
                if (plrRequest == null || string.IsNullOrEmpty(plrRequest.baseData.sv))
                {
                    LCAnalytics.Event(category, action, "Err2 InvData");
                    return;
                }

                //Both are updates. so all these will get invoked when host updates request after seeing challenge of a player
                if (args.Snapshot.Key == BrateDorUtils.fireUserID)
                {
                    // The snapshot key equals this user's ID, so the record is this client's own
                    // request, updated by the host.
                    LCAnalytics.Event(category, action, "Client Update " + ((int)plrRequest.baseData.vs));

                    if (plrRequest.baseData.vs == TablesPub.RequestStatus.CHALLENGE)
                    {
                        // Replying HANDSHAKE keeps the sc value the host wrote, which the host
                        // compares on its next event.
                        plrRequest.baseData.vs = TablesPub.RequestStatus.HANDSHAKE;
                        SendJoinStatusUpdate(plKey, plrRequest, true);//If error then traveller should then alert on UI
                    }
                    else if (plrRequest.baseData.vs == TablesPub.RequestStatus.SUCCESS)
                    {
                        // SUCCESS reports a null error to matchmaking; DENIED, ERROR and FULL
                        // below report their own messages.
                        LCFireMatchMaking.SendToTableReqCallBack(null);
                    }
                    else if (plrRequest.baseData.vs == TablesPub.RequestStatus.DENIED)
                    {
                        LCFireMatchMaking.SendToTableReqCallBack("Can't join this table");
                    }
                    else if (plrRequest.baseData.vs == TablesPub.RequestStatus.ERROR)
                    {
                        LCFireMatchMaking.SendToTableReqCallBack("Error in joining this table");
                    }
                    else if (plrRequest.baseData.vs == TablesPub.RequestStatus.FULL)
                    {
                        LCFireMatchMaking.SendToTableReqCallBack("Table is already full");
                    }
                }
                else if (LCMultiplayer.AmIHost())
                {
                    // With fewer than four remote players a seat can still be given, and at four
                    // the request is answered FULL below.
                    if (Game.curGame.remotePlayersCount() < 4)
                    {
                        if (plrRequest.baseData.vs == TablesPub.RequestStatus.CREATED)
                        {
                            // Example: the host writes its session key K with CHALLENGE, the
                            // client echoes K with HANDSHAKE, and the host's comparison then
                            // matches and calls AddUser. Any other sc value is DENIED.
                            plrRequest.baseData.sc = BrateDorUtils.kFireLocoUserSessionKey;
                            plrRequest.baseData.vs = TablesPub.RequestStatus.CHALLENGE;

                            LCAnalytics.Event(category, action, "Host SendChall");
                            SendJoinStatusUpdate(plKey, plrRequest, false);
                        }
                        else if (plrRequest.baseData.vs == TablesPub.RequestStatus.HANDSHAKE)
                        {
                            if (plrRequest.baseData.sc == BrateDorUtils.kFireLocoUserSessionKey)
                            {
                                // A null queue from AddUser means no seat or invalid data, and the
                                // requester is told ERROR.
                                var addWait = AddUser(args.Snapshot.Key, plrRequest);
                                if(addWait!=null)
                                {
                                    LCAnalytics.Event(category, action, "Host AddFinal");
                                }
                                else
                                {
                                    LCAnalytics.Event(category, action, "Host AddFailed");

                                    plrRequest.baseData.vs = TablesPub.RequestStatus.ERROR;
                                    SendJoinStatusUpdate(plKey, plrRequest, false);
                                }
                            }
                            else
                            {
                                plrRequest.baseData.vs = TablesPub.RequestStatus.DENIED;
                                SendJoinStatusUpdate(plKey, plrRequest, false);
                            }
                        }
                    }
                    else
                    {
                        LCAnalytics.Event(category, action, "Host Ignore PlCnt");

                        // The request that just took the last seat keeps its SUCCESS.
                        if (plrRequest.baseData.vs != TablesPub.RequestStatus.FULL && plrRequest.baseData.vs != TablesPub.RequestStatus.SUCCESS)
                        {
                            plrRequest.baseData.vs = TablesPub.RequestStatus.FULL;
                            SendJoinStatusUpdate(plKey, plrRequest, false);
                        }
                    }
                }
                else
                {
                    /* Table match is as irrelevant as every Traveller handles r & r */
                    LCAnalytics.Event(category, action, "HostNA ClientNA");
                }
            }
            catch (Exception e)
            {
                LCAnalytics.Exception(e, category, action);
            }
        }

        #endregion

        #region Step3 User Join Systen

        #region ProcessJoinStatus

        private static BrateDorPubLocation ShouldBePubTableLocation()
        {
            // FULL takes precedence when no bot seat is left. Otherwise any played round, a
            // running game or a queued deck gives IN_PROGRESS, and only a fresh table stays NEW.
            BrateDorPubLocation tableLocDesired = BrateDorPubLocation.NEW;
            List<Player> plrList = Game.curGame.players;
            if (plrList.Find(x => x.isBot() == true) == null)
            {
                tableLocDesired = BrateDorPubLocation.FULL;
            }
            else if (Game.curGame.rounds.Count > 0
                || Game.gameIsInProgress
                || Game.curGame.queueDeck.Count > 0)
            {
                tableLocDesired = BrateDorPubLocation.IN_PROGRESS;
            }

            return tableLocDesired;
        }

        private static void SendJoinStatusUpdate(string userID, TablesPub.BenchRequestMain plrResponse, bool isClient)
        {
            string action = "SndJoinStats";
            LCAnalytics.Event(category, action, "Start");
            // ed is rebuilt from baseData before writing, since the other side reads only ed and
            // ignores any plain fields.
            plrResponse.ed = WrapUpString(JsonUtility.ToJson(plrResponse.baseData));

            // UpdateChildrenAsync merges the record's fields under the user's request path instead
            // of replacing the whole node.
            FirebaseDatabase.DefaultInstance.GetReference(TablesPub.curGameTableReqUserPath(userID))
                   .UpdateChildrenAsync(plrResponse.fireDic()).ContinueWithOnMainThread(task =>
                   {
                       string erMsg = BrateDorUtils.taskErrorMsg(task);
                       if (string.IsNullOrEmpty(erMsg))
                       {
                           LCAnalytics.Event(category, action, "Sucs");
                       }
                       else
                       {
                           LCLog.Debug("SendJoinStatusUpdate: Error: " + erMsg + "\n" + LocoUtils.PrintFriendlyDictionary(plrResponse.fireDic()));

                           // Only a client's failure is shown to the user through matchmaking; a
                           // host's failure is only logged.
                           if (isClient)
                           {
                               LCAnalytics.ErrorEvnt(category, action, "Client " + erMsg);
                               LCFireMatchMaking.SendToTableReqCallBack("Unable to join table (#2)");
                           }
                           else
                           {
                               LCAnalytics.ErrorEvnt(category, action, "Host " + erMsg);
                           }
                       }
                   });
        }
        #endregion

        #region Remove Event
        //This will get invoked when someone leaves willfully or host cleans old requests
        public static void FireEvPlayerRequestRemoved(object sender,
            ChildChangedEventArgs args)
        {
            // Handles removal of a bench request; it only logs the removed value and changes no
            // state.
            string action = "FirEvPlrReqRem";

            if (args.DatabaseError != null)
            {
                LCAnalytics.DBErrEvent(category, action, args.DatabaseError.Message);
                return;
            }

            // The snapshot of a removed child still carries its last value.
            string bbPlrReqSstr = args.Snapshot.Value.ToString();

            LCLog.Debug("TODO: FireEvPlayerRequestRemoved: Completed: " + bbPlrReqSstr);
        }
        #endregion
        #endregion

        #region Step3 Host: Add Users to room

        public static LCFireQueue AddUser(string playerID, TablesPub.BenchRequestMain reqDetail)
        {
            // Seats a requester on the host and queues the database writes. The requested seat is
            // used if a bot holds it, else the first non-human seat. A seat the player already
            // holds always wins. Returns the queued batch, or null when no ID, no valid request or
            // no seat is available.
            string action = "adduser";

            if (string.IsNullOrEmpty(playerID))
            {
                LCAnalytics.ErrorEvnt(category, action, "No PlID");
                return null;
            }

            if (reqDetail == null || string.IsNullOrEmpty(reqDetail.baseData.sv))
            {
                LCAnalytics.ErrorEvnt(category, action, "No Visa");
                return null;
            }

            int index = -1;
            // Example: po 2 with a bot at seat 2 gives seat 2. If seat 2 is human and seat 1 is
            // the first bot, seat 1 is used. A po outside the player list leaves index at -1.
            if (reqDetail.baseData.po >= 0 && reqDetail.baseData.po < Game.curGame.players.Count)
            {
                if (!Game.curGame.players[reqDetail.baseData.po].isHuman())
                {
                    index = reqDetail.baseData.po;
                }
                else
                {
                    foreach (Player x in Game.curGame.players)
                    {
                        if (!x.isHuman())
                        {
                            index = x.index;
                            break;
                        }
                    }
                }
            }

            // A player already holding a seat keeps it even when it is human, and this is logged
            // as "RejoinPos".
            Player rejoinPos = Game.curGame.players.Find(x => x.playID == playerID);
            if (rejoinPos != null)
            {
                LCAnalytics.ErrorEvnt(category, action, "RejoinPos");
                index = rejoinPos.index;
            }

            if (index < 0)
            {
                LCAnalytics.ErrorEvnt(category, action, "NoAv Pos");
                return null;
            }

            LCAnalytics.Event(category, action, "Start");

            TablesPub.BenchPlayer curPlr = TablesPub.curTablePubData.benches.PlayerAt(index);

            curPlr.nf = reqDetail.baseData.nf;

            Player plr = Game.curGame.players[index];
            plr.playID = playerID;
            plr.mlpPosition = true;
            // The kick timer restarts from zero for the new occupant.
            plr.joinTimeKickTracker = 0;

            reqDetail.baseData.vs = TablesPub.RequestStatus.SUCCESS;
            // The SUCCESS status is re-encrypted into ed, since that is what the requester
            // decrypts.
            reqDetail.ed = WrapUpString(JsonUtility.ToJson(reqDetail.baseData));

            string curPos = BrateDorUtils.PlrPosToKeyPrefix(index);
            string wait = "AddPlayer";
            var addWait = new LCFireQueue(wait);

            // Step1 writes seat key to user ID under the position node, which raises
            // FireEvPositionAdded for every subscribed client.
            var step1 = new Dictionary<string, object>();
            step1[TablesPvt.curGameDbPositionPath + "/" + curPos] = playerID;
            UsersPub.InsertUserLastActive(step1);
            addWait.msgs.Add(new LCFireMsg("Step1", step1));

            // The location is computed after the seat's Player fields above are updated.
            BrateDorPubLocation curLoc = ShouldBePubTableLocation();

            // Step2 writes the user-to-seat map, the SUCCESS request (handled by the requester's
            // own-request branch) and the bench entry at the computed public location.
            var step2 = new Dictionary<string, object>();
            step2[TablesPvt.curGameDbPlayersPath + "/" + playerID] = curPos;
            step2[TablesPub.curGameTableReqUserPath(playerID)] = reqDetail.fireDic();
            step2[TablesPub.curGameDbPlayerPath(curLoc, index)] = curPlr.fireDic();
            UsersPub.InsertUserLastActive(step2);
            TablesPub.InsertTableLastActivePub(step2, curLoc);
            addWait.msgs.Add(new LCFireMsg("Step2", step2));

            // Step1 is added before Step2 within one queue, and LCFireService performs the actual
            // writes later.
            LCFireService.queuedMsgs.Add(addWait);

            return addWait;
        }

        public static void DeletePlayerAnyRequest(string tableID, GamesDatabase.GameType gameType)
        {
            // Removes the local user's own request from the REQUESTS location, without a callback.
            DeletePlayerRequest(tableID, gameType, BrateDorPubLocation.REQUESTS, null);
        }

        //REF=DeletePlayerAnyRequest ;  Callers: HostRemovePReqAtIndex > NotReady|Left ; (msg not in use anymore) ReceivedRoundSummary ; TakePosition<NA>
        private static void DeletePlayerRequest(string tableID, GamesDatabase.GameType gameType,
            BrateDorPubLocation location, Action<string, string> resCallback)
        {
            DeletePlayerRequest(tableID, BrateDorUtils.fireUserID, gameType, location, resCallback);
        }

        /// <summary>
        /// Deletes tablePath/pr/playerID and returns without any call for an empty ID. ContinueWith
        /// runs the callback on a thread-pool thread, not Unity's main thread.
        /// </summary>
        private static void DeletePlayerRequest(string tableID, string playerID, GamesDatabase.GameType gameType,
            BrateDorPubLocation location, Action<string, string> resCallback)
        {
            if(string.IsNullOrEmpty(playerID))
            {
                LCLog.Debug("DeletePlayerRequest(): No plID");
                return;
            }

            string action = "DelPlReq";

            string fireLoc = TablesPub.tablePath(location, gameType, tableID);
            string loc = fireLoc + "/pr/" + playerID;
            LCLog.Debug("DeletePlayerRequest() " + loc);

            FirebaseDatabase.DefaultInstance.GetReference(loc).RemoveValueAsync()
                   .ContinueWith(task =>
                   {
                       try
                       {
                           string errMsg = BrateDorUtils.taskErrorMsg(task);

                           // The callback receives the error text, or an empty or null value on
                           // success, before analytics.
                           if (resCallback != null)
                           {
                               resCallback(errMsg, tableID);
                           }

                           if (string.IsNullOrEmpty(errMsg))
                           {
                               LCAnalytics.Event(category, action, "Sucs");
                           }
                           else
                           {
                               LCAnalytics.ErrorEvnt(category, action, errMsg);
                           }
                       }
                       catch (Exception e)
                       {
                           if (resCallback != null)
                           {
                               resCallback("Exception #x", tableID);
                           }

                           LCAnalytics.Exception(e, category, action);
                       }
                   });
        }

        #endregion

        #region Step4:MyTable (Action)
        /// <summary>
        /// Only logs and returns null, so the callback is never invoked.
        /// </summary>
        public static LCFireQueue takePosition(int position, Action<string> resCallback)
        {
            Debug.Log("---takePosition() -- RESTORE");
            return null;
        }
        #endregion

        #region Round End Actions

        #region timestamp pvt table path

        public static LCFireQueue SendGameAlive()
        {
            // Timestamps only: refreshes last-active times on both the private and public table
            // nodes.
            var upAll = new Dictionary<string, object>();

            TablesPvt.InsertTableLastActivePvt(upAll);
            TablesPub.InsertTableLastActivePub(upAll);

            LCFireQueue masterQoo = new LCFireQueue("SendGameAlive");
            // Marked unreliable, unlike the player-list updates below that keep the queue default.
            masterQoo.isReliable = false;

            var masterStep = new LCFireMsg(upAll);
            masterQoo.msgs.Add(masterStep);

            LCFireService.queuedMsgs.Add(masterQoo);

            return masterQoo;
        }
        #endregion

        #region OwlJoin
        //int and not string is fine since this msg will be invoked frm PreSetConf where only 1st 4 are clients and rest 8 are all bots
        //on all callers LoadPlayer Methods comes before this
        public static LCFireQueue sendOwlJoined(int index)
        {
            try
            {
                // Publishes the local identity under PlrInfoKey(index). Deleting that same key in
                // SendOwlLeft is what FireEvItemRemovedInFeed treats as the player leaving.
                var actData = new OwlFeedModel();

                actData.uidFirebase = BrateDorUtils.fireUserID;
                actData.nameFirebase = BrateDorUtils.faceUserFirstName;
                actData.uidFacebook = BrateDorUtils.faceUserID;
                actData.position = index;

                string pubData = JsonUtility.ToJson(actData);
                return SendInGameAction(DbKey.PlrInfoKey(index), TablesPvt.FeedPost.NewInsatnce(FeedEntryType.OwlData, pubData), true);
            }
            catch (Exception e)
            {
                LCAnalytics.Exception(e, "SendOwl", "Join");
                return null;
            }
        }

        public static void SendFullPlayersUpdate()
        {
            // Overwrites the whole public players node with every bench and refreshes both table
            // timestamps in one queued update.
            LCLog.Debug("SendFullPlayersUpdate()");
            var upAll = new Dictionary<string, object>();
            TablesPvt.InsertTableLastActivePvt(upAll);
            TablesPub.InsertTableLastActivePub(upAll);
            upAll[TablesPub.curGameDbPlayersPath] = TablesPub.curTablePubData.benches.fireBzDic();

            LCFireQueue masterQoo = new LCFireQueue("FullPlrsUpd");
            var masterStep = new LCFireMsg(upAll);
            masterQoo.msgs.Add(masterStep);
            LCFireService.queuedMsgs.Add(masterQoo);
        }

        public static void SendUpdatedPlayersPubList(int position, bool updateTableTimeStamp)
        {
            LCLog.Debug("SendUpdatedPlayersPubList(): "+position);
            // Publishes one seat's bench. The name appears only once the seat is fully joined, and
            // null clears it otherwise.
            Player plr = Game.curGame.players[position];

            TablesPub.BenchPlayer currBP = TablesPub.curTablePubData.benches.PlayerAt(position);

            if (plr.FullyJoined())
            {
                currBP.nf = plr.name;
            }
            else
            {
                currBP.nf = null;
            }

            var allUpdates = new Dictionary<string, object>();

            if (updateTableTimeStamp)
            {
                //For new fresh Games DbLogic_InsertTableLastActive will also set the createTime
                TablesPvt.InsertTableLastActivePvt(allUpdates);
                TablesPub.InsertTableLastActivePub(allUpdates);
            }

            // Bench keys are one-based: position 0 writes "b1" and position 3 writes "b4".
            allUpdates[TablesPub.curGameDbPlayersPath + "/b" + (position + 1)] = currBP.fireDic();

            LCFireQueue masterCalls = new LCFireQueue("PlrPubListUpd");
            var masterStep = new LCFireMsg(allUpdates);
            masterCalls.msgs.Add(masterStep);
            LCFireService.queuedMsgs.Add(masterCalls);
        }
        #endregion

        #region OwlLeave
        /*
         * Should be invoked only after full verification, since the host's PlayerLeaveMethod.BySelf will clear tables
         */
        public static LCFireQueue SendOwlLeft(string owlIDLeft, PlayerLeaveMethod owlLeaveMethod)
        {
            // Returns null for GotKicked, None or an unknown ID, and queues nothing. Otherwise it
            // clears the public listing at once and queues deletion of the player's info post,
            // position and access entry, plus both tables when the host leaves by itself. A
            // separate chat-cleanup queue follows.
            string action = "OwlLeft";

            try
            {
                // The player list can be gone while the table list still shows the user, so this
                // returns before touching it.
                if (Game.curGame == null||Game.curGame.players==null)
                {
                    /* Even if user losses his wifi, the view table list still show him as available if he doenst recycle 
                    * which will cause null exceptions
                    */
                    LCLog.Debug("SendOwlLeft(): No Players");
                    return null;
                }

                Player owlLeavedObj = Game.curGame.players.Find(x => x.playID == owlIDLeft);
                if (owlLeavedObj != null)
                {
                    LCLog.Debug("SendOwlLeft(): " + owlLeavedObj.logName + " : " + owlIDLeft);

                    if (owlLeaveMethod == PlayerLeaveMethod.GotKicked)
                    {
                        //No need to send anything, since i got kicked and the kick-msg is source
                        LCLog.Debug("No need to queue any messages since i got kicked!!");
                        return null;
                    }
                    else if (owlLeaveMethod == PlayerLeaveMethod.None)
                    {
                        LCLog.Debug("No need to queue any messages since its cleanup operation!!");
                        return null;
                    }

                    string pubOwlPath = DbKey.PlrInfoKey(owlLeavedObj.index);

                    LCFireQueue bulkUpdatedOwLeft = new LCFireQueue("SendOwlLeft: "+owlLeavedObj.name);
                    // Set false for this queue, while ClearOwlJabs sets its own queue true.
                    bulkUpdatedOwLeft.forceProcessAllMsgs = false;

                    // Runs before the private-data check, so the public entries are removed even
                    // when private data is already cleared.
                    ClearPublicListing(owlLeavedObj.index);

                    if(TablesPvt.curTablePvtData==null)
                    {
                        return null;
                    }

                    // Each step pairs a path with a null value, and Firebase treats writing null
                    // as deleting the path.
                    LCFireMsg owlLeftStep = new LCFireMsg("OwlLeftMsg",TablesPvt.curGameDbFeedPath + "/" + pubOwlPath, null);
                    bulkUpdatedOwLeft.msgs.Add(owlLeftStep);
                    LCFireMsg rPosStep = new LCFireMsg("LeavePosition",TablesPvt.curGameDbPositionPath + "/" + owlLeavedObj.positionChar, null);
                    bulkUpdatedOwLeft.msgs.Add(rPosStep);
                    LCFireMsg accessStep = new LCFireMsg("RevokeAccess",TablesPvt.curGameDbPlayerPath(owlLeavedObj.playID), null);
                    bulkUpdatedOwLeft.msgs.Add(accessStep);

                    if (owlLeaveMethod == PlayerLeaveMethod.BySelf && LCMultiplayer.AmIHost())
                    {
                        /* This will make the real time listeners to cancel themselves off
                        * its important that i place it at the end since the executor might be able to do above operations when exit game is called
                        * without listeneing firebase since exit game unregisters
                        */
                        LCFireMsg exitStep = new LCFireMsg("DeletePvtTable",TablesPvt.curGameDbPvtPath, null);
                        bulkUpdatedOwLeft.msgs.Add(exitStep);

                        if (TablesPub.curTablePubData != null)
                        {
                            LCFireMsg pubStep = new LCFireMsg("DeletePubTable",TablesPub.curGameDbPubPath, null);
                            bulkUpdatedOwLeft.msgs.Add(pubStep);
                        }
                    }

                    // Queued after SendOwlLeft's caller has cleared the queue in LeaveTable, so
                    // these deletes are the first pending batch.
                    LCFireService.queuedMsgs.Add(bulkUpdatedOwLeft);

                    // Chat cleanup is a second, unreliable queue added after the leave batch.
                    ClearOwlJabs(owlLeavedObj);

                    return bulkUpdatedOwLeft;
                }
                else
                {
                    //Causes: host steps away loads game and already exitted THEN 
                    LCAnalytics.Event(category, action, "Inv PLID");
                    LCLog.Debug("** sendOwlLeft: Failed. Invalid player ID: " + owlIDLeft);
                }
            }
            catch(Exception e)
            {
                LCAnalytics.Exception(e, category, action);
            }
            return null;
        }

        //plrIndex is to avoid to and fro data callers needs something to work on.. i could have easily used Game.curGame.localPlayer.index
        private static void ClearPublicListing(int plrIndex)
        {
            // Deletes the seat from all three public locations (NEW, FULL, IN_PROGRESS), since the
            // table may sit under any of them, then deletes the player's bench request. The
            // deletes are fire-and-forget and each result is only logged.
            try
            {
                if (Game.curGame == null || Game.curGame.players == null)
                {
                    LCLog.Debug("ClearPublicListing(): No Game or Players");
                    return;
                }

                if (TablesPub.curTablePubData == null)
                {
                    LCLog.Debug("ClearPublicListing(): No Pub Data");
                    //Nothing to be cleared if the pub node is already moved away
                    return;
                }

                // plrIndex must be a valid seat index; an out-of-range index throws and is caught
                // below.
                Player plr = Game.curGame.players[plrIndex];

                string fireStepPath = null;

                fireStepPath = TablesPub.curGameDbPlayerPath(BrateDorPubLocation.NEW, plrIndex);
                LCLog.Debug("ClearPublicListing(): Start > " + plrIndex);

                FirebaseDatabase.DefaultInstance.GetReference(fireStepPath).RemoveValueAsync().ContinueWith(task =>
                {
                    string errMsg = BrateDorUtils.taskErrorMsg(task);
                    if (string.IsNullOrEmpty(errMsg))
                    {
                        LCLog.Debug("ClearPublicListing New : Success");
                    }
                    else
                    {
                        LCLog.Debug("ClearPublicListing New : Failed: " + errMsg);
                    }
                });

                fireStepPath = TablesPub.curGameDbPlayerPath(BrateDorPubLocation.FULL, plrIndex);
                FirebaseDatabase.DefaultInstance.GetReference(fireStepPath).RemoveValueAsync().ContinueWith(task =>
                {
                    string errMsg = BrateDorUtils.taskErrorMsg(task);
                    if (string.IsNullOrEmpty(errMsg))
                    {
                        LCLog.Debug("ClearPublicListing Full : Success");
                    }
                    else
                    {
                        LCLog.Debug("ClearPublicListing Full : Failed: " + errMsg);
                    }
                });

                fireStepPath = TablesPub.curGameDbPlayerPath(BrateDorPubLocation.IN_PROGRESS, plrIndex);
                FirebaseDatabase.DefaultInstance.GetReference(fireStepPath).RemoveValueAsync().ContinueWith(task =>
                {
                    string errMsg = BrateDorUtils.taskErrorMsg(task);
                    if (string.IsNullOrEmpty(errMsg))
                    {
                        LCLog.Debug("ClearPublicListing InProg : Success");
                    }
                    else
                    {
                        LCLog.Debug("ClearPublicListing InProg : Failed: " + errMsg);
                    }
                });

                // The request path uses the seat's playID, which is the leaving player's ID.
                fireStepPath = TablesPub.curGameTableReqUserPath(plr.playID);
                FirebaseDatabase.DefaultInstance.GetReference(fireStepPath).RemoveValueAsync().ContinueWith(task =>
                {
                    string errMsg = BrateDorUtils.taskErrorMsg(task);
                    if (string.IsNullOrEmpty(errMsg))
                    {
                        LCLog.Debug("ClearPublicListing PlayerReqs : Success");
                    }
                    else
                    {
                        LCLog.Debug("ClearPublicListing PlayerReqs : Failed: " + errMsg);
                    }
                });
            }
            catch(Exception e)
            {
                LCAnalytics.Exception(e, category, "ClrPubListing");
            }
        }

        private static LCFireQueue ClearOwlJabs(Player plr)
        {
            // Deletes this seat's chat post from the private feed through a queued null write.
            string jabPath=DbKey.chatKey(plr.index);

            LCFireQueue jabQoo = new LCFireQueue("CleanOwlJab: "+plr.name);
            jabQoo.isReliable = false;
            jabQoo.forceProcessAllMsgs = true;
            
            LCFireMsg msg1 = new LCFireMsg("CleanOwlJab", TablesPvt.curGameDbFeedPath + "/" + jabPath, null);
            jabQoo.msgs.Add(msg1);
            LCFireService.queuedMsgs.Add(jabQoo);

            return jabQoo;
        }
        #endregion
        #endregion//End EndRound Actions

        #region Party : Actions

        #region combo: MoveMade & RoundEnded

        //Call sites: 2 :: CardParent.performDiscardCardMovements > Round.Mes.img.playedCardToTrick ; RoundEnded > RoundEnder.start > Round.Mes.textPopUp
        //Hmmm, no prior check for feedKey, so its responsibility of the callers
        public static LCFireQueue sendMoveMade(int roundIndex, int trickIndex, Suit.Color suit, int gameVal,
            int playerPos, bool isBot)
        {
            // Posts a played card under a key built from round, trick, seat and bot flag, and
            // receivers call RecievedMove with these four values.
            MoveFeedModel actData = new MoveFeedModel();
            actData.round = roundIndex;
            actData.trick = trickIndex;
            actData.suit = suit;
            actData.gameVal = gameVal;

            string moveDataJson = JsonUtility.ToJson(actData);
            return SendInGameAction(DbKey.partyMove(roundIndex, trickIndex, playerPos, isBot),
                TablesPvt.FeedPost.NewInsatnce(FeedEntryType.MoveMade, moveDataJson), true);
        }
        #endregion

        #region sendJab

        public static LCFireQueue sendJab(string actData)
        {
            // The key depends only on the local seat, so each new chat overwrites the previous one
            // and reaches others as ChildChanged. It is sent unreliably.
            ChatFeedModel actObj = new ChatFeedModel();
            actObj.msg = actData;

            string moveDataJson = JsonUtility.ToJson(actObj);
            return SendInGameAction(DbKey.chatKey(Game.curGame.localPlayer.index),
                TablesPvt.FeedPost.NewInsatnce(FeedEntryType.Jabs, moveDataJson), false);
        }
        #endregion

        #endregion //Party Action

        #region RecipeMaking : Actions

        #region RoundNew
        //Mine: 1000% sure that this is only invoked by dealer
        //RecipeMaker > ApplyRecipee > any clientside action by user likely to use data from pvt|all so i have forfilled that invokation must have a valid callback
        public static LCFireQueue sendNewRound(string actData, int roundIndex,
            int dealerIndex, int masterIndex, int deckIndex)
        {//Right now Game -> PrepareGameQueue -> PrepareRound (this should happen on everys roundcompletion)
            // actData must be the dash-separated card list that the RoundNew branch of
            // ProcessFeedEntry splits back into ints.
            DeckFeedModel actObj = new DeckFeedModel();
            actObj.round = roundIndex;
            actObj.cards = actData;
            actObj.dealer = dealerIndex;
            actObj.master = masterIndex;
            actObj.deckIndex = deckIndex;

            string feedJson = JsonUtility.ToJson(actObj);
            return SendInGameAction(DbKey.recipeIngreds(roundIndex, Game.curGame.localPlayer.index), TablesPvt.FeedPost.NewInsatnce(FeedEntryType.RoundNew, feedJson), true);
        }
        #endregion

        #region Trumps
        //Sites: TrumpSelector.chooseTrump (hence msg recievders must skip all who are currenltu not the selector)
        public static LCFireQueue sendTrump(int roundIndex, int trump, int trumpSelectorPos, bool isBot)
        {
            // The trump is sent as an int; receivers cast it back to Suit.Color.
            TrumpFeedModel actObj = new TrumpFeedModel();
            actObj.round = roundIndex;
            actObj.trump = trump;

            string feedJson = JsonUtility.ToJson(actObj);
            return SendInGameAction(DbKey.recipeModifier(roundIndex, trumpSelectorPos, isBot),
                TablesPvt.FeedPost.NewInsatnce(FeedEntryType.RecipModifier, feedJson), true);
        }
        #endregion

        #region Bid Select

        //BidMaker.selectBid
        public static LCFireQueue sendBid(int roundIndex, int plPosition,
         int bid, int bidCount, bool isBlind, int deckIndex, bool isBot)
        {
            // Seat, bid count and deck index travel in the payload, so receivers apply the bid to
            // the named seat rather than the sender's own.
            BidFeedModel actObj = new BidFeedModel();
            actObj.round = roundIndex;
            actObj.player = plPosition;
            actObj.bid = bid;
            actObj.bidCount = bidCount;
            //have to pass plPosition or somehow determine it, since remote bot act
            //will always have position the current local users instead of the bot
            actObj.isBlindBid = isBlind;
            actObj.deckIndex = deckIndex;

            string feedJson = JsonUtility.ToJson(actObj);
            return SendInGameAction(DbKey.bid(plPosition, bidCount, isBot),
                TablesPvt.FeedPost.NewInsatnce(FeedEntryType.Bid, feedJson), true);
        }
        #endregion

        #region RoundEnd

        //PS: Doesnt work with bot players since they will have infinite plPostions
        //Creator: Round.Mes.start > endRound()
        public static LCFireQueue sendRoundSummary(int roundIndex, string summary)
        {
            // summary is already JSON for RndSumFeedModel, since both replay and live handling
            // deserialize ad into that type.
            return SendInGameAction(DbKey.recipeSummary(roundIndex, Game.curGame.localPlayer.index, false),
                TablesPvt.FeedPost.NewInsatnce(FeedEntryType.RoundSummary, summary), true);
        }

        #endregion
        #endregion

        #region Clean all Party Actions (Mainly round end)

        public static LCFireQueue sendKickUser(int position, string owlKickID)
        {
            // Applies the kick locally first, then posts OwlData under a fresh push key (key is
            // null). Receivers handle it in the OwlData branch with the kicked user's ID.
            TablesPvt.kickUser(position);

            OwlFeedModel actObj = new OwlFeedModel();
            actObj.uidFirebase = owlKickID;
            actObj.position = position;

            string owlActObjJson = JsonUtility.ToJson(actObj);

            return SendInGameAction(null,
            TablesPvt.FeedPost.NewInsatnce(FeedEntryType.OwlData, owlActObjJson), false);
        }
        #endregion//End Other Kind of Sents

        #region GameStart
        public static LCFireQueue SendGameStart()
        {
            // An empty payload under a key for the local seat; other clients call
            // RecievedGameStart and the sender drops its own copy.
            GameStartFeedModel actObj = new GameStartFeedModel();

            string moveDataJson = JsonUtility.ToJson(actObj);
            return SendInGameAction(DbKey.gameStart(Game.curGame.localPlayer.index),
                TablesPvt.FeedPost.NewInsatnce(FeedEntryType.GameStart, moveDataJson), false);
        }
        #endregion

        #region Destructors

        public static void LeaveTable(PlayerLeaveMethod leaveMethod)
        {
            // Feed and position handlers are detached only when private data exists, because their
            // paths come from the current private table.
            if (TablesPvt.curTablePvtData != null)
            {
                FirebaseDatabase.DefaultInstance
                   .GetReference(TablesPvt.curGameDbFeedPath).ChildAdded -= FireEvItemAddedChangedInFeed;
                FirebaseDatabase.DefaultInstance
                   .GetReference(TablesPvt.curGameDbFeedPath).ChildChanged -= FireEvItemAddedChangedInFeed;
                FirebaseDatabase.DefaultInstance
                   .GetReference(TablesPvt.curGameDbFeedPath).ChildRemoved -= FireEvItemRemovedInFeed;

                FirebaseDatabase.DefaultInstance
                   .GetReference(TablesPvt.curGameDbPositionPath).ChildAdded -= FireEvPositionAdded;
                FirebaseDatabase.DefaultInstance
                   .GetReference(TablesPvt.curGameDbPositionPath).ChildChanged -= FireEvPositionAdded;
                FirebaseDatabase.DefaultInstance
                   .GetReference(TablesPvt.curGameDbPositionPath).ChildRemoved -= FireEvPositionRemoved;
            }

            // A null path makes UnregisterPlayerRequests derive the current table's request path.
            UnregisterPlayerRequests(null);

            // Pending and processed messages are dropped, so unsent actions are discarded before
            // the leave messages are queued.
            LCFireService.queuedMsgs.Clear();
            LCFireService.processedMsgs.Clear();

            if (Game.gameMode != Game.GameMode.LOCAL)
            {
                // Must run before clearExistingTableData, since SendOwlLeft reads the players and
                // private paths to build its deletes.
                SendOwlLeft(BrateDorUtils.fireUserID, leaveMethod);
            }

            TablesPvt.clearExistingTableData();
        }
        #endregion

        #region Step4.TableList

        public static void RegisterPlayerRequests()
        {
            try
            {
                // Calling again for the same path does nothing; a different path first detaches
                // the old subscription.
                if (TablesPub.curGameDbTableReqPath == curListenLocation)
                {
                    LCLog.Debug("Dont register twice for same location");
                    return;
                }

                if (!string.IsNullOrEmpty(curListenLocation))
                {
                    UnregisterPlayerRequests(curListenLocation);
                }

                // The path is recorded before attaching, so UnregisterPlayerRequests can later
                // detach the same handlers.
                curListenLocation = TablesPub.curGameDbTableReqPath;
                FirebaseDatabase.DefaultInstance
                    .GetReference(curListenLocation).ChildAdded += FireEvPlayerRequestAddedModified;
                FirebaseDatabase.DefaultInstance
                    .GetReference(curListenLocation).ChildChanged += FireEvPlayerRequestAddedModified;
                FirebaseDatabase.DefaultInstance
                    .GetReference(curListenLocation).ChildRemoved += FireEvPlayerRequestRemoved;
            }
            catch(Exception e)
            {
                LCAnalytics.Exception(e, category, "RegPlrReq");
            }
        }

        public static void UnregisterPlayerRequests(string forcePath)
        {
            try
            {
                // With no forced path, the current table's request path is used, but only when
                // public data has a table ID.
                string unregEvPath = null;
                if (string.IsNullOrEmpty(forcePath))
                {
                    if (TablesPub.curTablePubData != null && !string.IsNullOrEmpty(TablesPub.curTablePubData.tableID))
                    {
                        unregEvPath = TablesPub.curGameDbTableReqPath;
                    }
                }
                else
                {
                    unregEvPath = forcePath;
                }

                if (!string.IsNullOrEmpty(unregEvPath))
                {
                    LCLog.Debug("UnregisterPlayerRequests()");
                    FirebaseDatabase.DefaultInstance.GetReference(unregEvPath)
                    .ChildAdded -= FireEvPlayerRequestAddedModified;
                    FirebaseDatabase.DefaultInstance.GetReference(unregEvPath)
                    .ChildChanged -= FireEvPlayerRequestAddedModified;
                    FirebaseDatabase.DefaultInstance.GetReference(unregEvPath)
                    .ChildRemoved -= FireEvPlayerRequestRemoved;

                    // Cleared after detaching, so the next RegisterPlayerRequests subscribes
                    // again.
                    curListenLocation = null;
                }
                else
                {
                    LCLog.Debug("UnregisterPlayerRequests(): No Table");
                }
            }
            catch(Exception e)
            {
                LCAnalytics.Exception(e, category, "UnregPlrReq");
            }
        }
        #endregion

        #region Step10 SendReceiveAction

        public static LCFireQueue SendInGameAction(string key, TablesPvt.FeedPost actMade, bool isReliable)
        {
            // Encrypts an action, builds one multi-path update under the feed, adds digest
            // counters and timestamps as needed, mirrors the post into the local feed map and
            // queues it. Returns null with no current table or no action.
            string addAction = "InGamAct";

            // Runs before the try block, so an exception while moving the public table reaches the
            // caller.
            MovePubRoomToAppropriateLocation();

            try
            {
                LCLog.Debug("sendAction(): Start: Key> " + key + " Action> " + actMade.ToString());

                if (string.IsNullOrEmpty(TablesPvt.curTableID))
                {
                    LCAnalytics.Event(category, addAction, "NoTab");
                    return null;
                }

                if (actMade == null)
                {
                    if(key==null)
                    {
                        LCAnalytics.Event(category, addAction, "NoKey");
                    }
                    else
                    {
                        LCAnalytics.Event(category, addAction, "NoAct");
                    }
                    return null;
                }

                // A null key takes a fresh Push() key, which Firebase generates locally in time
                // order; otherwise the given key is overwritten in place.
                string feedPostToUpdate = key == null ? FirebaseDatabase.DefaultInstance.GetReference(TablesPvt.curGameDbFeedPath).Push().Key : key;

                // The sender's user ID goes inside the encrypted data, not in a plain field.
                actMade.baseData.uf = BrateDorUtils.fireUserID;
                LocoFireEncryptoAES x2 = new LocoFireEncryptoAES();
                string evjs = JsonUtility.ToJson(actMade.baseData);
                actMade.ed = x2.EncryptToString(evjs);

                var step2 = new Dictionary<string, object>();
                step2[TablesPvt.curGameDbFeedPath + "/" + feedPostToUpdate] = actMade.fireDic();

                // Digest counters update for every type while fewer than four users are mapped;
                // from four on, chat no longer updates them.
                if (TablesPvt.curTablePvtData.owlToAccess.Count < 4 || actMade.baseData.fi != FeedEntryType.Jabs)
                {
                    // On the first trick of a round, digestRounds records the number of rounds so
                    // far.
                    if (Round.curRound != null && Round.curRound.tricks != null && Round.curRound.tricks.Count == 1)
                    {
                        step2[TablesPub.curGameDigestRoundsPath] = Game.curGame.rounds.Count;
                    }

                    //IMPORTANT: do not use playedCards.Count as digestAction will be very high
                    if (Trick.curTrick != null
                   && Trick.curTrick.playedCards != null && Trick.curTrick.playedCards.Count == 1)
                    {
                        // On a trick's first card, digestActions records the trick count, so the
                        // third trick's first card writes 3. TableJoined treats a value above 1 as
                        // a game in progress.
                        step2[TablesPub.curGameDigestActionsPath] = Round.curRound.tricks.Count;
                    }
                }

                // Chat, game-start and player-info posts leave table activity timestamps
                // unchanged, while the user's own last-active time is refreshed for every post.
                if (actMade.baseData.fi != FeedEntryType.Jabs
                    && actMade.baseData.fi != FeedEntryType.GameStart
                    && actMade.baseData.fi != FeedEntryType.OwlData)
                {
                    TablesPvt.InsertTableLastActivePvt(step2);
                    TablesPub.InsertTableLastActivePub(step2);
                }
                
                UsersPub.InsertUserLastActive(step2);

                // The local feed map stores the same post under the same key, so local state
                // matches what is sent.
                TablesPvt.curTablePvtData.fm[feedPostToUpdate] = actMade;

                LCFireQueue bulkUpdatedMh = new LCFireQueue("SendAction: " + actMade.baseData.fi.ToString());
                bulkUpdatedMh.isReliable = isReliable;//In Game actions will have the risk of getting duplicates when sending to itself is attempted. 

                var step1 = new LCFireMsg(step2);
                bulkUpdatedMh.msgs.Add(step1);
                LCFireService.queuedMsgs.Add(bulkUpdatedMh);
                return bulkUpdatedMh;
            }
            catch (Exception e)
            {
                LCAnalytics.Exception(e, "SendAction", "Start");
                return null;
            }
        }
        #endregion
    }
}
