using System;
using UnityEngine;

/// <summary>
/// Static catalogue of the supported games. Most lookups read the current LCardsSetup game type or
/// bundle.
/// </summary>
public class GamesDatabase {
	public enum GameType
    {
		NONE        = 0,
        // 1 - 10
        HEARTS      = 1,
        SPADES      = 2,
        DEHLA       = 3,        // DEHLA PAKAD
        HOKM        = 4,
        BID_WHIST   = 5,
        COURT_PIECE = 6,
        TARNEEB     = 7,
        CALL_BREAK  = 8,        // TEENTAS
        BELOTE      = 11,
        BRISCOLA    = 12,
        EUCHERE     = 13,
        DURAK       = 14,
        //
        CRAZY_8     = 21,
        CRIBBAGE    = 22,
        SKAT        = 23,
        // 31-40
        TREX        = 31,       
        CANASTA     = 32,
        THIRTY_ONE  = 33,
        FLUXX       = 34,
        DOPPELKOPF  = 35,
        SUECA       = 36,

        // 41-50
        TEEN_DO_PAANCH = 41,        // Bada Teen Patti
        TWENTY_NINE = 42,           // 29K
        TUTE        = 43,
        // 51-60
        BLUFF_MASTER = 51,          // Bada Ghulam
        SATTI_CENTER = 52,          // SattaCenter
        //
        // > 500

        TEEN_PATTI  = 501,          // Simple Teen Patti
        POKER       = 502,          // Texas Hold'Em Poker
        // > 600: games named only by the store, theme and test-room lines
        Solitaire   = 601,
        PaperChase  = 602,
        Loser       = 603,
        Truco       = 604,
        Pife        = 605,
        Howzat      = 606,
        Carrom      = 607,
    }

    /// <summary>
    /// Returns if Partner is activated
    /// </summary>
    public static bool isPartnerGame() {
        return isPartnerGame(LCardsSetup.gameTypePlay);
    }
    /// <summary>
    /// Returns if Partner is activated
    /// </summary>
    public static bool isPartnerGame(GameType gameType) {
        // Call Break special cases
        if (gameType == GameType.CALL_BREAK) {

            // Since 1.6 partnership is no more applicable
            return false;
        }

        if (gameType == GameType.TEEN_DO_PAANCH) {
            // Baada Teen (3 Players) doesn't have partnership option
            return false;
        }

        // It is a hard fact that partners cannot be.
        // =============================================
        if (gameType == GameType.HEARTS) {
            return false;
        }
	
        return true;
    }

    /// <summary>
    /// Player count for the game currently being played.
    /// </summary>
    public static int PlayersCount { get { return PlayersCountGame(LCardsSetup.gameTypePlay); } }

    /// <summary>
    /// Returns the number of active players in that gametype
    /// </summary>
    private static int PlayersCountGame(GameType gameType) {

        // Baada Teen (3 Players) doesn't have partnership option
        if (gameType == GameType.TEEN_DO_PAANCH) {
            return 3;
        }

        return 4;
    }

    /// <summary>
    /// Gets Number of Teams for scoreboard
    /// </summary>
    public static int teamsCount(GameType gameType) {

        int playersCount = PlayersCountGame(gameType);

        if (playersCount == 4) {

            if (isPartnerGame(gameType)) {
                return 2;
            } else {
                return 4;
            }
        } else if ((playersCount % 2) != 0) {
            return playersCount;
        }

        return playersCount;
    }

    /// <summary>
    /// Cross Promotion: Short Game Name. Used inside games
    /// Short name of the game
    /// </summary>
    public static string shortNameBuild() {
        return GamesDatabase.shortName(LCardsSetup.gameTypeBundle);
    }
    /// <summary>
    /// Cross Promotion: Game Name for the Moregames section. Should be built specifically.
    /// Long name of the game - First Build (Variant): Many in 1
    /// </summary>
    public static string longNameBuild() {
        // For the bundle without a single game, the name ends in "- Many in 1"
        if (LCardsSetup.gameTypeBundle == GameType.NONE) {
            return GamesDatabase.shortName(LCardsSetup.gameTypeBundle) + " " + "- Many in 1";
        }

        return GamesDatabase.shortName(LCardsSetup.gameTypeBundle) + " Delude";
    }


