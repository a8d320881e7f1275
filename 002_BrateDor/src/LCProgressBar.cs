/*
 * Countdown display that adds frame time until totalDuration (25 seconds by default). It shows the
 * whole seconds left and drives loadingBar, then hides itself and invokes the callback set by
 * TimerFinished. ShowAndStart resets and shows it, and Deactivate drops the callback and hides it.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class LCProgressBar : MonoBehaviour {

	public Text mainText;
	public Text subText;

	public enum ProgreeBarType
	{
		CIRCLE1 = 1, 
		RECTANGLE1 = 2
	}

	public ProgreeBarType barType = ProgreeBarType.CIRCLE1;
	public Image loadingBar;
	private Action timeFinishedCallback;

	public float startTime;
	[SerializeField]
	private float currentAmount;
	private float totalDuration = 25f;

	public void TimerFinished(Action callback) {
		this.timeFinishedCallback = callback;
	}
		
	void Start () {
		this.mainText.text = "Waiting";
	}

	void Update() {
		if (this.currentAmount < this.totalDuration) {
						this.currentAmount += Time.deltaTime;
						// The cast truncates: 24.6 seconds left shows "24".
						mainText.text = ((int)(this.totalDuration - this.currentAmount)) + "";
				} else {
						mainText.text = "0";

						// Hiding stops further Update calls, so the callback runs once per
						// countdown.
						this.gameObject.SetActive(false);
						if (this.timeFinishedCallback != null) {

								this.timeFinishedCallback ();
						} 
				}

		if (barType == ProgreeBarType.CIRCLE1) {
			// With 5 of 25 seconds gone, the circle shows 0.8 left and the rectangle 0.2 filled.
			loadingBar.fillAmount = (this.totalDuration - currentAmount) / totalDuration;
		} else if (barType == ProgreeBarType.RECTANGLE1) {
			loadingBar.fillAmount = currentAmount / totalDuration;
		}
	}

	public void ShowAndStart() {
		currentAmount = 0;
		this.gameObject.SetActive (true);
	}

	/// <summary>
	/// The new duration stays for later parameterless ShowAndStart calls.
	/// </summary>
	public void ShowAndStart(float duration) {
		this.totalDuration = duration;
		currentAmount = 0;
		this.gameObject.SetActive (true);
	}
		

	public void Deactivate() {
		this.timeFinishedCallback = null;

		this.gameObject.SetActive(false);
	}
}
