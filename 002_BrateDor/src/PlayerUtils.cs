using UnityEngine;

/// <summary>
/// Screen positions on a 1200 by 800 layout for the four seats, for the dealer stack and for each
/// player's hand.
/// </summary>
public static class PlayerUtils {
	public static float dealerDistRangeX = 0.01f, dealerDistRangeY = 0.02f;
	
	public const float BaseWidth = 1200, BaseHeight = 800;
	
	// Doing it the NOVA way
	public static Vector2 MinDealerCardPosition(Player pl)
	{
		switch(pl.uiPosition)
		{
            // These nos are the distribution position of the cards to the players.
			case 0: return new Vector2(503.99997f, 264);
			case 1: return new Vector2(1080, 376);
				// WARN: The nummber of x pos must be right for crays dealing!!!
			case 2: return new Vector2(935.99994f, BaseHeight * (!InAppCons.IsAppAdFree() ? 0.75f : 0.85f));
            case 3: return new Vector2(120, 376);
		}
		
		return Vector2.zero;
	}
	
	// Doing it the NOVA way
	public static Vector2 MaxDealerCardPosition(Player pl)
	{
		switch(pl.uiPosition)
		{
			case 0: return new Vector2(503.99997f, BaseHeight * (0.33f - dealerDistRangeY));
			case 1: return new Vector2(BaseWidth*(0.9f+dealerDistRangeY), 376);
				// WARN: The nummber of x pos must be right for crays dealing!!!
			case 2: return new Vector2(935.99994f, BaseHeight * ((!InAppCons.IsAppAdFree() ? 0.75f : 0.85f) + dealerDistRangeY));
			case 3: return new Vector2(BaseWidth*(0.1f-dealerDistRangeY), 376);
		}
		return Vector2.zero;
	}

    // NOTE: This is where the problem of throwing the cards to the players got resolved kinda.
    // by placing the player's start and end positions centrally i.e moving them backwards from
    // their wide location to their center.
	public static Vector2 StartCardPosition(Player pl)
	{
		// Start and end swap with play direction, so cards are laid in the order play moves around
		// the table.
		if (Game.playDirection == NovaEnums.PlayDirn.ANTI_CLOCKWISE)
		{
			return MinCardPosition(pl);
		}
		
		return MaxCardPosition(pl);
	}
	
	public static Vector2 EndCardPosition(Player pl)
	{
		if (Game.playDirection == NovaEnums.PlayDirn.WITH_CLOCK)
		{
			return MinCardPosition(pl);
		}
		
		return MaxCardPosition(pl);
	}


    // Value 0.5f ensures that the cards of all 4 players are centrally located.
    public static float pl24VCenter
    {
        get
        {
            if (LCDebugSetup.debugLargeCards)
            {
				return 0.5f;
            }
            else
            {
				return 0.5f;
			}
        }
    }

    // Value 0.1f ensures that the cards of all 4 players are centrally located.
    public static float pl24VHfHeight
    {
        get
        {
            if (LCDebugSetup.debugLargeCards)
            {
                return 0.35f;
            }
            else
            {
                return 0.1f;
            }
        }
    }

    // Value 0.5f ensures that the cards of all 4 players are centrally located.
    public static float pl3VHCenter
    {
        get
        {
            if (LCDebugSetup.debugLargeCards)
            {
				return 0.5f;
            }
            else
            {
				return 0.5f;
			}
        }
    }

    // Value 0.1f ensures that the cards of all 4 players are centrally located.
    public static float pl3VHfWidth
    {
        get
        {
            if (LCDebugSetup.debugLargeCards)
            {
                return 0.35f;
            }
            else
            {
                return 0.1f;
            }
        }
    }


    static float screenSpreadModerator
    {
        get
        {
            
            // Computed once on first use from screenRatio; -1 marks it as not yet set, since every
            // real value is at least -0.03.
            if (_scrModInterna < -0.5f)
            {
                // Wider screens spread the bottom hand more, e.g. a 16:9 ratio of about 1.78 adds
                // 0.02.
                if (screenRatio >= 1.85)
                { _scrModInterna = 0.03f; }
                else if (screenRatio >= 1.75)
                { _scrModInterna = 0.02f; }
                else if (screenRatio >= 1.65)
                { _scrModInterna = 0.01f; }
                else if (screenRatio >= 1.55)
                { _scrModInterna = +0.00f; }
                else if (screenRatio >= 1.45)
                { _scrModInterna = -0.01f; }
                else if (screenRatio >= 1.35)
                { _scrModInterna = -0.02f; }
                else { _scrModInterna = -0.03f; }
            }

            return _scrModInterna;
        }
    }

    /// <summary>
    /// Read once when the class loads, so later resolution or orientation changes are not picked
    /// up.
    /// </summary>
    public static float screenRatio = 1f * Screen.width / Screen.height;
	static float _scrModInterna = -1f;


