using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets up a local game's state through the engine's own calls, in the order GamePage's state
/// machine makes them, for the rules tests; Clear puts the statics back.
/// </summary>
static class Table
{
    public static Player Seat(int i) { return Game.curGame.players[i]; }

    public static void Start(GamesDatabase.GameType type)
    {
        // Card backs come from sheet 1; the stand-in's placeholder sprites are not named CardBack<n>.
        LThemeBuilder.tempDeckBack = 0;
        StandInEngine.RegisterResource("CardsBack/CardBack1/CardBack0", () => new Sprite { name = "CardBack0" });
        LCardsSetup.gameTypePlay = type;
        Game.SetupNovaSystem();
        Game.NewGame();
        Team.CreateTeams();
        Player.CreatePlayers();
        Game.curGame.localPlayer = Game.curGame.hostPlayer = Seat(0);
        NewRound();
    }

    public static void NewRound()
    {
        Round.NewRound();
        if (Game.novaSystem.trmpSel == NovaEnums.TrumpSelection.PREDEFINED_SUIT)
        {
            Round.curRound.trump = Game.novaSystem.preTrump;
        }
    }

    /// <summary>A card by name ("SA", "C10", "HK"), made as GamePage.CreateCards makes it.</summary>
    public static Card Card(string name, Player owner)
    {
        string suits = "CSHD";
        string rank = name.Substring(1);
        int imgVal = rank == "A" ? 1 : rank == "K" ? 13 : rank == "Q" ? 12 : rank == "J" ? 11 : int.Parse(rank);
        int index = suits.IndexOf(name[0]) * 13 + NovaDecks.DeckOrderStandard13.IndexOf(imgVal);
        GameObject go = new GameObject(name);
        go.AddComponent<Image>();
        Card card = go.AddComponent<Card>();
        card.LoadCardDataAndGraphics(index);
        if (owner != null)
        {
            owner.cards.Add(card);
            card.playerRef = owner;
        }
        return card;
    }

    /// <summary>Gives each seat in turn the cards named in its string ("SA C2 H3").</summary>
    public static void Hands(params string[] hands)
    {
        for (int i = 0; i < hands.Length; i++)
        {
            foreach (string name in hands[i].Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                Card(name, Seat(i));
            }
        }
    }

    /// <summary>Starts a trick with the leader and plays the named cards from its holders' hands.</summary>
    public static void Play(Player leader, string cards)
    {
        Trick.NewTrick(leader);
        foreach (string name in cards.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            Player holder = Game.curGame.players.First(p => p.cards.Any(c => Named(c) == name));
            holder.MoveMadeFinal(holder.cards.First(c => Named(c) == name));
        }
    }

    public static string Named(Card c)
    {
        string rank = c.imgVal == 1 ? "A" : c.imgVal == 13 ? "K" : c.imgVal == 12 ? "Q" : c.imgVal == 11 ? "J" : c.imgVal.ToString();
        return c.suit.ToString().Substring(0, 1) + rank;
    }

    /// <summary>Sets a seat's bid and tricks won for the round, as bidding and tricks leave them.</summary>
    public static void Score(int seat, int bid, int hands, bool blind = false)
    {
        RoundStats rs = Round.curRound.plrStats(Seat(seat));
        rs.bidNum = bid;
        rs.handsNum = hands;
        rs.isBidBlind = blind;
    }

    public static float Total(int team)
    {
        return RndStatsUtils.TeamTotalPointsFloat(Round.curRound, Game.curGame.teams[team]);
    }

    public static void Clear()
    {
        Trick.curTrick = null;
        Round.curRound = null;
        Game.curGame = null;
        Game.novaSystem = null;
        LCardsSetup.gameTypePlay = GamesDatabase.GameType.NONE;
        LThemeBuilder.tempDeckBack = -1;
        UnityEngine.Random.InitState(Environment.TickCount);
        StandInEngine.Reset();
    }
}
