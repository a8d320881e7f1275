/*
 * Defines the nine game ID keys g1 to g9 and a serializable record with one integer per key.
 * fireDic turns the record into a dictionary keyed by the same strings for writing to Firebase.
 */
using System;
using System.Collections.Generic;

public static class GameIDModel
{
    public const string keyG1 = "g1";
    public const string keyG2 = "g2";
    public const string keyG3 = "g3";
    public const string keyG4 = "g4";
    public const string keyG5 = "g5";
    public const string keyG6 = "g6";
    public const string keyG7 = "g7";
    public const string keyG8 = "g8";
    public const string keyG9 = "g9";
    
    [System.Serializable]
    public class Root
    {
        public int g1;
        public int g2;
        public int g3;
        public int g4;
        public int g5;
        public int g6;
        public int g7;
        public int g8;
        public int g9;
        
        /// <summary>
        /// Every key is always written, so a game with no value is sent as 0; each call builds a
        /// new dictionary.
        /// </summary>
        public Dictionary<string, System.Object> fireDic()
        {
            Dictionary<string, System.Object> fireDic = new Dictionary<string, System.Object>();
            fireDic[keyG1] = g1;
            fireDic[keyG2] = g2;
            fireDic[keyG3] = g3;
            fireDic[keyG4] = g4;
            fireDic[keyG5] = g5;
            fireDic[keyG6] = g6;
            fireDic[keyG7] = g7;
            fireDic[keyG8] = g8;
            fireDic[keyG9] = g9;
            return fireDic;
        }
    }
}