    static float pl1HalfSpread
    {
        get
        {
                return 0.36f + screenSpreadModerator;
        }
    }

    const float Pl3PosY = 0.96f;
    const float Pl2PosX = 0.99f;
    const float Pl4PosX = 0.01f;

    static float pl1CenterCardPos
    {
        get
        {
                if (Game.playDirection == NovaEnums.PlayDirn.ANTI_CLOCKWISE)
                {
                    return 0.46f + 0.00f;
                }
                else
                {
                    return 0.42f + 0.00f;
                }
        }
    }

    static float Pl1PosY
    {
        get
        {
                return 0.10f + (screenSpreadModerator / 2f);
        }
    }

	/// <summary>
	/// End of the hand row nearest the start, moved toward the row center as the hand shrinks.
	/// </summary>
	private static Vector2 MinCardPosition(Player pl)
	{
		int pCrds = pl.cards.Count;
		
			switch(pl.uiPosition)
			{
                // 'pl1CenterCardPos' is the important variable.
                case 0: return new Vector2(BaseWidth*cornerPosition(	pl1CenterCardPos-pl1HalfSpread, pl1CenterCardPos, pCrds), 	BaseHeight*Pl1PosY);
					// WARN: The nummber of x pos must be right for crays dealing!!!
				case 1: return new Vector2(1188f,		                BaseHeight*cornerPosition(	pl24VCenter-pl24VHfHeight,		pl24VCenter,		pCrds));
				case 2: return new Vector2(BaseWidth*cornerPosition(	pl3VHCenter+pl3VHfWidth, 		pl3VHCenter,		pCrds),		BaseHeight*(Pl3PosY-(!InAppCons.IsAppAdFree() ? 0.1f : 0f)));
					// WARN: The nummber of x pos must be right for crays dealing!!!
				case 3: return new Vector2(12f, 		                BaseHeight*cornerPosition(	pl24VCenter+pl24VHfHeight,		pl24VCenter,		pCrds));
			}
		
		return Vector2.zero;
	}
	
	private static Vector2 MaxCardPosition(Player pl)
	{
		int pCrds = pl.cards.Count;
		
			switch(pl.uiPosition)
			{
                case 0: return new Vector2(BaseWidth*cornerPosition(	pl1CenterCardPos+pl1HalfSpread,  pl1CenterCardPos, pCrds), 	    BaseHeight*Pl1PosY);
					// WARN: The nummber of x pos must be right for crays dealing!!! 
				case 1: return new Vector2(1188f, BaseHeight*cornerPosition(	pl24VCenter+pl24VHfHeight,		pl24VCenter, pCrds));
                case 2: return new Vector2(BaseWidth * cornerPosition(pl3VHCenter - pl3VHfWidth, pl3VHCenter, pCrds), BaseHeight * (Pl3PosY - (!InAppCons.IsAppAdFree() ? 0.1f : 0f)));
					// WARN: The nummber of x pos must be right for crays dealing!!! 
				case 3: return new Vector2(12f, 	BaseHeight*cornerPosition(	pl24VCenter-pl24VHfHeight,		pl24VCenter, pCrds));
			}
		
		return Vector2.zero;
	}
	
	/// <summary>
	/// Moves from minPos toward maxPos as cards leave the hand; with 13 cards per player and 13
	/// held the result is minPos, with 0 held it is maxPos.
	/// </summary>
	private static float cornerPosition(float minPos, float maxPos, int cardsCount)
	{
		// Needs cardsPerPlayer above 0, else this divides by zero.
		return minPos + ((maxPos - minPos) * (Game.curGame.cardsPerPlayer - cardsCount) / Game.curGame.cardsPerPlayer);
	}
	
	public static Player NextPlayer(Player player)
	{
		// Returns null when no player in the game has the next identity.
		return Game.curGame.players.Find(x => x.identity == NextPlayer(player.identity));
	}
	
	private static Player.Identity NextPlayer(Player.Identity player)
	{
		switch (player)
		{
			case Player.Identity.PL1: return Player.Identity.PL2;
			case Player.Identity.PL2: return Player.Identity.PL3;
			case Player.Identity.PL3: return Player.Identity.PL4;
			case Player.Identity.PL4: return Player.Identity.PL1;
		}
		
		// UNKNOWN matches no player, so the public lookup then returns null.
		return Player.Identity.UNKNOWN;
	}
	
	public static Player PrevPlayer(Player player)
	{
		return Game.curGame.players.Find(x => x.identity == PrevPlayer(player.identity));
	}
	
	private static Player.Identity PrevPlayer(Player.Identity player)
	{
		switch (player)
		{
			case Player.Identity.PL1: return Player.Identity.PL4;
			case Player.Identity.PL2: return Player.Identity.PL1;
			case Player.Identity.PL3: return Player.Identity.PL2;
			case Player.Identity.PL4: return Player.Identity.PL3;
		}
		
		return Player.Identity.UNKNOWN;
	}
}
