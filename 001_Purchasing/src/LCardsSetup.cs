/*
 * Builds identifier strings from a game type. GenericGamePart maps a GamesDatabase.GameType to a
 * lowercase name. The bundle type is fixed to CALL_BREAK by its getter, so BundleGamePart,
 * genericBundleName and GATrackingID always resolve to that game's values. PlayingGamePart follows
 * gameTypePlay instead, a public static field that starts as NONE and can be changed at runtime.
 */
using UnityEngine;


public static class LCardsSetup 
{
	public static bool isProVersion=false;
	
	public static GamesDatabase.GameType gameTypeBundle{get{return GamesDatabase.GameType.CALL_BREAK;}}
	public static GamesDatabase.GameType gameTypePlay = GamesDatabase.GameType.NONE;
	
	static void SetupPackages()
	{
	}

	/// <summary>
	/// Appends the bundle game part to a fixed prefix and adds ".pro" only when isProVersion is
	/// true. With the defaults, the result ends in "callbreak" with no suffix.
	/// </summary>
	public static string genericBundleName()
	{
		string bundleName = "in.example.games."+BundleGamePart;
		if(isProVersion)bundleName += ".pro";
		return bundleName;
	}
	
	public static string PlayingGamePart{get{return GenericGamePart(gameTypePlay);}}
	public static string BundleGamePart{get{return GenericGamePart(gameTypeBundle);}}
	/// <summary>
	/// Types without a case here, such as TWENTY_NINE, fall through to the "cards" return below,
	/// the same name that NONE gets.
	/// </summary>
	public static string GenericGamePart(GamesDatabase.GameType gameType)
	{
		switch(gameType)
		{
			case GamesDatabase.GameType.NONE:				return "cards";
			case GamesDatabase.GameType.DURAK:				return "durak";
			case GamesDatabase.GameType.SPADES:				return "spades";
			case GamesDatabase.GameType.HEARTS:				return "hearts";
			case GamesDatabase.GameType.BELOTE:				return "belote";
			case GamesDatabase.GameType.HOKM:				return "hokm";
			case GamesDatabase.GameType.BRISCOLA:			return "briscola";
			case GamesDatabase.GameType.EUCHERE:			return "euchere";
			case GamesDatabase.GameType.TARNEEB:			return "tarneeb";
			case GamesDatabase.GameType.CALL_BREAK:			return "callbreak";
			case GamesDatabase.GameType.COURT_PIECE:		return "courtpiece";
			case GamesDatabase.GameType.CRAZY_8:			return "crazyeight";
			case GamesDatabase.GameType.CRIBBAGE:			return "cribbage";
			case GamesDatabase.GameType.SKAT:				return "skat";
			case GamesDatabase.GameType.DEHLA:				return "dehlapakad";
		}
		
		return "cards";
	}
	
	/// <summary>
	/// Picks a tracking ID by bundle game type. SPADES and HEARTS share one ID, and any type not
	/// checked falls to the last branch. Since gameTypeBundle is fixed, the CALL_BREAK branch is
	/// the one returned.
	/// </summary>
	public static string GATrackingID
	{
		get
		{
			if(gameTypeBundle == GamesDatabase.GameType.SPADES || gameTypeBundle == GamesDatabase.GameType.HEARTS)						return	"UA-XXXXXXXX-10";
			else if(gameTypeBundle == GamesDatabase.GameType.TWENTY_NINE)																		return	"UA-XXXXXXXX-11";
			else if(gameTypeBundle == GamesDatabase.GameType.HOKM)																				return	"UA-XXXXXXXX-6";
			else if(gameTypeBundle == GamesDatabase.GameType.TARNEEB)																			return	"UA-XXXXXXXX-8";			
			else if(gameTypeBundle == GamesDatabase.GameType.DEHLA)																				return	"UA-XXXXXXXX-5";
			else if(gameTypeBundle == GamesDatabase.GameType.CALL_BREAK)																		return	"UA-XXXXXXXX-9";
			else																																return	"UA-XXXXXXXX-7";
		}
	}
}
