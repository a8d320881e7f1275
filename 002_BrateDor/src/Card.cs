/*
 * Models one on-screen playing card: it derives suit, in-suit index and points from a flat deck
 * index, picks the face, back or blank sprite, and computes target position, rotation and scale
 * for each stage of play. Each Anim method advances one frame per call, lerping the transform
 * toward its target and returning true once the card has arrived. The G2 variants keep a stage
 * number in a public step field so the card can turn edge-on before its face changes, and nothing
 * in this class sets those fields back to 0. Layout values use a 1200 by 800 space shifted by half
 * its size, so the origin is the centre.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Expects an Image component on the same GameObject, because every sprite and tint change writes
/// through GetComponent&lt;Image&gt;().
/// </summary>
public class Card : MonoBehaviour {

	/// <summary>
	/// NONE and INVISIBLE both fall to the default branch of ChangeCardVisibility and show the
	/// blank sprite.
	/// </summary>
	public enum Visibility {
		NONE,
		INVISIBLE, //Invisible cards may occupy some space, but are by themselves, invisible
		BACK, //Back facing cards occupy space, and are visible from back (ofcourse :P)
		FRONT, //Front facing cards occupy space, and are visible from front
	}

	/// <summary>
	/// Starts at NONE, the enum's zero value, so the first request for any other state always
	/// assigns a sprite.
	/// </summary>
	private Visibility curVisibility;

	public Suit.Color suit;
	/// <summary>
	/// Index of the card inside its suit's list in the current variant's deckCards; the value used
	/// for the face and for points is imgVal.
	/// </summary>
	public int gameVal;
	/// <summary>
	/// Looked up with imgVal as a string key; a miss sets it to 0 because TryGetValue writes the
	/// default, while a suit with no table leaves it untouched.
	/// </summary>
	public int pointsVal;
	public int cleanDeckIndex;
	public ParticleSystem flashEffect1, flashEffect2;
	/// <summary>
	/// Sort key of suit ordinal times 100 plus gameVal, so a card with suit ordinal 2 and gameVal 5
	/// gets 205 and suits never overlap while gameVal stays under 100.
	/// </summary>
	public int posVal;

	/// <summary>
	/// Read from deckCards[suit][gameVal]; it keys both the theme's face sprite and the points
	/// lookup.
	/// </summary>
	public int imgVal;

	/// <summary>
	/// Holder of the card; the hand, trump selection and move layouts all read its seat from
	/// uiPosition.
	/// </summary>
	public Player playerRef;
	/// <summary>
	/// Player who took the card; the won-hand and point-card layouts use this player's team.
	/// </summary>
	public Player playerWonRef;

	public int xiIndex;

	public int xiOthersHigh;
	public int xiOthersLow;

	/// <summary>
	/// The back and blank sprites are static, loaded on first use and shared by every card, while
	/// imgFront is cached per card because each face differs.
	/// </summary>
	public static Sprite imgInvisible;
	private Sprite imgFront;
	public static Sprite imgBack;

    /// <summary>
    /// Each hand a team has already won shifts the next pile by 24 units along that team's edge.
    /// </summary>
    private const float xSpacingHands = 24,
        ySpacingHands = 24;
    /// <summary>
    /// Point cards get wider spacing than hand piles so their faces stay readable side by side.
    /// </summary>
    private const float xSpacingPointCards = 48,
        ySpacingPointCards = 32;

	/// <summary>
	/// Each animation keeps its own accumulator, used as the lerp factor and reset to 0 when the
	/// target is reached; the paired step field holds the G2 stage.
	/// </summary>
	private float timeAnimTrumpSelection = 0;
	public int distributeStepTrumpSel = 0;

	private float timeAnimDistribute = 0;
	public int distributeStepRound = 0;

	private float timeAnimMove = 0;

	private float timeAnimHandMade = 0;
	public int distributeStepHandMade;

	private float timeAnimPointCardMade = 0;
	public int distributeStepPointCardMade;

	/// <summary>
	/// Maps a flat deck index onto a suit and in-suit index, taking the deck as a Clubs block, then
	/// Spades, Hearts and Diamonds, each sized by the current variant's deckCards count. With 8
	/// cards per suit, i = 19 is past 16 but below 24, so the suit is Hearts and gameVal is 19 - 16
	/// = 3. An index past the total leaves suit and gameVal as they were.
	/// </summary>
	public void LoadCardDataAndGraphics(int i) {
		cleanDeckIndex = i;

		int cardsPerSuitG3Clubs = Game.novaSystem.curVariant.deckCards [Suit.Color.Clubs].Count;
		int cardsPerSuitG3Spades = Game.novaSystem.curVariant.deckCards [Suit.Color.Spades].Count;
		int cardsPerSuitG3Hearts = Game.novaSystem.curVariant.deckCards [Suit.Color.Hearts].Count;
		int cardsPerSuitG3Dias = Game.novaSystem.curVariant.deckCards [Suit.Color.Diamonds].Count;

		if (i < cardsPerSuitG3Clubs) {
			suit = Suit.Color.Clubs;
			gameVal = i;
		} else if (i < cardsPerSuitG3Clubs + cardsPerSuitG3Spades) {
			suit = Suit.Color.Spades;
			gameVal = i - cardsPerSuitG3Clubs;
		} else if (i < cardsPerSuitG3Clubs+cardsPerSuitG3Spades+cardsPerSuitG3Hearts) {
			suit = Suit.Color.Hearts;
			gameVal = i - cardsPerSuitG3Clubs-cardsPerSuitG3Spades;
		} else if (i < cardsPerSuitG3Clubs + cardsPerSuitG3Spades + cardsPerSuitG3Hearts + cardsPerSuitG3Dias) {
			suit = Suit.Color.Diamonds;
			gameVal = i - cardsPerSuitG3Clubs-cardsPerSuitG3Spades-cardsPerSuitG3Hearts;
		}

		imgVal = Game.novaSystem.curVariant.deckCards [suit] [gameVal];

        // A suit with no points table keeps whatever pointsVal already held.
        Dictionary<string, int> suitPointsDic = null;
        Game.novaSystem.curVariant.deckPoints.TryGetValue(suit, out suitPointsDic);
        if (suitPointsDic != null)
        {
            suitPointsDic.TryGetValue(imgVal.ToString(), out pointsVal);
        }

		posVal = (int)suit * 100 + gameVal;

		// Starts face down; ChangeCardVisibility turns this into FRONT when the debug flag for
		// opponents' cards is on.
		ChangeCardVisibility (Visibility.BACK);

		// Registers the card with the current round, so Round.curRound must exist before this is
		// called.
		Round.curRound.cards.Add (this);
	}

	/// <summary>
	/// Asks the theme builder again on each read; ChangeCardVisibility caches the result in
	/// imgFront.
	/// </summary>
	public Sprite imageSprite {
		get {
			return LThemeBuilder.ThCardsFront (suit, imgVal);
		}
	}

	/// <summary>
	/// Tints the Image 70% grey to dim it; alpha stays at 1 here and in RestoreCardTransparency,
	/// which sets plain white so the sprite shows unchanged.
	/// </summary>
	public void ReduceCardTransparency() {
		GetComponent<Image>().color = new Color (0.7f, 0.7f, 0.7f, 1);
	}

	public void RestoreCardTransparency() {
		GetComponent<Image>().color = new Color (1f, 1f, 1f, 1);
	}

	/*
	 * Invisible cards may occupy some space, but are by themselves, invisible
	 * Back facing cards occupy space, and are visible from back (ofcourse :P)
	 * Front facing cards occupy space, and are visible from front
	 **/
	public void ChangeCardVisibility(Visibility newVisibility) {
		ChangeCardVisibility (newVisibility, false);
	}

	/// <summary>
	/// Swaps the sprite only when the state changes or forceSetAgain is true. Forcing also drops
	/// the cached face, so a new theme's face is fetched.
	/// </summary>
	public void ChangeCardVisibility(Visibility newVisibility, bool forceSetAgain) {

		// Done before the comparison, so while the flag is on a BACK request is treated as FRONT
		// and the back sprite is not shown.
		if (LCDebugSetup.showOpponentsCard && (newVisibility == Visibility.BACK))
			newVisibility = Visibility.FRONT;

		if ((curVisibility != newVisibility) || (forceSetAgain)) {
			switch (newVisibility) {
			case Visibility.BACK:
				// If the theme gives no back sprite, the Image keeps its current sprite and the
				// next call tries again.
				if (imgBack == null) {
					imgBack = LThemeBuilder.ThCardsBackSprite ();
				}
				if (imgBack != null) {
					GetComponent<Image>().sprite = imgBack;
				}
				break;
			case Visibility.FRONT:
				if (forceSetAgain)
					imgFront = null;
				if (imgFront == null) {
					imgFront = imageSprite;
				}
				if (imgFront != null) {
					GetComponent<Image>().sprite = imgFront;
				}
				break;
			default:
				if (imgInvisible == null) {
					imgInvisible = Resources.Load<Sprite> ("CardsBack/cardback_blank");
				}
				if (imgInvisible != null) {
					GetComponent<Image>().sprite = imgInvisible;
				}
				break;
			}
			// Recorded even when no sprite could be loaded, so a repeat request for the same state
			// does nothing unless forced.
			curVisibility = newVisibility;
		}
	}

    /// <summary>
    /// For a human holder, true once the card sits more than 70 units away from its hand slot; the
    /// axis and sign depend on the seat. A bottom slot at y -300 passes once y exceeds -230.
    /// Non-human holders always pass, and an unknown seat never does.
    /// </summary>
    public bool ShouldCurrentPositionMakeMove()
    {
        if (playerRef.isHuman())
        {
            Vector3 curPos = gameObject.transform.localPosition;
            Vector3 refPos = PositionWithPlayer();

            switch (playerRef.uiPosition)
            {
                //bottom
                case 0:
                    return (curPos.y > refPos.y + 70);

                //left
                case 1:
                    return (curPos.x < refPos.x - 70);

                //top
                case 2:
                    return (curPos.y < refPos.y - 70);

                //right
                case 3:
                    return (curPos.x > refPos.x + 70);
                default:
                    break;
            }
        }
        else
        {
            return true;
        }

        return false;
    }

	/// <summary>
	/// NewRound and ReDeal keep the holder and winner; every other clear type detaches the card
	/// from both players.
	/// </summary>
	public void ClearData(GameScreenClearType clearType) {

        if ((clearType == GameScreenClearType.NewRound) || (clearType == GameScreenClearType.ReDeal))
        {
            //Dont clear
        }
        else
        {
            playerRef = null;
            playerWonRef = null;
        }
	}

	/// <summary>
	/// Spot in front of the holder's seat for trump selection, given as fractions of 1200 by 800
	/// and then centred: bottom (600, 280) becomes (0, -120). The top spot sits at 0.65 of the
	/// height when IsAppAdFree returns false and 0.75 otherwise. An unknown seat stays at zero
	/// before centring and ends at (-600, -400).
	/// </summary>
	public Vector3 PositionTrumpSelection() {
        Vector3 newPos = Vector3.zero;
        switch (playerRef.uiPosition)
        {
            //bottom
            case 0:
                newPos = new Vector3(0.5f * 1200, 0.35f * 800);
                break;

            //left
            case 1:
                newPos = new Vector3(0.7f * 1200, 0.55f * 800);
                break;

            //top
            case 2:
                newPos = new Vector3(0.5f * 1200, 800 * (!InAppCons.IsAppAdFree() ? 0.65f : 0.75f));
                break;

            //right
            case 3:
                newPos = new Vector3(0.3f * 1200, 0.55f * 800);
                break;
        }
        newPos = new Vector3(newPos.x - (1200 / 2), newPos.y - (800 / 2), 0f);
        return newPos;
	}

	public Vector3 ScaleTrumpSelection() {
		return ScaleMove;
	}

	/// <summary>
	/// Same angles as RotationWithPlayer, so the card keeps its hand orientation while shown for
	/// trump selection.
	/// </summary>
	public Vector3 RotationTrumpSelection() {
		switch (playerRef.uiPosition) {
		//bottom
		case 0:
			return new Vector3 (0f, 0f, 180f);

		//left
		case 1:
			return new Vector3 (0f, 0f, 270f);

		//top
		case 2:
			return new Vector3 (0f, 0f, 180f);

		//right
		case 3:
			return new Vector3 (0f, 0f, -270f);

		default:
			return Vector3.zero;
		}
	}

    /// <summary>
    /// Cached scale, with -1 meaning not yet computed; after the first read it stays fixed even if
    /// screenRatio changes.
    /// </summary>
    private static float _plrCardScale = -1f;
    /// <summary>
    /// Steps the scale by 0.05 for each 0.1 band of screen ratio: 1.78 falls in the 1.75 band and
    /// gives 1.15, and anything below 1.35 gives 0.9.
    /// </summary>
    private static float PlayerCardScale
    {
        get
        {
            float screenRatio = PlayerUtils.screenRatio;
            if (_plrCardScale < 0)
            {
                if (screenRatio >= 1.85)
                {
                    _plrCardScale = 1.2f;
                }
                else if (screenRatio >= 1.75)
                {
                    _plrCardScale = 1.15f;
                }
                else if (screenRatio >= 1.65)
                {
                    _plrCardScale = 1.1f;
                }
                else if (screenRatio >= 1.55)
                {
                    _plrCardScale = 1.05f;
                }
                else if (screenRatio >= 1.45)
                {
                    _plrCardScale = 1f;
                }
                else if (screenRatio >= 1.35)
                {
                    _plrCardScale = 0.95f;
                }
                else
                {
                    _plrCardScale = 0.9f;
                }
            }
            return _plrCardScale;
        }
    }

	/// <summary>
	/// Spreads the holder's cards evenly from the start point toward the end point by hand index.
	/// Dividing by Count puts the last card one step short of the end point: with 10 cards from x
	/// 200 to 1000, index 3 lands at 200 + 800 * 3 / 10 = 440, centred to -160.
	/// </summary>
	public Vector3 PositionWithPlayer() {
		int index = playerRef.cards.IndexOf(this);

        Vector2 fv = PlayerUtils.StartCardPosition(playerRef);
        Vector2 lv = PlayerUtils.EndCardPosition(playerRef);

        float x = fv.x + (((lv.x - fv.x) * index) / playerRef.cards.Count);
        float y = fv.y + (((lv.y - fv.y) * index) / playerRef.cards.Count);

        Vector3 newPos = new Vector3(x, y, 0f);
        newPos = new Vector3(newPos.x - (1200 / 2), newPos.y - (800 / 2), 0f);
        return newPos;
	}

    /// <summary>
    /// The bottom seat, or every seat while opponents' cards are shown, uses the screen-ratio
    /// scale; other seats get half size.
    /// </summary>
    public Vector3 ScaleWithPlayer()
    {
        if (playerRef.uiPosition == 0 ||
            LCDebugSetup.showOpponentsCard)
        {
            return new Vector3(PlayerCardScale, PlayerCardScale, PlayerCardScale);
        }
        else
        {
            return new Vector3(0.5f, 0.5f, 1f);
        }
    }

	/// <summary>
	/// An unknown seat gets no rotation.
	/// </summary>
	public Vector3 RotationWithPlayer() {
		Vector3 newRot = Vector3.zero;
		switch (playerRef.uiPosition) {
		//bottom
		case 0:
			newRot = new Vector3(0f, 0f, 180f);
			break;

		//left
		case 1:
			newRot = new Vector3(0f, 0f, 270f);
			break;

		//top
		case 2:
			newRot = new Vector3(0f, 0f, 180f);
			break;

		//right
		case 3:
			newRot = new Vector3(0f, 0f, -270f);
			break;
		}
        return newRot;
	}

	/// <summary>
	/// Lays the dealer's pile along a line by deal order in distCardsForward, divided by the
	/// round's total card count so the pile spans the whole deck.
	/// </summary>
	public Vector3 PositionWithDealer() {
		Player curDealer = Round.curRound.dealer;
		int index = Round.curRound.distCardsForward.IndexOf(this);

        Vector2 fv = PlayerUtils.MinDealerCardPosition(curDealer);
        Vector2 lv = PlayerUtils.MaxDealerCardPosition(curDealer);

        float x = fv.x + (((lv.x - fv.x) * index) / Round.curRound.cards.Count);
        float y = fv.y + (((lv.y - fv.y) * index) / Round.curRound.cards.Count);

        Vector3 newPos = new Vector3(x-(1200 / 2), y-(800 / 2), 0f);
		return newPos;
	}

	public Vector3 ScaleWithDealer() {
		return new Vector3(0.6f, 0.6f, 1f);
	}

	/// <summary>
	/// Turns the pile a quarter turn per seat, from 0 at the bottom to 270 at the right.
	/// </summary>
	public Vector3 RotationWithDealer() {
		switch (Round.curRound.dealer.uiPosition) {
		//bottom
		case 0:
			return new Vector3(0f, 0f, 0f);

		//left
		case 1:
			return new Vector3(0f, 0f, 90f);

		//top
		case 2:
			return new Vector3(0f, 0f, 180f);

		//right
		case 3:
			return new Vector3(0f, 0f, 270f);

		default:
			return Vector3.zero;
		}
	}

    /// <summary>
    /// Landing spot for a played card in front of its holder's seat. When IsAppAdFree returns
    /// false, the bottom spot drops by 0.03 of the height and the top by 0.07: the bottom y becomes
    /// 800 * 0.42 = 336, centred to -64.
    /// </summary>
    public Vector3 PositionForMove()
    {
        Vector3 newPos = Vector3.zero;
        switch (playerRef.uiPosition)
        {
            //bottom
            case 0:
                newPos = new Vector3(0.5f * 1200, 800 * (0.45f - (!InAppCons.IsAppAdFree() ? 0.03f : 0f)));
                break;

            //left
            case 1:
                newPos = new Vector3(0.62f * 1200, 0.55f * 800);
                break;

            //top
            case 2:
                newPos = new Vector3(0.5f * 1200, 800 * (0.7f - (!InAppCons.IsAppAdFree() ? 0.07f : 0f)));
                break;

            //right
            case 3:
                newPos = new Vector3(0.38f * 1200, 0.55f * 800);
                break;
        }
        newPos = new Vector3(newPos.x - (1200 / 2), newPos.y - (800 / 2), 0f);
        return newPos;
    }

	/// <summary>
	/// Centre of the board, where the G2 hand and point-card animations gather a card first.
	/// </summary>
	public Vector3 PositionForCenter() {		
		return Vector3.zero;
	}

	/// <summary>
	/// Places a won-hand pile along the winning team's edge, shifted by xSpacingHands or
	/// ySpacingHands for each hand WonHands already counts. Bottom grows right from x 480, top
	/// grows left from 672, left grows up and right grows down. Bottom with 2 hands gives x 528 and
	/// y 232, centred to (-72, -168).
	/// </summary>
	public Vector3 PositionForHand() {
        int hands = playerWonRef.team.WonHands();

		Vector3 newPos = Vector3.zero;
		switch (playerWonRef.team.positionIndex()) {
		//bottom
		case 0:
			newPos = new Vector3(480f + xSpacingHands * hands, 232f);
			break;

		//left
		case 1:
			newPos = new Vector3(0.84f * 1200, 0.3f * 800 + ySpacingHands * hands);
			break;

		//top
		case 2:
			newPos = new Vector3(672f - xSpacingHands * hands, 800 * (!InAppCons.IsAppAdFree() ? 0.76f : 0.81f));
			break;

		//right
		case 3:
			newPos = new Vector3(192f, 520f - ySpacingHands * hands);
			break;
		}
        newPos = new Vector3(newPos.x - (1200 / 2), newPos.y - (800 / 2), 0f);
        return newPos;
	}

    /// <summary>
    /// Same layout idea, using this card's index among the team's point cards and the 48 or 32
    /// spacing; bottom index 1 gives x 912 - 48 = 864, centred to 264.
    /// </summary>
    public Vector3 PositionForPointCards()
    {
        int handsPC = playerWonRef.team.WonPointCardIndex(this);

        Vector3 newPos = Vector3.zero;
        switch (playerWonRef.team.positionIndex())
        {
            //bottom
            case 0:
                newPos = new Vector3(912f - xSpacingPointCards * handsPC, 232f);
                break;

            //left
            case 1:
                newPos = new Vector3(0.84f * 1200, 608f - ySpacingPointCards * handsPC);
                break;

            //top
            case 2:
                newPos = new Vector3(336f + xSpacingPointCards * handsPC, 648f);
                break;

            //right
            case 3:
                newPos = new Vector3(0.21f * 1200, 232f + ySpacingPointCards * handsPC);
                break;
        }
        newPos = new Vector3(newPos.x - (1200 / 2), newPos.y - (800 / 2), 0f);
        return newPos;
    }

    /// <summary>
    /// Bottom and top point cards lie turned a quarter turn; side seats and any other value keep
    /// them upright.
    /// </summary>
    public Vector3 RotationPointCards
    {
        get
        {
            switch (playerWonRef.team.positionIndex())
            {
                //bottom
                case 0:
                    return new Vector3(0f, 0f, 90f);

                //left
                case 1:
                    return new Vector3(0f, 0f, 0f);

                //top
                case 2:
                    return new Vector3(0f, 0f, -90f);

                //right
                case 3:
                    return new Vector3(0f, 0f, 0f);
            }

            return new Vector3(0f, 0f, 0);
        }
    }

    /// <summary>
    /// The accumulator grows by frame time times the configured speed and serves as the lerp
    /// factor, so each frame covers a growing share of the remaining distance. On arrival the card
    /// snaps exactly onto its target, takes its deal-order sibling index and turns face up.
    /// </summary>
    public bool AnimTrumpSelection()
    {
        Vector3 xPos;
        Quaternion xRot;
        Vector3 xScale;

        xPos = PositionTrumpSelection();
        xRot = Quaternion.Euler(RotationTrumpSelection());
        xScale = ScaleTrumpSelection();

        timeAnimTrumpSelection += Time.deltaTime * CardApp.animSpeedTrumpSelection();
        if (areVectorsClose(transform.localPosition, xPos))
        {
            AnimationV2Finish(xPos, xRot, xScale);
            timeAnimTrumpSelection = 0;

            int index = Round.curRound.distCardsForward.IndexOf(this);
            LCLog.Debug("AnimTrumpSelection(): Finish: Pl: " + playerRef.index + " Card: " + index);
            gameObject.transform.SetSiblingIndex(index);
            ChangeCardVisibility(Visibility.FRONT);

            return true;
        }
        else
        {
            AnimationV2Step(xPos, xRot, xScale, timeAnimTrumpSelection);
            return false;
        }
    }

    /// <summary>
    /// Stage 0 travels to the spot, stage 1 turns y to 90 so the card is edge-on and only then
    /// shows the face, hiding the swap, stage 2 turns back to the final angle, and stage 3 reports
    /// done. The speed call receives the stage, so each stage can run at its own rate.
    /// </summary>
    public bool AnimTrumpSelectionG2()
    {
        Vector3 xPos;
        Quaternion xRot;
        Vector3 xScale;

        xPos = PositionTrumpSelection();
        xRot = Quaternion.Euler(RotationTrumpSelection());
        xScale = ScaleTrumpSelection();

        timeAnimTrumpSelection += Time.deltaTime * CardApp.animSpeedTrumpSelection(distributeStepTrumpSel);
        if (distributeStepTrumpSel == 0)
        {
            if (areVectorsClose(transform.localPosition, xPos))
            {
                AnimationV2Finish(xPos, xRot, xScale);
                timeAnimTrumpSelection = 0;

                int index = Round.curRound.distCardsForward.IndexOf(this);
                LCLog.Debug("AnimTrumpSelection(): Finish: Pl: " + playerRef.index + " Card: " + index);
                gameObject.transform.SetSiblingIndex(index);
                distributeStepTrumpSel = 1;
            }
            else
            {
                AnimationV2Step(xPos, xRot, xScale, timeAnimTrumpSelection);
            }
        }
        else if (distributeStepTrumpSel == 1)
        {
            Vector3 eulerAngle = xRot.eulerAngles;
            Vector3 tempRot = new Vector3(eulerAngle.x, 90, eulerAngle.z);
            if (areVectorsClose(transform.localRotation.eulerAngles, tempRot))
            {
                AnimationV2Finish(xPos, Quaternion.Euler(tempRot), xScale);
                timeAnimTrumpSelection = 0;
                distributeStepTrumpSel = 2;
                ChangeCardVisibility(Visibility.FRONT);
            }
            else
            {
                AnimationV2Step(xPos, Quaternion.Euler(tempRot), xScale, timeAnimTrumpSelection);
            }
        }
        else if (distributeStepTrumpSel == 2)
        {
            Vector3 tempRot = xRot.eulerAngles;
            if (areVectorsClose(transform.localRotation.eulerAngles, xRot.eulerAngles))
            {
                AnimationV2Finish(xPos, xRot, xScale);
                timeAnimTrumpSelection = 0;
                distributeStepTrumpSel = 3;
            }
            else
            {
                AnimationV2Step(xPos, xRot, xScale, timeAnimTrumpSelection);
            }
        }
        else if (distributeStepTrumpSel == 3)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Lets the next card leave the dealer once this one has covered 70% of the distance on both
    /// axes. When the target shares an axis with the dealer, that axis needs 0 and always passes.
    /// </summary>
    public bool ShouldStartMovingNextCardInAnimTrumpSelectionG2Cycle()
    {
        Vector3 posDealer = PositionWithDealer();

        Vector3 curPos = transform.localPosition;
        Vector3 destPos = PositionTrumpSelection();

        float xDistanceThresh = Mathf.Abs(curPos.x - posDealer.x);
        float yDistanceThresh = Mathf.Abs(curPos.y - posDealer.y);

        float xDistance = Mathf.Abs(destPos.x - posDealer.x);
        float yDistance = Mathf.Abs(destPos.y - posDealer.y);

        if (xDistanceThresh >= (xDistance * 0.7f) && 
            yDistanceThresh >= (yDistance * 0.7f))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Any UI mode other than NORMAL finishes at once without motion. With shouldResetIndex,
    /// sibling order follows hand order, mirrored as Count - index for counter-clockwise play. The
    /// face turns up only for the local player or under the debug flag, and not while blind bidding
    /// is allowed and bidding is unfinished.
    /// </summary>
    public bool AnimDistribute(bool shouldResetIndex)
    {
        Vector3 xPos = PositionWithPlayer();
        Quaternion xRot = Quaternion.Euler(RotationWithPlayer());
        Vector3 xScale = ScaleWithPlayer();

        timeAnimDistribute += Time.deltaTime * CardApp.animSpeedCardDistribute();
        if (areVectorsClose(transform.localPosition, xPos) ||
            (Game.curGame.gameUIMode != CardsPlayMode.NORMAL))
        {
            AnimationV2Finish(xPos, xRot, xScale);
            timeAnimDistribute = 0;

            if (shouldResetIndex)
            {
                int index = playerRef.cards.IndexOf(this);

                if (Game.playDirection == NovaEnums.PlayDirn.WITH_CLOCK)
                {
                    gameObject.transform.SetSiblingIndex(index);
                }
                else
                {
                    gameObject.transform.SetSiblingIndex(playerRef.cards.Count - index);
                }
            }

            if (LCDebugSetup.showOpponentsCard || (playerRef == Game.curGame.localPlayer))
            {
                if (!Game.novaSystem.bidding.isBlindAllowed || Round.curRound.isBiddingComplete()) {
                    ChangeCardVisibility(Visibility.FRONT);
                }
            }

            return true;
        }
        else
        {
            AnimationV2Step(xPos, xRot, xScale, timeAnimDistribute);
            return false;
        }
    }

    /// <summary>
    /// Same test as the trump selection version but releases the next card after only 20% of the
    /// distance.
    /// </summary>
    public bool ShouldStartMovingNextCardInAnimDistributeG2Cycle()
    {
        Vector3 posDealer = PositionWithDealer();

        Vector3 curPos = transform.localPosition;
        Vector3 destPos = PositionWithPlayer();

        float xDistanceThresh = Mathf.Abs(curPos.x - posDealer.x);
        float yDistanceThresh = Mathf.Abs(curPos.y - posDealer.y);

        float xDistance = Mathf.Abs(destPos.x - posDealer.x);
        float yDistance = Mathf.Abs(destPos.y - posDealer.y);

        if (xDistanceThresh >= (xDistance * 0.2f) &&
            yDistanceThresh >= (yDistance * 0.2f))
        {
            return true;
        }
        return false;
    }

    //distribute card must happen before every move or redistribution
    public bool AnimDistributeG2(bool shouldResetIndex)
    {
        // Other players' cards jump from stage 0 straight to 3 and stay face down. Sibling order
        // here uses deal order, mirrored as Count - 1 - index over every card in the round, so
        // with 32 cards index 0 becomes 31.
        Vector3 xPos = PositionWithPlayer();
        Quaternion xRot = Quaternion.Euler(RotationWithPlayer());
        Vector3 xScale = ScaleWithPlayer();

        timeAnimDistribute += Time.deltaTime * CardApp.animSpeedCardDistribute(distributeStepRound);
        if (distributeStepRound == 0)
        {
            if (areVectorsClose(transform.localPosition, xPos) ||
                (Game.curGame.gameUIMode != CardsPlayMode.NORMAL))
            {
                AnimationV2Finish(xPos, xRot, xScale);
                timeAnimDistribute = 0;

                if (LCDebugSetup.showOpponentsCard || (playerRef == Game.curGame.localPlayer))
                {
                    distributeStepRound = 1;
                }
                else
                {
                    distributeStepRound = 3;
                }

                if (shouldResetIndex)
                {
                    int index = Round.curRound.distCardsForward.IndexOf(this);
                    if (Game.playDirection == NovaEnums.PlayDirn.WITH_CLOCK)
                    {
                        gameObject.transform.SetSiblingIndex(index);
                    }
                    else
                    {
                        gameObject.transform.SetSiblingIndex(Round.curRound.cards.Count - 1 - index);
                    }
                }
            }
            else
            {
                AnimationV2Step(xPos, xRot, xScale, timeAnimDistribute);
            }
        }

        else if (distributeStepRound == 1)
        {
            Vector3 eulerAngle = xRot.eulerAngles;

            //To get imaginay 3rd rotation effect the y rotation is kept 90 degree
            Vector3 tempRot = new Vector3(eulerAngle.x, 90, eulerAngle.z);
            if (areVectorsClose(transform.localRotation.eulerAngles, tempRot) ||
                (Game.curGame.gameUIMode != CardsPlayMode.NORMAL))
            {
                AnimationV2Finish(xPos, Quaternion.Euler(tempRot), xScale);
                timeAnimDistribute = 0;
                distributeStepRound = 2;
                // Face-up is set at the edge-on stage so the sprite change is hidden by the
                // 90-degree turn.
                if (LCDebugSetup.showOpponentsCard ||
                    (playerRef == Game.curGame.localPlayer))
                {
                    if (!Game.novaSystem.bidding.isBlindAllowed || Round.curRound.isBiddingComplete()) {
                        ChangeCardVisibility(Visibility.FRONT);
                    }
                }
            }
            else
            {
                AnimationV2Step(xPos, Quaternion.Euler(tempRot), xScale, timeAnimDistribute);
            }
        }
        else if (distributeStepRound == 2)
        {
            Vector3 tempRot = xRot.eulerAngles;
            if (areVectorsClose(transform.localRotation.eulerAngles, xRot.eulerAngles) ||
                (Game.curGame.gameUIMode != CardsPlayMode.NORMAL))
            {
                AnimationV2Finish(xPos, xRot, xScale);
                timeAnimDistribute = 0;
                distributeStepRound = 3;
            }
            else
            {
                AnimationV2Step(xPos, xRot, xScale, timeAnimDistribute);
            }
        }
        else if (distributeStepRound == 3)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Turns the card face up on the first frame, while the timer is still 0, so a played card
    /// shows its face while it travels.
    /// </summary>
    public bool AnimMove()
    {

        Vector3 xPos = PositionForMove();
        Quaternion xRot = Quaternion.Euler(RotationMove);
        Vector3 xScale = ScaleMove;

        if (timeAnimMove <= 0) {
            ChangeCardVisibility(Visibility.FRONT);
        }

        timeAnimMove += Time.deltaTime * CardApp.animSpeedMakeMove();
        if (areVectorsClose(transform.localPosition, xPos) ||
            (Game.curGame.gameUIMode != CardsPlayMode.NORMAL))
        {
            timeAnimMove = 0;

            // Restores the sibling order from the holder's hand index before snapping onto the
            // target.
            int index = playerRef.cards.IndexOf(this);
            gameObject.transform.SetSiblingIndex(index);

            AnimationV2Finish(xPos, xRot, xScale);
            return true;
        }
        else
        {
            AnimationV2Step(xPos, xRot, xScale, timeAnimMove);
            return false;
        }
    }

    /// <summary>
    /// Flies a taken card straight to the team's pile at 0.2 scale and 45 degrees, then shows its
    /// back.
    /// </summary>
    public bool AnimHandMade()
    {
        Vector3 xPos = PositionForHand();
        Quaternion xRot = Quaternion.Euler(RotationScale);
        Vector3 xScale = ScaleHand;

        timeAnimHandMade += Time.deltaTime * CardApp.animSpeedHandMade();
        if (areVectorsClose(transform.localPosition, xPos) ||
            (Game.curGame.gameUIMode != CardsPlayMode.NORMAL))
        {
            AnimationV2Finish(xPos, xRot, xScale);
            timeAnimHandMade = 0;

            int index = playerRef.cards.IndexOf(this);
            gameObject.transform.SetSiblingIndex(index);
            ChangeCardVisibility(Visibility.BACK);

            return true;
        }
        else
        {
            AnimationV2Step(xPos, xRot, xScale, timeAnimHandMade);
            return false;
        }
    }

    /// <summary>
    /// First moves to the centre at 0.7 scale and flips to the back there, then moves to the team
    /// pile. Stage 2 moves the card into playedCardsContainer in playedCards order and returns
    /// false, so true comes on the following call. Outside NORMAL mode all of this happens in one
    /// call.
    /// </summary>
    public bool AnimHandMadeG2()
    {
        Vector3 xPosC = PositionForCenter();
        Quaternion xRotC = Quaternion.Euler(RotationCenter);
        Vector3 xScaleC = ScaleCenterHand;

        Vector3 xPosP = PositionForHand();
        Quaternion xRotP = Quaternion.Euler(RotationScale);
        Vector3 xScaleP = ScaleHand;

        timeAnimHandMade += Time.deltaTime * CardApp.animSpeedHandMade(distributeStepHandMade);

        if (Game.curGame.gameUIMode != CardsPlayMode.NORMAL)
        {
            ChangeCardVisibility(Visibility.BACK);

            AnimationV2Finish(xPosP, xRotP, xScaleP);

            int index1 = Round.curRound.playedCards.IndexOf(this);
            gameObject.transform.SetParent(GamePage.curInstance.playedCardsContainer);
            gameObject.transform.SetSiblingIndex(index1);
            distributeStepHandMade = 3;
            return true;
        }

        if (distributeStepHandMade == 0)
        {
            if (areVectorsClose(transform.localPosition, xPosC))
            {
                AnimationV2Finish(xPosC, xRotC, xScaleC);
                timeAnimHandMade = 0;
                ChangeCardVisibility(Visibility.BACK);
                distributeStepHandMade = 1;
            }
            else
            {
                AnimationV2Step(xPosC, xRotC, xScaleC, timeAnimHandMade);
            }
        }
        else if (distributeStepHandMade == 1)
        {
            if (areVectorsClose(transform.localPosition, xPosP))
            {
                AnimationV2Finish(xPosP, xRotP, xScaleP);
                timeAnimHandMade = 0;
                distributeStepHandMade = 2;
            }
            else
            {
                AnimationV2Step(xPosP, xRotP, xScaleP, timeAnimHandMade);
            }
        }
        else if (distributeStepHandMade == 2)
        {
            int index1 = Round.curRound.playedCards.IndexOf(this);
            gameObject.transform.SetParent(GamePage.curInstance.playedCardsContainer);
            gameObject.transform.SetSiblingIndex(index1);
            distributeStepHandMade = 3;
        }
        else if (distributeStepHandMade == 3)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Mirrors AnimHandMadeG2, but point cards stay face up and end in the team's point card row
    /// instead of the hand pile.
    /// </summary>
    public bool AnimPointCardMadeG2()
    {
        Vector3 xPosC = PositionForCenter();
        Quaternion xRotC = Quaternion.Euler(RotationCenter);
        Vector3 xScaleC = ScaleCenterHand;

        Vector3 xPosP = PositionForPointCards();
        Quaternion xRotP = Quaternion.Euler(RotationPointCards);
        Vector3 xScaleP = ScalePointCards;

        timeAnimPointCardMade += Time.deltaTime * CardApp.animSpeedHandMade(distributeStepPointCardMade);

        if (Game.curGame.gameUIMode != CardsPlayMode.NORMAL)
        {
            ChangeCardVisibility(Visibility.FRONT);
            AnimationV2Finish(xPosP, xRotP, xScaleP);

            int index1 = Round.curRound.playedCards.IndexOf(this);
            gameObject.transform.SetParent(GamePage.curInstance.playedCardsContainer);
            gameObject.transform.SetSiblingIndex(index1);
            distributeStepPointCardMade = 3;
            return true;
        }

        if (distributeStepPointCardMade == 0)
        {
            if (areVectorsClose(transform.localPosition, xPosC) ||
                (Game.curGame.gameUIMode != CardsPlayMode.NORMAL))
            {
                if (Game.curGame.gameUIMode == CardsPlayMode.NORMAL)
                {
                    AnimationV2Finish(xPosC, xRotC, xScaleC);
                }
                timeAnimPointCardMade = 0;
                ChangeCardVisibility(Visibility.FRONT);
                distributeStepPointCardMade = 1;
            } else {
                AnimationV2Step(xPosC, xRotC, xScaleC, timeAnimPointCardMade);
            }
        }
        else if (distributeStepPointCardMade == 1)
        {
            if (areVectorsClose(transform.localPosition, xPosP))
            {
                AnimationV2Finish(xPosP, xRotP, xScaleP);
                timeAnimPointCardMade = 0;
                distributeStepPointCardMade = 2;
            }
            else
            {
                AnimationV2Step(xPosP, xRotP, xScaleP, timeAnimPointCardMade);
            }
        }
        else if (distributeStepPointCardMade == 2)
        {
            int index1 = Round.curRound.playedCards.IndexOf(this);
            gameObject.transform.SetParent(GamePage.curInstance.playedCardsContainer);
            gameObject.transform.SetSiblingIndex(index1);
            distributeStepPointCardMade = 3;
        }
        else if(distributeStepPointCardMade == 3)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Moves a fraction myStep of the remaining way on each call; once the factor reaches 1, Lerp
    /// clamps and the card lands exactly.
    /// </summary>
    void AnimationV2Step(Vector3 myPos, Quaternion myRot, Vector3 myScale, float myStep)
    {
        transform.localPosition = Vector3.Lerp(transform.localPosition, myPos, myStep);
        transform.localRotation = Quaternion.Lerp(transform.localRotation, myRot, myStep);
        transform.localScale = Vector3.Lerp(transform.localScale, myScale, myStep);
    }

    void AnimationV2Finish(Vector3 myPos, Quaternion myRot, Vector3 myScale)
    {
        transform.localPosition = myPos;
        transform.localRotation = myRot;
        transform.localScale = myScale;
    }

    /// <summary>
    /// Truncates each difference toward zero, so anything strictly within 1 unit on every axis
    /// counts as close: (0.9, -0.99, 0) is close, (1.0, 0, 0) is not.
    /// </summary>
    bool areVectorsClose(Vector3 curPos, Vector3 desPos)
    {
        Vector3 diff = curPos-desPos;
        if ((int)diff.x == 0 && (int)diff.y == 0 && (int)diff.z == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns a one-character string for each suit; any unmatched value gives an empty string.
    /// </summary>
    public static string symStr(Suit.Color color)
    {
        switch (color)
        {
            case Suit.Color.Clubs:
                return "\uF0DD";
            case Suit.Color.Spades:
                return "\uF0CD";
            case Suit.Color.Hearts:
                return "\uF0BD";
            case Suit.Color.Diamonds:
                return "\uF0AD";
        }
        return string.Empty;
    }

    /// <summary>
    /// False only at hand indexes 5 and 9, marking where a dealt card does not move together with
    /// the one before it; every other index returns true.
    /// </summary>
    public bool ShouldDistributeAlongWithPrevCard()
    {
        int index = playerRef.cards.IndexOf(this);
        if (index == 5 || index == 9)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reapplies the current state with force so a theme change fetches a new face; the static back
    /// sprite is kept, because forcing clears only imgFront.
    /// </summary>
    public void ApplyTheme() {
		ChangeCardVisibility (curVisibility, true);
	}

	/// <summary>
	/// Orders by points, then by in-suit index, ignoring suit, so cards of different suits with
	/// equal points and gameVal compare as 0.
	/// </summary>
	public int CompareToPointsAndGameVal (Card otherObject) {
		if (this.pointsVal < otherObject.pointsVal) {
			return -1;
		} else if (this.pointsVal > otherObject.pointsVal) {
			return 1;
		} else {
			if (this.gameVal < otherObject.gameVal) {
				return -1;
			} else if (this.gameVal > otherObject.gameVal) {
				return 1;
			} else {
				return 0;
			}
		}
	}

    /// <summary>
    /// Static and mutable, shared by every card, so changing one of these moves the targets of all
    /// cards.
    /// </summary>
    public static Vector3 ScaleMove = new Vector3(0.7f, 0.7f, 1f);
    public static Vector3 RotationMove = new Vector3(0f, 0f, 0f);

    public static Vector3 ScaleCenterHand = new Vector3(0.7f, 0.7f, 1f);
    /// <summary>
    /// Won-hand piles shrink to 0.2 scale and tilt 45 degrees through RotationScale.
    /// </summary>
    public static Vector3 ScaleHand = new Vector3(0.2f, 0.2f, 1f);
    public static Vector3 RotationScale = new Vector3(0f, 0f, 45f);
    public static Vector3 RotationCenter = new Vector3(0f, 0f, 180f);

    public static Vector3 ScalePointCards = new Vector3(0.3f, 0.3f, 1f);
}
