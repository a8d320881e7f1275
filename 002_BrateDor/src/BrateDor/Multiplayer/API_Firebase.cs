/*
 * Defines two enums for multiplayer: feed entry kinds and player join states, each pinned to an
 * explicit integer value.
 */
using System;
using Firebase;
using Firebase.Analytics;
using Firebase.Auth;
using Firebase.Database;
using UnityEngine;

namespace BrateDor.Multiplayer {
	public enum FeedEntryType {
		/// <summary>
		/// Unknwn is zero, so an unset feed entry type reads as Unknwn.
		/// </summary>
		Unknwn = 0,
		OwlData = 1,
		BenchLeft = 4,
		MoveMade = 5,
		Jabs = 6,
		RoundNew = 7,
		RecipModifier = 10,
		Bid = 11,
		RoundSummary = 21,
		GameStart = 22,
	}

    [Serializable]
    public enum PlayerStatus {
        NONE = 0,
        JOIN_INITIATED = 1,
        JOIN_ERROR = 2,
        JOINED = 3,
        POSITION_SELECTED = 4,
        ACTIVE = 5,
    }
}
