/*
 * Builds and shows a scrolling rules popup for the card game being played. Show loads the
 * AlertRulesPrefab from Resources, places it under the caller and records it in curInstance, so
 * only one copy can be open at a time. When Unity then runs Start, the popup logs an analytics
 * event, makes sure it is registered, applies the base theme, notifies player stats and fills the
 * scroll area. The text is built by cloning two prototype Text objects once per section, so each
 * game type's sections appear in the order they are cloned. DismissMe, reached through actClose,
 * tears the popup down and clears curInstance so Show can open a new one.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertRules : LCAlertBase
{
	// Constants
	private static string sceneName = "AlertRules";
	/// <summary>
	/// Action name passed with the popup analytics category when Start logs its event.
	/// </summary>
	private static string eventAction = "Rules";

	// Singleton
	private static AlertRules curInstance;

	// Parameters
	public Transform rulesScrollContent;
	/// <summary>
	/// Template for section headings. It is cloned once per section and hidden at the end of
	/// ConfigureRulesText.
	/// </summary>
	public Text titleProto;
	/// <summary>
	/// Template for section bodies, cloned and hidden the same way as titleProto.
	/// </summary>
	public Text detailProto;

	// MARK: - Static
	//

	public static void Show(MonoBehaviour sentBy)
	{
		// A second Show while a popup is open only logs a debug line and returns, so the caller
		// gets no new popup.
		if (curInstance != null) {
			LCLog.Debug(sceneName + " Screen is already visible");
			return; // Dont try to create a new one
		}
		// Load returns null if nothing exists at this Resources path, and the "as" cast gives null
		// if the asset is not a GameObject.
		GameObject rulesPopUp = Resources.Load ("LCGAlerts/AlertRulesPrefab") as GameObject;

		// worldPositionStays is false, so the prefab keeps its own local position, rotation and
		// scale relative to the sender's transform instead of being moved to keep its world pose.
		GameObject ruleitMask = Instantiate(rulesPopUp, sentBy.transform, false);
		// The instance is registered here, before Unity calls its Start, so an immediate second
		// Show is already blocked. sender is a field of the base class and records who opened the
		// popup.
		curInstance = ruleitMask.GetComponent<AlertRules>();
		curInstance.sender = sentBy;
	}

	/// <summary>
	/// Does nothing when no popup is registered. Otherwise it runs the base class teardown and then
	/// clears curInstance so a later Show can create a new popup.
	/// </summary>
	public static void DismissMe() {
		if (curInstance != null) {
			curInstance.DismissMeBasics();
			curInstance = null;
		}
	}

	// MARK: - Monobehaviour
	//

	private void Start()
	{
		// Logged on every Start, before the instance registers itself.
		LCAnalytics.Event (LCAnalytics.catPopUp, eventAction, "Start", LCAlerts.startValue());

		// Show has normally already set curInstance to this popup. The check also lets an instance
		// that was created some other way register itself, but it never replaces a popup that is
		// already registered.
		if (curInstance == null) {
			curInstance = this;
		}

		// Runs before ConfigureRulesText. Any styling it gives the prototype Text objects is
		// therefore copied into every section clone made afterwards.
		this.ApplyBaseTheme ();

		// Runs once per popup start, so opening the rules twice counts twice.
		LCPlayerStats.TapRules ();

		// Built last, after theming, so the section clones copy the prototypes as they stand at
		// that point.
		this.ConfigureRulesText ();
	}

	// MARK: - Actions
	//

	public void actClose() {
		// Goes through the static DismissMe so that curInstance is cleared as well as the popup
		// being removed.
		DismissMe ();
	}

	// MARK: - Private Methods
	//

	private void ConfigureRulesText() {

		// Picks the rule set to show from the game type currently set on Game.
		GamesDatabase.GameType gameType = Game.gameType;
		// Before any game is picked (the landing page), the rules are those of the app's own game.
		if (gameType == GamesDatabase.GameType.NONE) {
			// For example, while Game.gameType is still NONE, a build whose gameTypeBundle is
			// SPADES shows the Spades rules.
			gameType = LCardsSetup.gameTypeBundle;
		}

		// Each branch clones a title and then a detail for every section. Because every clone is
		// added as the last child of rulesScrollContent, the order of these calls is the order
		// readers see. HOKM has four sections.
		if (gameType == GamesDatabase.GameType.HOKM) {
			// Title
			Text txtTitle0 = Instantiate(titleProto, rulesScrollContent);
			txtTitle0.text = "Few Facts";

			// Detail
			Text txtDetail0 = Instantiate(detailProto, rulesScrollContent);
			// The body text is hard-coded English, and the "\n\n" sequences separate paragraphs
			// inside a single Text component.
			txtDetail0.text = "Hokm literally means \"command, order\" but in card game jargon, it's Persian for trump suit. Hokm is a trick taking card game most popular in Middle East. .\n\n" +
			"At the beginning of each hand, one of the players becomes Hâkem. Hâkem literally means \"ruler, governor\" and in card game jargon, it refers to a player having certain privileges in the game. Hakem declares what suit will be trump and leads to the first trick of the round.";

			// Title
			Text txtTitle1 = Instantiate(titleProto, rulesScrollContent, false);
			// From here on the branches pass false explicitly. The result is the same as the
			// two-argument form above.
			txtTitle1.text = "Hâkem, Dealer & Trump";

			// Detail
			Text txtDetail1 = Instantiate(detailProto, rulesScrollContent, false);
			txtDetail1.text = "One of the players flips one card to each player anticlockwise. The first player to take an Ace becomes Hâkem. " +
				"The player to the left of Hâkem, who is from the opposite team, becomes dealer. \n\nOpposite players are partners.\n\n" +
				"Hâkem must choose and declare the trump suit on the basis of his own first 5 cards. ";

			// Title
			Text txtTitle2 = Instantiate(titleProto, rulesScrollContent, false);
			txtTitle2.text = "Game Play";

			// Detail
			Text txtDetail2 = Instantiate(detailProto, rulesScrollContent, false);
			txtDetail2.text = "Hâkem leads to the first trick. Each player in turn must follow suit. If a player holds no cards of the suit led, " +
				"that player may play any card (including any trump card). \n\n" +
				"The highest card in the trump suit always wins the trick. If no trump cards are played, the trick goes to the highest card of the suit led. \n\n" +
				"The winner of a trick leads to the next.";

			// Title
			Text txtTitle3 = Instantiate(titleProto, rulesScrollContent, false);
			txtTitle3.text = "Scoring";

			// Detail
			Text txtDetail3 = Instantiate(detailProto, rulesScrollContent, false);
			// This text only describes the scoring. Nothing in this class computes scores.
			txtDetail3.text = "- The first team to take 7 tricks wins the hand and scores 1 point.\n" +
				"- If the Hâkem's team wins the hand by taking the first 7 tricks, the other team having taken none, they win 2 points instead of 1. \n" +
				"- If the Hâkem's opponents win by taking the first 7 tricks, they win 3 points instead of 1.\n" +
				"- The first team to reach 7 points wins the game.\n" +
				"- If the Hâkem's team won the hand, the Hâkem retains the rank, and the same dealer deals again. \n" +
				"- If the other team wins, the turn to deal passes to the right: the previous Hâkem deals and the player to his right becomes Hâkem for the following hand.";


		}
		//tarneeb
		else if (gameType == GamesDatabase.GameType.TARNEEB) {
			// Title
			Text txtTitle0 = Instantiate(titleProto, rulesScrollContent, false);
			// TARNEEB shows five sections, numbered 0 to 4, in the same title-then-detail order.
			txtTitle0.text = "Few Facts";

			// Detail
			Text txtDetail0 = Instantiate(detailProto, rulesScrollContent, false);
			txtDetail0.text = "Tarneeb is Arabic word literally meaning 'trump' is a trick-taking card game played with four players & bidding. Its popular in various middle eastern countries, most notably in the countries of the Levant and also in Tanzania possibly having originated in Lebanon.";


			// Title
			Text txtTitle1 = Instantiate(titleProto, rulesScrollContent, false);
			txtTitle1.text = "Players, Cards & Deal";

			// Detail
			Text txtDetail1 = Instantiate(detailProto, rulesScrollContent, false);
			txtDetail1.text = "There are four players in fixed partnerships, partners facing each other. A standard international 52-card pack is used, the cards in each suit ranking from high to low: A-K-Q-J-10-9-8-7-6-5-4-3-2.\n\n" +
				"The game is normally played counter-clockwise.\n\n" +
				" The first dealer is chosen randomly. After each round, deal passes to the right player. Cards are dealt one at a time so that everyone has 13 cards.";


			// Title
			Text txtTitle2 = Instantiate(titleProto, rulesScrollContent, false);
			txtTitle2.text = "Bidding";

			// Detail
			Text txtDetail2 = Instantiate(detailProto, rulesScrollContent, false);
			txtDetail2.text = "The bidding begins with the player to dealer's right and continues counterclockwise.\n\n" +
				"The bids are numbers, representing the number of tricks that the bidder's team undertakes to win. The lowest bid is 7 and the highest is 13. Each bid must be higher than the last.\n\n" +
				"A player who does not wish to bid at their turn can pass. Once you have passed you drop out of the bidding - you cannot bid again on a later turn.\n\n" +
				"If all four players pass on their first turn to speak, the hand is thrown in and redealt by the same dealer otherwise the bidding continues around the table as many times as necessary until all players but one have passed. The final bidder (Highest Bid) then announces the trump suit (tarneeb) and leads to the first trick.";


			// Title
			Text txtTitle3 = Instantiate(titleProto, rulesScrollContent, false);
			txtTitle3.text = "Game Play";

			// Detail
			Text txtDetail3 = Instantiate(detailProto, rulesScrollContent, false);
			txtDetail3.text = "The player who won the bidding leads to the first trick, and thereafter the winner of each trick leads to the subsequent trick. Players must follow suit if they can. Those unable to follow suit may play any card.\n\n" +
				"Each trick is won by the highest trump in it, or by the highest card of the suit led if it contains no trumps.";


			// Title
			Text txtTitle4 = Instantiate(titleProto, rulesScrollContent, false);
			txtTitle4.text = "Scoring";

			// Detail
			Text txtDetail4 = Instantiate(detailProto, rulesScrollContent, false);
			// Each line of this string ends in "\n", and "\n" on its own adds a blank line between
			// the paragraphs.
			txtDetail4.text = "The bidder's team tries to take at least as many tricks as they bid. If their bid is less than 13 and succeed, they score the number of tricks they won, and the other team scores nothing. If the bidding team takes fewer tricks than they bid, they lose the amount of their bid, and the other team scores the number of tricks they won.\n" +
				"\n" +
				"Winning all 13 tricks is called kaboot. If the bid was less than 13, kaboot brings a bonus of 3 points, so 16 points in total instead of 13.\n" +
				"\n" +
				"If a team bids 13 tricks and wins them all, they score 26 points. If they lose any tricks, they score -16 and the other team scores double the number the tricks that they win.\n\n" +
				"Further hands are played until one team achieves a cumulative score of target points or more (Target Points: 31, 41 or 61) and wins the game.";
		}
		//Call Break
		else if(gameType == GamesDatabase.GameType.CALL_BREAK)
		{
		    // Title
		    Text txtTitle0 = Instantiate(titleProto, rulesScrollContent, false);
		    // CALL_BREAK has five sections, with the same structure as TARNEEB.
		    txtTitle0.text = "Few Facts";

		    // Detail
		    Text txtDetail0 = Instantiate(detailProto, rulesScrollContent, false);
		    txtDetail0.text = "Call break is Strategic trick-based card game popular in Nepal & India very similar to Spades but without teams";


		    // Title
		    Text txtTitle1 = Instantiate(titleProto, rulesScrollContent, false);
		    txtTitle1.text = "Players, Cards, Trump & Deal";

		    // Detail
		    Text txtDetail1 = Instantiate(detailProto, rulesScrollContent, false);
		    txtDetail1.text = "There are four players with no partnership. A standard international 52-card pack is used, the cards in each suit ranking from high to low: A-K-Q-J-10-9-8-7-6-5-4-3-2.\n\n" +
		        "The game is normally played counter-clockwise.\n\n" +
		        " The first dealer is chosen randomly. After each round, deal passes to the right player. Cards are dealt one at a time so that everyone has 13 cards. Spades is predefined trump and players can't declare any other suit as trump.";

		    // Title
		    Text txtTitle2 = Instantiate(titleProto, rulesScrollContent, false);
		    txtTitle2.text = "The Call";

		    // Detail
		    Text txtDetail2 = Instantiate(detailProto, rulesScrollContent, false);
		    txtDetail2.text = "The call (i.e. bid) begins with the player to dealer's right and continues counterclockwise.\n\n" +
		        "The calls are numbers, representing the number of tricks that the caller undertakes to win. The lowest call is 1 and the highest is 12. Every player must call atleast 1.\n\n" +
		        "Objective is to make minimum hands (i.e tricks) equivalent to the call";


		    // Title
		    Text txtTitle3 = Instantiate(titleProto, rulesScrollContent, false);
		    txtTitle3.text = "Game Play";

		    // Detail
		    Text txtDetail3 = Instantiate(detailProto, rulesScrollContent, false);
		    txtDetail3.text = "The player to dealer's right leads to the first trick, and thereafter the winner of each trick leads to the subsequent trick. Players must follow suit and play a card higher than current winning card of trick if they can. Those unable to follow suit will have to play trump card (Spades) if they have any which can win the trick. If trump card with player too can't win the trick, he/she can play card of any suit or trump is so desires\n\n" +
		        "Each trick is won by the highest trump in it, or by the highest card of the suit led if it contains no trumps.";


		    // Title
		    Text txtTitle4 = Instantiate(titleProto, rulesScrollContent, false);
		    txtTitle4.text = "Scoring";

		    // Detail
		    Text txtDetail4 = Instantiate(detailProto, rulesScrollContent, false);
		    // The worked examples in this text (a call of 5 with 7 tricks won gives 5.2) are for
		    // display only and are not calculated here.
		    txtDetail4.text = "All Players tries to take at least as many hands as they call (bid). If player takes fewer tricks than they call, they lose the amount of their call. \n" +
		        "\n" +
		        "If player takes tricks more than or equal to the call, they get points equivalent to call + 0.1 points for every extra captured hands.\n" +
		        "\n" +
		        "e.g If call is 4 and hands scored are 3, player looses 4.0 points. If call is 5 and tricks won are 5, player gets 5.0 points. If call is 5 and hands won are 7, player gets 5.2 points. \n\n" +
		        "Player with highest points at the end of 5 Rounds wins the game";
		}
		//Dehla Pakad
		else if(gameType == GamesDatabase.GameType.DEHLA)
		{
		    // Title
		    Text txtTitle0 = Instantiate(titleProto, rulesScrollContent, false);
		    // DEHLA has four sections, the same count as HOKM.
		    txtTitle0.text = "Few Facts";

		    // Detail
		    Text txtDetail0 = Instantiate(detailProto, rulesScrollContent, false);
		    // The string is joined with "+" but there is no separator between the first sentence
		    // and the next part, so they run together in the displayed text.
		    txtDetail0.text = "“Dehla Pakad” (Hindi for “Collect the tens”) is a 4 player trick taking card game widely played in India." +
		        "We don't knows when it started what we do know is\n" +
		        "- Its Exciting & very addictive\n" +
		        "- Requires lot of strategy and understanding with your partner, since you cant cheat here. You are on your own.\n" +
		        "- And its ‘Desi’.";

		    // Title
		    Text txtTitle1 = Instantiate(titleProto, rulesScrollContent, false);
		    txtTitle1.text = "Aim";

		    // Detail
		    Text txtDetail1 = Instantiate(detailProto, rulesScrollContent, false);
		    txtDetail1.text = "- Either take more than two 10s out of four in your hand\n" +
		        "- or Take two 10s out of four and make more than seven hands.\n" +
		        "- Remember if you haven't scored 10s in your hand, than you cant win no matter how many hands you score";

		    // Title
		    Text txtTitle2 = Instantiate(titleProto, rulesScrollContent, false);
		    txtTitle2.text = "Play, Trump & Scoring";

		    // Detail
		    Text txtDetail2 = Instantiate(detailProto, rulesScrollContent, false);
		    // Here "+" starts each continuation line, which only changes the layout of the source.
		    // The joined string is the same as with a trailing "+".
		    txtDetail2.text = "Standard 52 cards deck is used to play this game. Dealer is chosen randomly "
		        + "to start the game and play is AntiClokcwise. At the beginning of each round, 13 cards are distributed to each player in three rounds where 5 cards are distributed in first round and 4 cards each in two following rounds. \n\n"
		        
		        + "Trump is not decided in the beginning of the game but a trump is decided is during the game and it could be anyone from the four players who can declare the trump. Suppose player A and C are in team X and B and D are in team Y. Now during the game suppose player A plays a card from hearts and player B doesn’t have a card from hearts, player B will play a card from some other suit and whatever suit player B plays, becomes the trump for that game.";


		    // Title
		    Text txtTitle3 = Instantiate(titleProto, rulesScrollContent, false);
		    txtTitle3.text = "Scoring";

		    // Detail
		    Text txtDetail3 = Instantiate(detailProto, rulesScrollContent, false);
		    txtDetail3.text = "Scoring is known to be different in different places and thr is no standard. In our version scoring goes like this\n" +
		        "\n" +
		        "- Every 10 captured will give 10 points to a player if they win. Loosing team wont get any points\n" +
		        "- Taking all 10s is a KOT and will give 40 bonus points to the winning team\n" +
		        "- Game will be over if any team reached 150+ points total";
		}
		//Spades
		else if(gameType == GamesDatabase.GameType.SPADES)
		{
		    // Title
		    Text txtTitle0 = Instantiate(titleProto, rulesScrollContent, false);
		    // SPADES has five sections. If the game type matches none of these branches, no
		    // sections are added at all.
		    txtTitle0.text = "Few Facts";

		    // Detail
		    Text txtDetail0 = Instantiate(detailProto, rulesScrollContent, false);
		    txtDetail0.text = "Spades is a trick-taking card game originated in USA in the 1930s however at present it's popular worldwide.";

		    // Title
		    Text txtTitle1 = Instantiate(titleProto, rulesScrollContent, false);
		    txtTitle1.text = "Game Setup";

		    // Detail
		    Text txtDetail1 = Instantiate(detailProto, rulesScrollContent, false);
		    txtDetail1.text = "Players >> It's usually played with 4-players in fixed partnership. \n" +
		        "Deck >> Standard 52-cards deck is used. Card ranking Highest to lowest> A, K, Q, J, 10, 9, 8, 7, 6, 5, 4, 3, 2\n" +
		        "Trump >> Spades is always trump.\n" +
		        "Objective >> To score 500 points by bidding & winning bids.\n" +
		        "Play direction >> Game is played in clockwise direction.";

		    // Title
		    Text txtTitle2 = Instantiate(titleProto, rulesScrollContent, false);
		    txtTitle2.text = "Dealer & Bidding";

		    // Detail
		    Text txtDetail2 = Instantiate(detailProto, rulesScrollContent, false);
		    txtDetail2.text = "First dealer is chosen randomly and thereafter the deal passes to the dealer's left after each round. Cards are distributed starting with dealers left so that every player has 13 cards. After deal, each player bids the number of tricks they expect to take. The player to the left of the dealer starts the bidding and bidding continues in clockwise direction, ending with the dealer.\n\n" +
		        "'Nil' & 'Blind Nil' Bid >> A bid of '0 is called 'nil'. A player can choose to bid '0' without looking at cards and its called 'Blind Nil'. These bids give partnership a bonus if met otherwise it penalize them. Both bonus points earned & Penalty in 'Blind nil' is double as compared to 'nil'.";

		    // Title
		    Text txtTitle3 = Instantiate(titleProto, rulesScrollContent, false);
		    txtTitle3.text = "Game Play";

		    // Detail
		    Text txtDetail3 = Instantiate(detailProto, rulesScrollContent, false);
		    txtDetail3.text = "Each player plays 1 card in each trick (Total trick : 13 per round). The player on the dealer's left makes the opening lead by playing a single card of their choice (Except : Spades). Other players play subsequent card of their choice for trick in clockwise. They must follow suit, if they can, otherwise they may play any card, including a trump.\n\n" +
		        "Breaking Spades >> Players can't lead a trick with spades unless its played in another trick to win it by trump or player has nothing else left.";


		    // Title
		    Text txtTitle4 = Instantiate(titleProto, rulesScrollContent, false);
		    txtTitle4.text = "Scoring";

		    // Detail
		    Text txtDetail4 = Instantiate(detailProto, rulesScrollContent, false);
		    // The formula and the 131-point example are shown to the player as text and are not
		    // computed by this class.
		    txtDetail4.text = "Round is played till final trick. If atleast bid is scored as a team points scored are 10 multiplied by bid. If 'nil' bid is won, team scores additional 100 points or looses 100 points if lost. If 'blind nil' bid is won, team scores additional 200 points or looses 200 points if lost.\n" +
		        "\n" +
		        "Total Points scored = (10 * (+1/-1 for won/lost bid) * (Total team bid)) + (Extra Hands) + (+X/-X for won/lost 'nil bid') - (sandbagging penalty)\n" +
		        "\n" +
		        "e.g 1. If player X bid 3, partner Y bids nil. If hands made by X are 4 and Y is 0.\n" +
		        "Total points = 30 (Bid) + 1 (Extra hands) + 100 (Nil bonus) = 131\n\n" +
		        "Sandbagging Rules >> Collecting hands more than bid is called sandbagging. Every 10 extra hands during gameplay penalize 100 points";
		}

		// Added after whichever branch ran, including when none did, so the list always ends with
		// this credit line. It is also the only content when the game type matches no branch.
		Text txtDetail = Instantiate(detailProto, rulesScrollContent, false);
		txtDetail.text = "\n\nInfo Source: cardstudio.example, pagat.com & wikipedia";

		// The prototypes are hidden only after all clones exist. A clone copies the active state
		// of its prototype, so hiding them first would make every section invisible.
		titleProto.gameObject.SetActive (false);
		detailProto.gameObject.SetActive (false);
	}
}
