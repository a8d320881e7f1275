/// <summary>
/// Maps a Suit.Color to the strings the game uses for it: a lowercase name, a display symbol and a
/// resource path for the medium suit image. None gets an empty string from the first two.
/// </summary>
public class Suit {
	
	public enum Color { None, Clubs, Diamonds, Spades, Hearts };
	
	// Suit String Value, Which can be directly used as a prefab assigned to it
	public static string StringValue(Color color)
	{
		switch (color)
		{
		    case Color.Clubs:
		        return "clubs";
		    case Color.Diamonds:
		        return "diamonds";
		    case Color.Hearts:
		        return "hearts";
		    case Color.Spades:
		        return "spades";
		    default:
		        return string.Empty;
		}
	}

	public static string symbolStr(Color color)
	{
		switch (color)
		{
		    case Color.Clubs:
		        return "♣\uFE0F";
		    case Color.Diamonds:
		        return "♦\uFE0F";
		    case Color.Hearts:
		        return "♥\uFE0F";
		    case Color.Spades:
		        return "♠";
		    default:
		        return string.Empty;
		}
	}
	
	public static string MediumImagePath(Color color)
	{
		string mediumSuitImage = "Suits/medium/";
		// None has no case, so the suit name is left out of the path. None gives
		// "Suits/medium/_medium", while Hearts gives "Suits/medium/heart_medium".
		switch (color)
		{
		    case Color.Clubs:
		        mediumSuitImage += "club";
		        break;
		    case Color.Diamonds:
		        mediumSuitImage += "diamond";
		        break;
		    case Color.Hearts:
		        mediumSuitImage += "heart";
		        break;
		    case Color.Spades:
		        mediumSuitImage += "spade";
		        break;
		}
		
		mediumSuitImage	+= "_medium";
		return mediumSuitImage;
	}
}
