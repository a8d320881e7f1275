using UnityEngine;
using UnityEngine.UI;


public class RoundTrickCell : MonoBehaviour {

	// Define UI components here.
	public Text title;
	/// <summary>
	/// Filled by player index: card1 is player 0 through card4 for player 3.
	/// </summary>
	public Image card1;
	public Image card2;
	public Image card3;
	public Image card4;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
