/*
 * Decides when to ask the player for a store rating and keeps the next allowed prompt date in
 * PlayerPrefs as a UTC string. ShowIfQualified builds the pop-up only when that date has passed,
 * or when asked is true, and the device is online. Each answer postpones the next prompt by a
 * fixed number of days through SetupNextRateDate. Ratings of 4 or more instead switch to the
 * second content panel, which offers the store.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class AlertRateUs : LCAlertBase
{
	const string sceneName = "AlertRateUs";
	const string eventAction = "RateUs";
	
	public Sprite spriteRateFilled;
	public Text storeRateText;

	public Image[] stars = new Image[5];

	public static AlertRateUs curInstance;

	private void Start()
	{
		content1.gameObject.SetActive(true);
		content2.gameObject.SetActive(false);
		
		string storeName = "Store";
		storeName = "Play Store";
		storeRateText.text = "Will you help us by rating us in " + storeName + " and maybe write a review ?";
	}


	private static string _rateNextDateKey = "RateNextDateKey";

	/// <summary>
	/// Shows the pop-up only once the stored next-rate date has passed (or when asked for) and
	/// there is a network connection.
	/// </summary>
	public static void ShowIfQualified(MonoBehaviour sentBy, bool asked = false)
	{
		if (curInstance != null)
		{
			LCLog.Debug("AlertRateUs Screen is already visible");
		}
		else
		{
			DateTime nxtRateD = NextRateDate();
			// Negative while the stored date is still ahead; a date two days away gives about
			// -2880 minutes, so the pop-up is skipped unless asked.
			TimeSpan needToWait = DateTime.UtcNow.Subtract(nxtRateD);
			if (needToWait.TotalMilliseconds < 0 && !asked)
			{
				LCLog.Debug("Pending : " + needToWait.TotalMinutes + " minutes");
			}
			else
			{
				if (!CardApp.haveInternet())
				{
					LCAnalytics.Event(eventAction, "NoNet");
				}
				else
				{
					GameObject prefab = Resources.Load("LCGAlerts/AlertRateUsPrefab") as GameObject;
					GameObject go = GameObject.Instantiate(prefab, sentBy.transform, false);
					curInstance = go.GetComponent<AlertRateUs>();
					curInstance.sender = sentBy;
				}
			}
		}
	}

	public void actRate(int rating)
	{
		// Fills stars[0] to stars[rating - 1], so rating must stay between 0 and the array length.
		for (int i = 1; i <= rating; i++)
		{
			stars[i - 1].sprite = spriteRateFilled;
		}
		LCMicroAnalytics.LogRating(rating);
		DismissAndStoreNext(0.5f, rating);
	}

	public void actMaybeLater()
	{
		SetupNextRateDate(6);
		DismissMe();
	}
	public void actRateNow()
	{
		SetupNextRateDate(20);
		OpenStoreForRating();
		DismissMe();
	}

	//Event functions
	public static void OpenStoreForRating()
	{
		string URL = CardApp.TargetStoreUrl();
		if (!string.IsNullOrEmpty(URL))
		{
			LCAnalytics.Event(eventAction, "Opening");
			Application.OpenURL(URL);
		}
		else
		{
			LCAnalytics.Event(eventAction, "Failed");
		}
	}
	public void actCancel()
	{
		LCAnalytics.Event(eventAction, "Cancelled");
		SetupNextRateDate(7);
		DismissMe();
	}
	
	private void DismissAndStoreNext(float secs, int rating)
	{
		// Ratings below 4 end the pop-up: a 3 waits 15 days and anything lower waits 30. Ratings
		// of 4 or 5 store no new date here.
		int minRateExpected = 4;
		if (rating < minRateExpected)
		{
			if (rating == 3)
			{
				SetupNextRateDate(15);
			}
			else
			{
				SetupNextRateDate(30);
			}

			AlertToast.Show("Thanks for rating us !");
			DismissMe();
		}
		else
		{
			content1.gameObject.SetActive(false);
			content2.gameObject.SetActive(true);
		}
	}

	public static void DismissMe()
	{
		if (curInstance != null)
		{
			curInstance.DismissMeBasics();
			curInstance = null;
		}
	}

	public static DateTime NextRateDate()
	{
		string dateStr = PlayerPrefs.GetString(_rateNextDateKey);
		// With no stored date, the first check schedules the prompt two days out, so with empty
		// PlayerPrefs the pop-up is not shown unless asked is true.
		if (string.IsNullOrEmpty(dateStr))
		{
			dateStr = SetupNextRateDate(2);
			LCLog.Debug("Next Rate Date Set");
		}
		return LCStorage.ParseStoredDate(dateStr);
	}

	public static string SetupNextRateDate(int days)
	{
		string dateStr;
		dateStr = DateTime.UtcNow.AddDays(days).ToString("U", CultureInfo.InvariantCulture);

		PlayerPrefs.SetString(_rateNextDateKey, dateStr);
		PlayerPrefs.Save();
		return dateStr;
	}
}
