/*
 * Builds the rule configuration for one card game and keeps static lists of which games count as
 * primary or secondary. NewGame runs the constructor, which sets baseline defaults and creates the
 * child objects. It then calls LoadGame, whose branch for the chosen game type changes those child
 * objects, its single player variant and the dealing, trump and round-over fields, and ends with
 * FinalDefaultPrep. LoadNovaStatics runs once: it splits the five types in AllGames into
 * PrimaryGames and SecondaryGames using LCardsSetup.gameTypeBundle. LoadGame also has branches for
 * HEARTS, TWENTY_NINE and DURAK, which are not in AllGames.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NovaGame {
	//attributes that are user defined 
	//everything that the user can select or set
	public static List<GamesDatabase.GameType> AllGames = new List<GamesDatabase.GameType>{GamesDatabase.GameType.SPADES, GamesDatabase.GameType.CALL_BREAK, GamesDatabase.GameType.HOKM, GamesDatabase.GameType.DEHLA, GamesDatabase.GameType.TARNEEB};
	/// <summary>
	/// After LoadNovaStatics this holds one entry, the bundle game type, or nothing when the bundle
	/// is NONE.
	/// </summary>
	public static List<GamesDatabase.GameType> PrimaryGames = new List<GamesDatabase.GameType>();
	public static List<GamesDatabase.GameType> SecondaryGames = new List<GamesDatabase.GameType>();
	/// <summary>
	/// Guards LoadNovaStatics because these lists are static and shared by every instance. A second
	/// run would add the bundle type and all of AllGames to the lists again, leaving duplicates.
	/// </summary>
	static bool isLoaded = false;

	public GamesDatabase.GameType gameType;
	public NovaEnums.GameOnScoreDisPlay scorePlayerGamePage;
	public NovaEnums.PlayDirn playDirection;
	public NovaEnums.PrimaryObjective primObjective;
	/// <summary>
	/// Starts true in the constructor, and only the DURAK branch sets it to false.
	/// </summary>
	public bool isPrimeObjectiveEarn;
	/// <summary>
	/// Only the DEHLA branch sets this to true; every other game keeps the default false.
	/// </summary>
	public bool allPointsForGameOver;
	public NovaKotObjective kotObjective;
	public NovaBasicObjective basicObjective;
	/// <summary>
	/// The CALL_BREAK, SPADES and HEARTS branches set this to true; the other branches set it to
	/// false again.
	/// </summary>
	public bool multipleWinners=false; //dehla default granted game, change if you want mutltiple winners. 
	public NovaDealerAndMaster dealerMaster;
	public List<NovaPlrVariant> variants;
	/// <summary>
	/// Only the TARNEEB, CALL_BREAK, SPADES, HEARTS and TWENTY_NINE branches call LoadBidDetail;
	/// the other games keep the bare instance from the constructor.
	/// </summary>
	public NovaBid bidding; //supposed to be multiple by puting a list on it, but right now work with single instance
	public bool showScorePointCardsSeparatelyGamePage;
	//cards distribution local variables
	public NovaEnums.CardsDistStyle bootCardsDistStl;
	public NovaEnums.CardsDistBreaks bootCardsDistBrks;
	public NovaEnums.CardsDistStyle rndDistStl;
	public NovaEnums.CardsDistBreaks rndDistAdn;
	/// <summary>
	/// Set only by HOKM (5) and TWENTY_NINE (16); every other game leaves it at 0.
	/// </summary>
	public int rndImpStopCards;
	//cards passing
	public List<NovaCardPass> cardsPassing;
	public NovaCardPass.CardPassedBy cardsPassPlayer;
	public NovaEnums.TrumpSelection trmpSel;
	/// <summary>
	/// Only the branches that choose PREDEFINED_SUIT set this, both to Spades (CALL_BREAK and
	/// SPADES).
	/// </summary>
	public Suit.Color preTrump ; //pre-trump in cases where trump is pre-decided
	public List<NovaEnums.StartCardRestriction> startCardRstns;
	public List<NovaEnums.FollowCardRestriction> followCardRstns;
	/// <summary>
	/// Indexes variants directly, so it throws ArgumentOutOfRangeException while the list is empty.
	/// That is the case after the constructor alone, because only LoadGame adds a variant; NewGame
	/// always calls LoadGame.
	/// </summary>
	public NovaPlrVariant curVariant{get {return variants[0];}} // to access the entire variant for once, and then num players or hands in next rounds can be used
	/// <summary>
	/// Defaults to 1; the branches use values from 1 to 4, and SPADES is the only game that sets 4.
	/// </summary>
	public int roundOverProto;
	/// <summary>
	/// Branches replace these two lists as a whole. HEARTS replaces only this one, so its team list
	/// keeps the constructor's HANDS and POINTS_TOTAL, while CALL_BREAK sets the team list to
	/// empty.
	/// </summary>
	public List<NovaEnums.RoundOverCell> rndOvrPlClms ;
	public List<NovaEnums.RoundOverCell> rndOvrTmClms;

	//Constructor
	public NovaGame (){
		primObjective = NovaEnums.PrimaryObjective.HANDS;
		isPrimeObjectiveEarn = true;
		kotObjective = new NovaKotObjective ();
		basicObjective = new NovaBasicObjective ();
		dealerMaster = new NovaDealerAndMaster ();
		variants = new List<NovaPlrVariant>();
		bidding = new NovaBid ();		
		cardsPassing = new List<NovaCardPass> ();
		trmpSel = NovaEnums.TrumpSelection.RULER_ALL_CARDS;
		startCardRstns = new List<NovaEnums.StartCardRestriction>();
		followCardRstns = new List<NovaEnums.FollowCardRestriction> (){NovaEnums.FollowCardRestriction.SAME_COLOUR_ANY}; //4srp is exception and has a unique strucuture of iteration
		roundOverProto = 1;
		rndOvrPlClms = new List<NovaEnums.RoundOverCell>{NovaEnums.RoundOverCell.HANDS};
		rndOvrTmClms = new List<NovaEnums.RoundOverCell>{NovaEnums.RoundOverCell.HANDS, NovaEnums.RoundOverCell.POINTS_TOTAL};
	}

	/// <summary>
	/// gameType must be set before LoadGame because LoadGame chooses its branch from it. A type
	/// with no branch, such as NONE, still gets one default variant and the FinalDefaultPrep call.
	/// </summary>
	public static NovaGame NewGame(GamesDatabase.GameType gameType){
		NovaGame n = new NovaGame ();
		n.gameType = gameType;
		n.LoadGame ();
		return n;
	}

	/// <summary>
	/// The variant is created and added first, so curVariant can reach it during and after loading.
	/// Each branch usually sets up v in this order: LoadPlayersAndDeck, then the target lists, then
	/// LoadRoundPointsAndHands. A second call would add another variant, but curVariant would still
	/// return the first one.
	/// </summary>
	void LoadGame (){
		//add more game types in first primary switch, with following ones in game based flow 
		NovaPlrVariant v = new NovaPlrVariant();
		variants.Add( v);
		// HOKM uses static team points of 1 for EXACT_TARGET_HANDS, a target list of {7}, 7 and 7
		// passed as the last two round arguments, and the RULER_5_CARDS trump choice paired with
		// rndImpStopCards 5.
		if(gameType == GamesDatabase.GameType.HOKM){
			primObjective = NovaEnums.PrimaryObjective.HANDS;
			multipleWinners = false;
			kotObjective.kotIs = NovaKotObjective.KotCondition.TARGET_HANDS_AND_NO_OPPONENT_HANDS;
			kotObjective.teamBonusNonDecMaster = 1;
			kotObjective.teamBonusNonDecNonMaster = 2;
			kotObjective.kotStringMaster = "Kot";
			kotObjective.kotStringNotMaster = "Hâkem Koti";
			basicObjective.objs.Add( NovaEnums.RoundObjectives.EXACT_TARGET_HANDS);
			basicObjective.toBeAchBy = NovaBasicObjective.ObjectiveToBeAchievedBy.TEAM_ONLY;
			basicObjective.basicTeamPointsEarned = NovaBasicObjective.BasicPointsEarned.STATIC_POINTS;
			basicObjective.basicTeamPoints = 1;
			scorePlayerGamePage = NovaEnums.GameOnScoreDisPlay.TEAM;
			v.playTillEnd = false;
			v.LoadPlayersAndDeck (4, NovaDecks.DeckFullStandard13, NovaDecks.PointsNone);
			v.allGameObjPoints.Add (7);
			v.LoadRoundPointsAndHands (0,0,7,7);
			bootCardsDistStl = NovaEnums.CardsDistStyle.EACH_1;
			bootCardsDistBrks = NovaEnums.CardsDistBreaks.NONSTOP;
			rndDistStl = NovaEnums.CardsDistStyle.CDS_544;
			rndDistAdn = NovaEnums.CardsDistBreaks.NONSTOP;
			rndImpStopCards = 5;
			dealerMaster.bootDelr = NovaEnums.BootDealer.RANDOM;
			dealerMaster.firstRndDelr = NovaEnums.FirstDealer.MASTER_PREV;
			dealerMaster.firstRndMstr = NovaEnums.FirstMaster.HIGH_A;
			dealerMaster.chngRndDelr = NovaEnums.RoundDealerChange.NEXT_PLAYER_IF_WINNER_TEAM_CHANGE;
			dealerMaster.chngRndMstr = NovaEnums.RoundMasterChange.NEXT_PLAYER_IF_WINNER_TEAM_CHANGE;
			trmpSel = NovaEnums.TrumpSelection.RULER_5_CARDS;
			roundOverProto = 1;
		}else if(gameType == GamesDatabase.GameType.DEHLA){
			primObjective = NovaEnums.PrimaryObjective.POINTS;
			multipleWinners = false;
			allPointsForGameOver = true;
			kotObjective.kotIs = NovaKotObjective.KotCondition.ALL_POINTS;
			kotObjective.kotStringMaster = "Kot";
			kotObjective.kotStringNotMaster = "Double Kot";
			kotObjective.teamBonusNonDecMaster = 40;
			kotObjective.teamBonusNonDecNonMaster = 40;
			basicObjective.objs.Add( NovaEnums.RoundObjectives.ATLEAST_TARGET_POINTS);
			basicObjective.objs.Add( NovaEnums.RoundObjectives.MIN_POINTS_AND_TARGET_HANDS);
			basicObjective.toBeAchBy = NovaBasicObjective.ObjectiveToBeAchievedBy.TEAM_ONLY;
			basicObjective.basicPlayerPointsEarned = NovaBasicObjective.BasicPointsEarned.NUM_POINTS;
			scorePlayerGamePage = NovaEnums.GameOnScoreDisPlay.TEAM;
			showScorePointCardsSeparatelyGamePage = true;
			v.playTillEnd = false;
			v.LoadPlayersAndDeck (4, NovaDecks.DeckFullStandard13, NovaDecks.PointsDehla);
			v.allGameObjPoints.Add (150);
			// DEHLA is the only game that passes nonzero first two arguments (20 and 30) here.
			v.LoadRoundPointsAndHands (20, 30, 7, 7);
			rndDistStl = NovaEnums.CardsDistStyle.EACH_1;
			rndDistAdn = NovaEnums.CardsDistBreaks.NONSTOP;
			dealerMaster.firstRndDelr = NovaEnums.FirstDealer.RANDOM;
			dealerMaster.firstRndMstr = NovaEnums.FirstMaster.DEALER_NEXT;
			dealerMaster.chngRndDelr = NovaEnums.RoundDealerChange.NEXT_PLAYER_IF_WINNER_TEAM_CHANGE;
			dealerMaster.chngRndMstr = NovaEnums.RoundMasterChange.NEXT_PLAYER_IF_WINNER_TEAM_CHANGE;
			trmpSel = NovaEnums.TrumpSelection.SUIT_FIRST_BROKEN;
			roundOverProto = 3;
			rndOvrPlClms = new List<NovaEnums.RoundOverCell>{NovaEnums.RoundOverCell.HANDS, NovaEnums.RoundOverCell.POINTS_SCRAP};
			rndOvrTmClms = new List<NovaEnums.RoundOverCell>{NovaEnums.RoundOverCell.HANDS, NovaEnums.RoundOverCell.BONUS,NovaEnums.RoundOverCell.POINTS_TOTAL};
		}else if(gameType == GamesDatabase.GameType.TARNEEB){
			primObjective = NovaEnums.PrimaryObjective.HANDS;
			multipleWinners = false;
			kotObjective.kotIs = NovaKotObjective.KotCondition.ALL_HANDS;
			kotObjective.kotStringMaster = "Kaboot";
			kotObjective.kotStringNotMaster = "Kaboot";
			kotObjective.teamBonusNonDecMaster = 3;
			kotObjective.teamBonusPreDecMaster = 13;
			kotObjective.teamPenaltyLostKotPreBid = 3;
			kotObjective.oppPlrLostKotBonusType = NovaKotObjective.OpponentLostKotBonus.WIN_MULTIPLIER;
			kotObjective.oppPlrBonusLostKotBid = 1; 
			basicObjective.objs.Add( NovaEnums.RoundObjectives.ATLEAST_TARGET_HANDS);
			basicObjective.toBeAchBy = NovaBasicObjective.ObjectiveToBeAchievedBy.TEAM_ONLY;
			basicObjective.basicTeamPointsEarned = NovaBasicObjective.BasicPointsEarned.BID_HANDS;
			basicObjective.basicTeamMultiplier = 1;
			basicObjective.bonusTeamPointsEarned = NovaBasicObjective.BonusPointsEarned.MULTIPLY_EXTRA_WITH_MULTIPLIER;
			basicObjective.bonusTeamMultiplier = 1;
			basicObjective.penaltyTeamPoints = NovaBasicObjective.PenltyPointsLost.MULTIPLY_BID_NUM;
			basicObjective.penaltyTeamMultiplier = 1;
			basicObjective.opponentPointsIfILost = NovaBasicObjective.OpponentPoints.SCORED_HANDS;
			scorePlayerGamePage = NovaEnums.GameOnScoreDisPlay.TEAM;
			v.playTillEnd = true;
			v.LoadPlayersAndDeck (4, NovaDecks.DeckFullStandard13, NovaDecks.PointsNone);
			v.allGameObjPoints.AddRange (new List<int>{41,31,61});
			v.LoadRoundPointsAndHands (0, 0, 0, 0);
			// The arguments are, in order: definition, who the bid is for, 0, the first bid value
			// (7), the rule for later players, and the top value (13). CALL_BREAK passes 1 and 12
			// in the same positions, and TWENTY_NINE passes 14 and 28.
			bidding.LoadBidDetail (NovaBid.BidDefination.HANDS, NovaBid.BidIsFor.TEAM,0,7, NovaBid.BidSubsequentPlayers.HIGHER,13);
			bidding.exceedBidResults = new List<NovaBid.MoreThanBidOutcome>{NovaBid.MoreThanBidOutcome.EXTRA_POINTS};
			rndDistStl = NovaEnums.CardsDistStyle.CDS_544;
			rndDistAdn = NovaEnums.CardsDistBreaks.PLAYER_BREAK;
			dealerMaster.firstRndDelr = NovaEnums.FirstDealer.RANDOM;
			dealerMaster.firstRndMstr = NovaEnums.FirstMaster.BIDDER_HIGHEST;
			dealerMaster.chngRndDelr = NovaEnums.RoundDealerChange.NEXT_PLAYER_ALWAYS;
			dealerMaster.chngRndMstr = NovaEnums.RoundMasterChange.BIDDER_HIGHEST;
			trmpSel = NovaEnums.TrumpSelection.BIDDER_HIGHEST;
			roundOverProto = 3;
			rndOvrPlClms = new List<NovaEnums.RoundOverCell>{NovaEnums.RoundOverCell.BID_HANDS};
			rndOvrTmClms = new List<NovaEnums.RoundOverCell>{NovaEnums.RoundOverCell.BID_HANDS, NovaEnums.RoundOverCell.POINTS_TOTAL};
		}else if(gameType == GamesDatabase.GameType.CALL_BREAK){
			primObjective = NovaEnums.PrimaryObjective.HANDS;
			multipleWinners = true;
			basicObjective.objs.Add( NovaEnums.RoundObjectives.ATLEAST_TARGET_HANDS);
			basicObjective.toBeAchBy = NovaBasicObjective.ObjectiveToBeAchievedBy.PLAYER_ONLY;
			basicObjective.basicPlayerPointsEarned = NovaBasicObjective.BasicPointsEarned.BID_HANDS;
			basicObjective.basicPlayerMultiplier = 1;
			basicObjective.bonusTeamPointsEarned = NovaBasicObjective.BonusPointsEarned.MULTIPLY_EXTRA_WITH_MULTIPLIER;
			// 0.1f is the only fractional multiplier set in any branch.
			basicObjective.bonusTeamMultiplier = 0.1f;
			basicObjective.penaltyPlayerPoints = NovaBasicObjective.PenltyPointsLost.MULTIPLY_BID_NUM;
			basicObjective.penaltyPlayerMultiplier = 1;
			scorePlayerGamePage = NovaEnums.GameOnScoreDisPlay.PLAYER;
			v.playTillEnd = true;
			v.LoadPlayersAndDeck (4, NovaDecks.DeckFullStandard13, NovaDecks.PointsNone);
			v.allGameObjRounds.Add(5);
			v.LoadRoundPointsAndHands (0, 0, 0, 0);
			bidding.LoadBidDetail (NovaBid.BidDefination.HANDS, NovaBid.BidIsFor.JUSTME,0,1, NovaBid.BidSubsequentPlayers.NA,12);
			bidding.exceedBidResults = new List<NovaBid.MoreThanBidOutcome>{NovaBid.MoreThanBidOutcome.EXTRA_POINTS};
			rndDistStl = NovaEnums.CardsDistStyle.CDS_544;
			rndDistAdn = NovaEnums.CardsDistBreaks.NONSTOP;
			dealerMaster.firstRndDelr = NovaEnums.FirstDealer.RANDOM;
			dealerMaster.firstRndMstr = NovaEnums.FirstMaster.DEALER_NEXT;
			dealerMaster.chngRndDelr = NovaEnums.RoundDealerChange.NEXT_PLAYER_ALWAYS;
			dealerMaster.chngRndMstr = NovaEnums.RoundMasterChange.NEXT_PLAYER_ALWAYS;
			trmpSel = NovaEnums.TrumpSelection.PREDEFINED_SUIT;
			preTrump = Suit.Color.Spades;
			followCardRstns = new List<NovaEnums.FollowCardRestriction>{NovaEnums.FollowCardRestriction.SAME_COLOUR_HIGH_WIN,  NovaEnums.FollowCardRestriction.SAME_COLOUR_ANY, NovaEnums.FollowCardRestriction.TRUMP_COLOUR_HIGH_WIN};
			roundOverProto = 2;
			rndOvrPlClms = new List<NovaEnums.RoundOverCell>{NovaEnums.RoundOverCell.BID_HANDS, NovaEnums.RoundOverCell.POINTS_TOTAL};
			rndOvrTmClms = new List<NovaEnums.RoundOverCell>{};
		}else if(gameType == GamesDatabase.GameType.SPADES){
			primObjective = NovaEnums.PrimaryObjective.HANDS;
			multipleWinners = true;
			playDirection = NovaEnums.PlayDirn.WITH_CLOCK;
			kotObjective.kotIs = NovaKotObjective.KotCondition.BID_NONE_AND_SCORE_NONE;
			kotObjective.assistPartnerPriority = true;
			kotObjective.plrBonusPreDecBlind = 200;
			kotObjective.plrBonusPreDecNonBlind = 100;
			kotObjective.plrPenaltyPreDecBlind = 200;
			kotObjective.plrPenaltyPreDecNonBlind = 100;
			basicObjective.objs.Add( NovaEnums.RoundObjectives.ATLEAST_TARGET_HANDS);
			basicObjective.toBeAchBy = NovaBasicObjective.ObjectiveToBeAchievedBy.TEAM_ONLY;
			basicObjective.basicTeamPointsEarned = NovaBasicObjective.BasicPointsEarned.BID_HANDS;
			basicObjective.basicTeamMultiplier = 10;
			basicObjective.bonusTeamPointsEarned = NovaBasicObjective.BonusPointsEarned.MULTIPLY_EXTRA_WITH_MULTIPLIER;
			basicObjective.bonusTeamMultiplier = 1;
			basicObjective.penaltyTeamPoints = NovaBasicObjective.PenltyPointsLost.MULTIPLY_BID_NUM;
			basicObjective.penaltyTeamMultiplier = 10;
			basicObjective.roundsBagsTeamPenalty = 100;
			basicObjective.roundsBagsPenaltyAt = 10;
			scorePlayerGamePage = NovaEnums.GameOnScoreDisPlay.PLAYER;
			v.playTillEnd = true;
			v.LoadPlayersAndDeck (4, NovaDecks.DeckFullStandard13, NovaDecks.PointsNone);
			v.allGameObjPoints.AddRange (new List<int>{500,250});
			v.LoadRoundPointsAndHands (0, 0, 0, 0);
			bidding.isBlindAllowed = true;
			// This overload takes one more argument, REDUCE_PARTNER, which only SPADES and HEARTS
			// pass.
			bidding.LoadBidDetail (NovaBid.BidDefination.HANDS,NovaBid.BidIsFor.JUSTME,0,0, NovaBid.BidSubsequentPlayers.NA,13,NovaBid.BidMaxSubsequentPlayers.REDUCE_PARTNER);
			bidding.exceedBidResults = new List<NovaBid.MoreThanBidOutcome>{NovaBid.MoreThanBidOutcome.BLIND_HEAVY_FINE,NovaBid.MoreThanBidOutcome.MINOR_FINE};
			rndDistStl = NovaEnums.CardsDistStyle.EACH_1;
			rndDistAdn = NovaEnums.CardsDistBreaks.NONSTOP;
			dealerMaster.firstRndDelr = NovaEnums.FirstDealer.RANDOM;
			dealerMaster.firstRndMstr = NovaEnums.FirstMaster.DEALER_NEXT;
			dealerMaster.chngRndDelr = NovaEnums.RoundDealerChange.NEXT_PLAYER_ALWAYS;
			dealerMaster.chngRndMstr = NovaEnums.RoundMasterChange.NEXT_PLAYER_ALWAYS;
			trmpSel = NovaEnums.TrumpSelection.PREDEFINED_SUIT;
			preTrump = Suit.Color.Spades;
			roundOverProto = 4;
			rndOvrPlClms = new List<NovaEnums.RoundOverCell>{NovaEnums.RoundOverCell.BID_HANDS, NovaEnums.RoundOverCell.BONUS};
			rndOvrTmClms = new List<NovaEnums.RoundOverCell>{NovaEnums.RoundOverCell.BID_HANDS, NovaEnums.RoundOverCell.BONUS_PENALTY, NovaEnums.RoundOverCell.BAGS_BAGSPENALTY, NovaEnums.RoundOverCell.POINTS_TOTAL};
			// Only SPADES and HEARTS replace the empty start restriction list, each with a single
			// entry.
			startCardRstns = new List<NovaEnums.StartCardRestriction>{NovaEnums.StartCardRestriction.TRUMP_BROKEN};
		}else if(gameType == GamesDatabase.GameType.HEARTS){
			primObjective = NovaEnums.PrimaryObjective.POINTS;
			multipleWinners = true;
			playDirection = NovaEnums.PlayDirn.WITH_CLOCK;
			kotObjective.kotIs = NovaKotObjective.KotCondition.ALL_POINTS;
			kotObjective.assistPartnerPriority = false;
			kotObjective.plrBonusNonDecMaster = -26;
			kotObjective.plrBonusNonDecNonMaster = -26;
			kotObjective.oppPlrPenaltyNonDecMaster = 26;
			kotObjective.oppPlrPenaltyNonDecNonMaster = 26;
			basicObjective.objs.Add( NovaEnums.RoundObjectives.AVOID_POINTS);
			basicObjective.toBeAchBy = NovaBasicObjective.ObjectiveToBeAchievedBy.PLAYER_ONLY;
			basicObjective.basicPlayerPointsEarned = NovaBasicObjective.BasicPointsEarned.NUM_POINTS;
			basicObjective.basicPlayerMultiplier =  1;
			// Passing entries are added in a fixed order, and the final NONE entry carries a count
			// of 0.
			cardsPassing.Add (new NovaCardPass (NovaCardPass.CardPassing.LEFT, 4));
			cardsPassing.Add (new NovaCardPass (NovaCardPass.CardPassing.RIGHT, 4));
			cardsPassing.Add (new NovaCardPass (NovaCardPass.CardPassing.ACROSS, 4));
			cardsPassing.Add (new NovaCardPass (NovaCardPass.CardPassing.NONE,0));
			cardsPassPlayer = NovaCardPass.CardPassedBy.ALL;
			scorePlayerGamePage = NovaEnums.GameOnScoreDisPlay.PLAYER;
			v.playTillEnd = true;
			v.LoadPlayersAndDeck (4, NovaDecks.DeckFullStandard13, NovaDecks.PointsHearts);
			v.allGameObjPoints.AddRange (new List<int>{100});
			v.LoadRoundPointsAndHands (0, 0, 0, 0);
			bidding.isBlindAllowed = true;
			bidding.LoadBidDetail (NovaBid.BidDefination.HANDS,NovaBid.BidIsFor.JUSTME,0,0, NovaBid.BidSubsequentPlayers.NA,13,NovaBid.BidMaxSubsequentPlayers.REDUCE_PARTNER);
			bidding.exceedBidResults = new List<NovaBid.MoreThanBidOutcome>{NovaBid.MoreThanBidOutcome.BLIND_HEAVY_FINE,NovaBid.MoreThanBidOutcome.MINOR_FINE};
			rndDistStl = NovaEnums.CardsDistStyle.EACH_1;
			rndDistAdn = NovaEnums.CardsDistBreaks.NONSTOP;
			dealerMaster.firstRndDelr = NovaEnums.FirstDealer.RANDOM;
			dealerMaster.firstRndMstr = NovaEnums.FirstMaster.DEALER_NEXT;
			dealerMaster.chngRndDelr = NovaEnums.RoundDealerChange.NEXT_PLAYER_ALWAYS;
			dealerMaster.chngRndMstr = NovaEnums.RoundMasterChange.NEXT_PLAYER_ALWAYS;
			trmpSel = NovaEnums.TrumpSelection.NONE;
			roundOverProto = 2;
			rndOvrPlClms = new List<NovaEnums.RoundOverCell>{NovaEnums.RoundOverCell.POINTS_TOTAL};
			startCardRstns = new List<NovaEnums.StartCardRestriction>{NovaEnums.StartCardRestriction.HEARTS_BROKEN};
		}else if(gameType == GamesDatabase.GameType.TWENTY_NINE){
			primObjective = NovaEnums.PrimaryObjective.POINTS;
			multipleWinners = false;
			kotObjective.kotIs = NovaKotObjective.KotCondition.ALL_POINTS;
			kotObjective.kotStringMaster = "Kot";
			kotObjective.kotStringNotMaster = "Double Kot";
			kotObjective.teamBonusNonDecMaster = 30;
			kotObjective.teamBonusPreDecMaster = 60;
			kotObjective.teamBonusNonDecNonMaster = 60;
			kotObjective.teamBonusPreDecNonMaster = 120;
			kotObjective.teamPenaltyLostKotPreBid = 60;
			basicObjective.objs.Add( NovaEnums.RoundObjectives.ATLEAST_TARGET_POINTS);
			basicObjective.toBeAchBy = NovaBasicObjective.ObjectiveToBeAchievedBy.TEAM_ONLY;
			basicObjective.basicTeamPointsEarned = NovaBasicObjective.BasicPointsEarned.BID_POINTS;
			basicObjective.basicTeamMultiplier = 1;
			basicObjective.bonusTeamPointsEarned = NovaBasicObjective.BonusPointsEarned.MULTIPLY_EXTRA_WITH_MULTIPLIER;
			basicObjective.bonusTeamMultiplier = 1;
			basicObjective.penaltyTeamPoints = NovaBasicObjective.PenltyPointsLost.MULTIPLY_BID_NUM;
			basicObjective.penaltyTeamMultiplier = 10;
			scorePlayerGamePage = NovaEnums.GameOnScoreDisPlay.TEAM;
			v.playTillEnd = true;
			v.LoadPlayersAndDeck (4, NovaDecks.DeckFullTwentyEight, NovaDecks.PointsTwentyEight);
			v.allGameObjPoints.Add (150);
			v.LoadRoundPointsAndHands (0, 0, 0, 0);
			bidding.LoadBidDetail (NovaBid.BidDefination.POINTS, NovaBid.BidIsFor.TEAM,0,14, NovaBid.BidSubsequentPlayers.HIGHER,28);
			bidding.exceedBidResults = new List<NovaBid.MoreThanBidOutcome>{NovaBid.MoreThanBidOutcome.EXTRA_POINTS};
			rndDistStl = NovaEnums.CardsDistStyle.CDS_44;
			rndDistAdn = NovaEnums.CardsDistBreaks.PLAYER_BREAK;
			rndImpStopCards = 16;
			dealerMaster.firstRndDelr = NovaEnums.FirstDealer.RANDOM;
			dealerMaster.firstRndMstr = NovaEnums.FirstMaster.DEALER_NEXT;
			dealerMaster.chngRndDelr = NovaEnums.RoundDealerChange.NEXT_PLAYER_ALWAYS;
			dealerMaster.chngRndMstr = NovaEnums.RoundMasterChange.NEXT_PLAYER_ALWAYS;
			trmpSel = NovaEnums.TrumpSelection.RULER_4_CARDS;
			roundOverProto = 3;
			rndOvrPlClms = new List<NovaEnums.RoundOverCell>{NovaEnums.RoundOverCell.BID_POINTS};
			rndOvrTmClms = new List<NovaEnums.RoundOverCell> {NovaEnums.RoundOverCell.BID_POINTS, NovaEnums.RoundOverCell.BONUS_PENALTY, NovaEnums.RoundOverCell.POINTS_TOTAL};
		}else if(gameType == GamesDatabase.GameType.DURAK){
			primObjective = NovaEnums.PrimaryObjective.POINTS;
			isPrimeObjectiveEarn = false;
		}
		// Runs after every branch, including when no branch matched, so each game's variant is
		// finished the same way.
		v.FinalDefaultPrep ();
	}


	/// <summary>
	/// Call this before reading PrimaryGames or SecondaryGames; until then both lists are empty.
	/// </summary>
	public static void LoadNovaStatics(){
		if (isLoaded) {
			return;
		}


		// A NONE bundle leaves PrimaryGames empty, and then every game in AllGames becomes
		// secondary.
		if (LCardsSetup.gameTypeBundle != GamesDatabase.GameType.NONE) {
			PrimaryGames.Add(LCardsSetup.gameTypeBundle);
		}

		// Example: with bundle HOKM, PrimaryGames is {HOKM} and SecondaryGames ends as SPADES,
		// CALL_BREAK, DEHLA, TARNEEB. If the bundle is a type outside AllGames, such as HEARTS,
		// nothing is taken out and all five stay secondary.
		SecondaryGames.AddRange (AllGames);
		foreach (GamesDatabase.GameType g in PrimaryGames) {
			// List.Remove takes out only the first match and returns false when nothing matches,
			// so removal relies on AllGames holding no duplicates.
			if(SecondaryGames.Contains(g)) {
				SecondaryGames.Remove(g);
			}

		}
		// Set only after both lists are built, so a call that fails partway can run again.
		isLoaded = true;
	}

}
