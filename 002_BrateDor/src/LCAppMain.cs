/*
 * Caches the attached Animator in a static field on Awake, so the static calls can switch between
 * the landing and game pages by firing animator triggers.
 */
using UnityEngine;

public class LCAppMain : MonoBehaviour {

	public static Animator mainAnimator;

	// Use this for initialization
	void Start () {
        SelectGameMain.PreloadPrefab();
    }

    void Awake() {
		mainAnimator = GetComponent<Animator>();
	}

	// Update is called once per frame
	void Update () {

    }

    public static void ShowGameScreen() {
        GamePage.nextState = Game.State.NewGame;
        mainAnimator.SetTrigger("LaunchGamePage");
 
    }

	public static void ShowLandingPage() {
		mainAnimator.SetTrigger("LaunchLandingPage");
	}

}
