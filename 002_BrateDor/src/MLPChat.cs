/// <summary>
/// Holds one chat message's text and the index of the player who sent it.
/// </summary>
public class MLPChat{

	public string message;
	public int playerIndex;

	public MLPChat(string myText , int myPlayerIndex)
	{
		message = myText;
		playerIndex = myPlayerIndex;
	}
}