    /// <summary>
    /// Cross Promotion: Short Game Name. Used inside games
    /// </summary>
    public static string shortName(GameType gameType) {

        switch (gameType) {

            case GameType.NONE: return "Delude Cards";

            case GameType.HEARTS: return "Hearts";
            case GameType.DURAK: return "Durak";

            case GameType.SPADES: return "Spades";
            case GameType.BELOTE: return "Belote";
            case GameType.HOKM: {

                // The same type gets a different name depending on the pro flag.
                if (LCardsSetup.isProVersion) {
                    return "Hokm Pro";
                }

                return "Hokm";
            }

            case GameType.BRISCOLA: return "Briscola";
            case GameType.EUCHERE: return "Euchere";

            case GameType.TARNEEB: return "Tarneeb";
            case GameType.CALL_BREAK: return "Call Break";
            case GameType.COURT_PIECE: return "Court Piece";

            case GameType.CRAZY_8: return "Crazy 8";
            case GameType.CRIBBAGE: return "Cribbage";
            case GameType.SKAT: return "Skat";
            case GameType.DEHLA: return "Dehla Pakad";

            case GameType.TWENTY_NINE: return "Twenty Nine (29)";
        }

        return "Unknown";
    }

    /// <summary>
    /// Cross Promotion: App Version number
    /// </summary>
    public static void fetchVersions(out string appVer, out int buildNum) {

		switch (LCardsSetup.gameTypeBundle) {
            case GameType.NONE: 
                appVer = "1.0";
                buildNum = 1;
                break;

            // 1.0
			case GameType.HEARTS: 
                appVer = "1.0";
                buildNum = 1;
                break;

			case GameType.DURAK: 
                appVer = "1.0";
                buildNum = 1;
                break;

            // 2.0
            case GameType.SPADES:
                // The build number does not follow from the version string here, unlike Tarneeb,
                // where 2.1 goes with build 21.
                appVer = "2.0";
                buildNum = 20;
                break;

            case GameType.BELOTE:
                appVer = "1.0";
                buildNum = 1;
                break;

            // 2.0	
			case GameType.HOKM: 
                appVer = "2.0";
                buildNum = 80;
                break;

            case GameType.BRISCOLA:
                appVer = "1.0";
                buildNum = 1;
                break;

            case GameType.EUCHERE:
                appVer = "1.0";
                buildNum = 1;
                break;

            case GameType.TARNEEB: // 2.1 - 21
                appVer = "2.1";
                buildNum = 21;
                break;

            case GameType.CALL_BREAK: // 2.1 - 21
                appVer = "2.1";
                buildNum = 21;
                break;

            case GameType.COURT_PIECE:
                appVer = "1.0";
                buildNum = 1;
                break;

            case GameType.CRAZY_8:
                appVer = "1.0";
                buildNum = 1;
                break;

            case GameType.CRIBBAGE:
                appVer = "1.0";
                buildNum = 1;
                break;

            case GameType.SKAT:
                appVer = "1.0";
                buildNum = 1;
                break;

            case GameType.DEHLA:
                appVer = "2.3";
                buildNum = 23;
                break;

            case GameType.TWENTY_NINE:
                appVer = "1.0";
                buildNum = 1;
                break;

            default:
                appVer = "1.0"; buildNum = 1; break;
		}

	}

    public static string trumpName(GameType gameType) {
        return "Trump";
	}

	public static string dealerName(GameType gameType) {
        return "Dealer";
    }

    public static Sprite appIcon(GameType gameType) {

        // The icon is looked up by the enum's number, so SPADES loads "AppIcons/2". Renumbering a
        // game changes which icon loads. Resources.Load returns null when no sprite exists at that
        // path.
        string path = "AppIcons/" + ((int)gameType);
        Sprite cFace = Resources.Load<Sprite>(path);
        return cFace;
    }

}
