/*
 * Static tables describing card decks and scoring. The int lists give, for each deck type, which
 * ranks a suit holds and in what order. The Points properties map each suit to a per-rank points
 * table, keyed by the rank written as a string (for example "12") rather than the ints used by the
 * deck orders. Each DeckFull read builds a fresh suit dictionary but fills it with the shared
 * static lists, so changing a list through any result changes it for every suit and for later
 * reads.
 */
using System.Collections.Generic;

public static class NovaDecks 
{
    /// <summary>
    /// Ranks 2 through 13 ascending with 1 placed last, giving 13 entries per suit and 52 cards
    /// across four suits.
    /// </summary>
    public static List<int> DeckOrderStandard13 = new List<int>(){2,3,4,5,6,7,8,9,10,11,12,13,1};
    public static List<int> DeckOrderTwentyeight = new List<int>(){7,8,12,13,10,1,9,11};
    public static List<int> DeckOrder325SpadesHearts = new List<int>(){7,8,9,10,11,12,13,1};
    /// <summary>
    /// Spades and hearts get eight ranks from 7 up, while clubs and diamonds get seven from 8 up,
    /// so DeckFull325 holds 8+8+7+7 = 30 cards.
    /// </summary>
    public static List<int> DeckOrder325ClubsDiamonds = new List<int>(){8,9,10,11,12,13,1};
    public static Dictionary<Suit.Color,List<int>> DeckFullStandard13 
    {
        get
        {
            List<int> sequence = DeckOrderStandard13;
            return new Dictionary<Suit.Color,List<int>>
            {
                {Suit.Color.Clubs,sequence},
                {Suit.Color.Hearts,sequence},
                {Suit.Color.Spades,sequence},
                {Suit.Color.Diamonds,sequence}
            };
        }
    }

    public static Dictionary<Suit.Color,List<int>> DeckFullTwentyEight 
    {
        get
        {
            List<int> sequence = DeckOrderTwentyeight;
            return new Dictionary<Suit.Color,List<int>>
            {
                {Suit.Color.Clubs,sequence},
                {Suit.Color.Hearts,sequence},
                {Suit.Color.Spades,sequence},
                {Suit.Color.Diamonds,sequence}
            };
        }
    }

    public static Dictionary<Suit.Color,List<int>> DeckFull325 
    {
        get
        {
            List<int> sequenceA = DeckOrder325SpadesHearts;
            List<int> sequenceB = DeckOrder325ClubsDiamonds;
            return new Dictionary<Suit.Color,List<int>>
            {
                {Suit.Color.Clubs,sequenceB},
                {Suit.Color.Hearts,sequenceA},
                {Suit.Color.Spades,sequenceA},
                {Suit.Color.Diamonds,sequenceB}
            };
        }
    }



    /// <summary>
    /// No suit has an entry, so the Dictionary indexer throws KeyNotFoundException for any suit and
    /// TryGetValue returns false.
    /// </summary>
    public static Dictionary<Suit.Color, Dictionary<string, int>> PointsNone 
    {
        get
        {
            return new Dictionary<Suit.Color,Dictionary<string,int>>{};
        }
    }
    public static Dictionary<Suit.Color, Dictionary<string, int>> PointsDehla 
    {
        get
        {
            // SubPointsDehlaAllSuits builds a new table on each read, but all four suits here
            // share that one instance; one 10-point rank per suit gives 40 points per deck.
            Dictionary<string,int> points = SubPointsDehlaAllSuits;
            return new Dictionary<Suit.Color,Dictionary<string,int>>
            {
                {Suit.Color.Clubs,points},
                {Suit.Color.Hearts,points},
                {Suit.Color.Spades,points},
                {Suit.Color.Diamonds,points}
            };
        }
    }
    public static Dictionary<Suit.Color, Dictionary<string, int>> PointsHearts 
    {
        get
        {
            //queen of spades counts as 13, each heart counts as 1
            var extraPointsHearts = new Dictionary<string,int>{};
            var extraPointsSpades = new Dictionary<string,int>{
                {"1",1},{"2",1},{"3",1},{"4",1},{"5",1},{"6",1},{"7",1},{"8",1},{"9",1},{"10",1},{"11",1},{"12",1},{"13",1}
                };
            var extraPointsNone = new Dictionary<string,int>{
                {"12",13}
            };

            // Clubs and diamonds share one empty table, hearts score 1 for each of the 13 ranks
            // (13 in all), and spades score only rank "12", for a deck total of 26.
            return new Dictionary<Suit.Color,Dictionary<string,int>>
            {
                {Suit.Color.Clubs,extraPointsHearts},
                {Suit.Color.Hearts,extraPointsSpades},
                {Suit.Color.Spades,extraPointsNone},
                {Suit.Color.Diamonds,extraPointsHearts}
            };
        }
    }
    public static Dictionary<string, int> SubPointsDehlaAllSuits 
    {
        get
        {
            return new Dictionary<string,int>
            {
                {"10",10}
            };
        }
    }

    public static Dictionary<string, int> SubPointsTwntyEightAllSuits 
    {
        get
        {
            // Per suit 3+2+1+1 = 7 points, so four suits total 28.
            return new Dictionary<string,int>
            {
                {"11",3},{"9",2},{"1",1},{"10",1}
            };            
        }
    }
    public static Dictionary<Suit.Color, Dictionary<string, int>> PointsTwentyEight 
    {
        get
        {
            Dictionary<string,int> points = SubPointsTwntyEightAllSuits;
            return new Dictionary<Suit.Color,Dictionary<string,int>>
            {
                {Suit.Color.Clubs,points},
                {Suit.Color.Hearts,points},
                {Suit.Color.Spades,points},
                {Suit.Color.Diamonds,points}
            };
        }
    }
}
