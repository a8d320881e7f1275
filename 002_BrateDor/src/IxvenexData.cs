/*
 * Tracks coin, potion and point balances and item ownership. Totals sum every record returned by
 * AllDeviceRecommendedData, while changes go only to the current device's record, which is then
 * saved and uploaded. Coins and potions move through updateCoins and updatePotions, which shift
 * the running total t and one category counter. Permanent ownership is a level in the current
 * record. Temporary ownership is an expiry in seconds since the Unix epoch, kept in a local
 * temporary record that is saved locally.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IxvenexData
{
	/// <summary>
	/// SPENT subtracts from a balance and every other value adds; NONE makes the update methods
	/// return with nothing changed or saved.
	/// </summary>
	public enum CurrencyUpdateType
	{
		NONE = 0,
		SPENT = 1,
		EARNED = 2,
		REWARD = 3,
		BOUGHT = 4,
	}

	/// <summary>
	/// A fixed 50 is added to the summed t balances: records holding 30 and 20 give 100, and a
	/// single record at 0 gives 50.
	/// </summary>
	public static long totalCoins ()
	{
		long total = 0;
		foreach (DeviceDataModel.DeviceStorage dev in AllDeviceRecommendedData ()) {
			total += dev.CS.t;
		}
		return total + 50;
	}

	public static void earnedCoins (int quantity)
	{
		updateCoins (quantity, CurrencyUpdateType.EARNED);
	}

	public static void rewardPotions (int quantity)
	{
		updatePotions (quantity, CurrencyUpdateType.REWARD);
	}

	/// <summary>
	/// For any type but NONE, t changes together with exactly one of e, r, b or s, and the record
	/// is saved and uploaded on every such call.
	/// </summary>
	private static void updateCoins (int quantity, CurrencyUpdateType updateType)
	{
		if (updateType == CurrencyUpdateType.NONE) {
			return;
		}
		if (updateType == CurrencyUpdateType.SPENT) {
			DeviceDataModel.curDeviceData.CS.t -= quantity;
		} else {
			DeviceDataModel.curDeviceData.CS.t += quantity;
		}
		switch (updateType) {
		case CurrencyUpdateType.EARNED:
			// h keeps the largest single earned amount, not a sum: earning 40 when h is 25 sets it
			// to 40, and a later 10 leaves it there.
			if (quantity > DeviceDataModel.curDeviceData.CS.h) {
				DeviceDataModel.curDeviceData.CS.h = quantity;
			}
			DeviceDataModel.curDeviceData.CS.e += quantity;
			break;
		case CurrencyUpdateType.REWARD:
			DeviceDataModel.curDeviceData.CS.r += quantity;
			break;
		case CurrencyUpdateType.BOUGHT:
			DeviceDataModel.curDeviceData.CS.b += quantity;
			break;
		case CurrencyUpdateType.SPENT:
			DeviceDataModel.curDeviceData.CS.s += quantity;
			break;
		}
		DeviceDataModel.SaveAndUploadCurDevData ();
	}

	/// <summary>
	/// Same sum over the PO balances with a fixed 5 added; records holding 3 and 4 give 12.
	/// </summary>
	public static long totalPotions ()
	{
		long total = 0;
		foreach (DeviceDataModel.DeviceStorage dev in AllDeviceRecommendedData ()) {
			total += dev.PO.t;
		}
		return total + 5;
	}

	public static void spendPotions (int quantity)
	{
		updatePotions (quantity, CurrencyUpdateType.SPENT);
	}

	private static void updatePotions (int quantity, CurrencyUpdateType updateType)
	{
		if (updateType == CurrencyUpdateType.NONE) {
			return;
		}
		if (updateType == CurrencyUpdateType.SPENT) {
			DeviceDataModel.curDeviceData.PO.t -= quantity;
		} else {
			DeviceDataModel.curDeviceData.PO.t += quantity;
		}
		switch (updateType) {
		case CurrencyUpdateType.EARNED:
			if (quantity > DeviceDataModel.curDeviceData.PO.h) {
				DeviceDataModel.curDeviceData.PO.h = quantity;
			}
			DeviceDataModel.curDeviceData.PO.e += quantity;
			break;
		case CurrencyUpdateType.REWARD:
			DeviceDataModel.curDeviceData.PO.r += quantity;
			break;
		case CurrencyUpdateType.BOUGHT:
			DeviceDataModel.curDeviceData.PO.b += quantity;
			break;
		case CurrencyUpdateType.SPENT:
			DeviceDataModel.curDeviceData.PO.s += quantity;
			break;
		}
		DeviceDataModel.SaveAndUploadCurDevData ();
	}

	/// <summary>
	/// No fixed amount is added here, so with no points recorded the result is 0.
	/// </summary>
	public static long totalPoints ()
	{
		long total = 0;
		foreach (DeviceDataModel.DeviceStorage dev in AllDeviceRecommendedData ()) {
			total += dev.PS.t;
		}
		return total;
	}

	/// <summary>
	/// The score goes into the device total and into both e and t on the scoreboard root, and h
	/// records it if it is the largest single score so far.
	/// </summary>
	public static void updatePoints (int quantity)
	{
		if (quantity > DeviceDataModel.curDeviceData.PS.h) {
			DeviceDataModel.curDeviceData.PS.h = quantity;
		}
		DeviceDataModel.curDeviceData.PS.t += quantity;
		ScoreBoardModel.root.e += quantity;
		ScoreBoardModel.root.t += quantity;
		DeviceDataModel.SaveAndUploadCurDevData ();
	}

	public static bool haveItem (string itemType)
	{
		return curLevel (itemType) > 0;
	}

	/// <summary>
	/// An expiry of now plus 1800 seconds logs 30 minutes left and returns true; a missing item
	/// reads as 0, which is never ahead of now.
	/// </summary>
	public static bool haveTempraryItem (string itemType)
	{
		TimeSpan sinceEpoch = DateTime.UtcNow - new DateTime (1970, 1, 1);
		long nowSecs = (long)sinceEpoch.TotalSeconds;
		long expiry = curTempLevel (itemType);
		if (expiry > nowSecs) {
			LCLog.Debug ("Temp Item Time Left: " + ((expiry - nowSecs) / 60) + " minutes: " + expiry + "/" + nowSecs);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Takes records from every device except the one whose DI matches this device's identifier,
	/// then adds curDeviceData, so this device is counted once, from its in-memory copy.
	/// </summary>
	private static List<DeviceDataModel.DeviceStorage> AllDeviceRecommendedData ()
	{
		List<DeviceDataModel.DeviceStorage> list = new List<DeviceDataModel.DeviceStorage> ();
		foreach (DeviceDataModel.DeviceStorage dev in DeviceDataModel.AllDevicesData.devices) {
			if (dev.DI != SystemInfo.deviceUniqueIdentifier) {
				list.Add (dev);
			}
		}
		if (!list.Contains (DeviceDataModel.curDeviceData)) {
			list.Add (DeviceDataModel.curDeviceData);
		}
		return list;
	}

	/// <summary>
	/// Free base themes, deck fronts and deck backs give 1. Otherwise the first positive value
	/// across the merged records wins. For ads-free it is read from UG.af. For base themes and deck
	/// fronts it comes from the UG field named by the storage prefix plus the index, found by
	/// turning UG into JSON. Everything else gives 0.
	/// </summary>
	public static long curLevel (string itemType)
	{
		List<DeviceDataModel.DeviceStorage> devices = AllDeviceRecommendedData ();
		if (string.IsNullOrEmpty (itemType)) {
			return 0;
		}
		int index = InAppCons.itemIndex (itemType);
		if (InAppCons.IsBaseTheme (itemType) && LThemeBuilder.FreeBaseThemes ().Contains (index)) {
			return 1;
		}
		if (InAppCons.IsDeckFront (itemType) && LThemeBuilder.FreeDeckFront ().Contains (index)) {
			return 1;
		}
		if (InAppCons.IsDeckBack (itemType) && LThemeBuilder.FreeDeckBack ().Contains (index)) {
			return 1;
		}
		if (InAppCons.PID_ADS_FREE () == itemType) {
			foreach (DeviceDataModel.DeviceStorage dev in devices) {
				if (dev.UG.af > 0) {
					return dev.UG.af;
				}
			}
			return 0;
		}
		if (InAppCons.IsBaseTheme (itemType) || InAppCons.IsDeckFront (itemType)) {
			foreach (DeviceDataModel.DeviceStorage dev in devices) {
				string json = JsonUtility.ToJson (dev.UG);
				JSONObject upgrades = new JSONObject (json, -2, false, false);
				JSONObject field = upgrades.GetField (InAppCons.ItemUpgradeStoragePrefix (itemType) + index);
				if (field != null && field.i > 0) {
					return field.i;
				}
			}
			return 0;
		}
		return 0;
	}

	/// <summary>
	/// Reads only the local temporary record and uses no free-item lists, so its result is an
	/// expiry in seconds or 0, not a level.
	/// </summary>
	public static long curTempLevel (string itemType)
	{
		DeviceDataModel.DeviceStorage tempData = DeviceDataModel.LocalTempData;
		if (string.IsNullOrEmpty (itemType)) {
			return 0;
		}
		if (InAppCons.PID_ADS_FREE () == itemType) {
			if (tempData.UG.af > 0) {
				return tempData.UG.af;
			}
			return 0;
		}
		int index = InAppCons.itemIndex (itemType);
		if (InAppCons.IsBaseTheme (itemType) || InAppCons.IsDeckFront (itemType)) {
			string json = JsonUtility.ToJson (tempData.UG);
			JSONObject upgrades = new JSONObject (json, -2, false, false);
			JSONObject field = upgrades.GetField (InAppCons.ItemUpgradeStoragePrefix (itemType) + index);
			if (field != null && field.i > 0) {
				return field.i;
			}
			return 0;
		}
		return 0;
	}

	public static void upgradeLevel (string itemType, bool isTempOwnershipReward)
	{
		TimeSpan sinceEpoch = DateTime.UtcNow - new DateTime (1970, 1, 1);
		// With durfree at 2 the expiry is now plus 7200 seconds.
		long expiry = (long)sinceEpoch.TotalSeconds + 3600 * AppPrefModel.curPrefs.durfree;
		if (itemType == InAppCons.PID_ADS_FREE ()) {
			if (isTempOwnershipReward) {
				// The temporary ad-free expiry is stored locally and is never uploaded.
				DeviceDataModel.LocalTempData.UG.af = expiry;
				DeviceDataModel.SaveLocalTempData ();
			} else if (!haveItem (itemType)) {
				DeviceDataModel.curDeviceData.UG.af = 1;
				DeviceDataModel.SaveAndUploadCurDevData ();
			}
			return;
		}
		// Indexes 1 to 12 map onto tb fields; any other index writes nothing yet still saves, and
		// no ownership check is made first.
		if (InAppCons.IsBaseTheme (itemType)) {
			var tempUG = DeviceDataModel.LocalTempData.UG;
			var curUG = DeviceDataModel.curDeviceData.UG;
			switch (InAppCons.itemIndex (itemType)) {
			case 1: if (isTempOwnershipReward) { tempUG.tb1 = expiry; } else { curUG.tb1 = 1; } break;
			case 2: if (isTempOwnershipReward) { tempUG.tb2 = expiry; } else { curUG.tb2 = 1; } break;
			case 3: if (isTempOwnershipReward) { tempUG.tb3 = expiry; } else { curUG.tb3 = 1; } break;
			case 4: if (isTempOwnershipReward) { tempUG.tb4 = expiry; } else { curUG.tb4 = 1; } break;
			case 5: if (isTempOwnershipReward) { tempUG.tb5 = expiry; } else { curUG.tb5 = 1; } break;
			case 6: if (isTempOwnershipReward) { tempUG.tb6 = expiry; } else { curUG.tb6 = 1; } break;
			case 7: if (isTempOwnershipReward) { tempUG.tb7 = expiry; } else { curUG.tb7 = 1; } break;
			case 8: if (isTempOwnershipReward) { tempUG.tb8 = expiry; } else { curUG.tb8 = 1; } break;
			case 9: if (isTempOwnershipReward) { tempUG.tb9 = expiry; } else { curUG.tb9 = 1; } break;
			case 10: if (isTempOwnershipReward) { tempUG.tb10 = expiry; } else { curUG.tb10 = 1; } break;
			case 11: if (isTempOwnershipReward) { tempUG.tb11 = expiry; } else { curUG.tb11 = 1; } break;
			case 12: if (isTempOwnershipReward) { tempUG.tb12 = expiry; } else { curUG.tb12 = 1; } break;
			}
			if (isTempOwnershipReward) {
				DeviceDataModel.SaveLocalTempData ();
			} else {
				DeviceDataModel.SaveAndUploadCurDevData ();
			}
			return;
		}
		// A deck front already owned permanently gets no grant, temporary ones included. Only the
		// listed indexes have td fields, and deck backs or other types change nothing.
		if (InAppCons.IsDeckFront (itemType)) {
			int index = InAppCons.itemIndex (itemType);
			if (!haveItem (itemType)) {
				var tempUG = DeviceDataModel.LocalTempData.UG;
				var curUG = DeviceDataModel.curDeviceData.UG;
				switch (index) {
				case 1: if (isTempOwnershipReward) { tempUG.td1 = expiry; } else { curUG.td1 = 1; } break;
				case 2: if (isTempOwnershipReward) { tempUG.td2 = expiry; } else { curUG.td2 = 1; } break;
				case 8: if (isTempOwnershipReward) { tempUG.td8 = expiry; } else { curUG.td8 = 1; } break;
				case 9: if (isTempOwnershipReward) { tempUG.td9 = expiry; } else { curUG.td9 = 1; } break;
				case 14: if (isTempOwnershipReward) { tempUG.td14 = expiry; } else { curUG.td14 = 1; } break;
				case 15: if (isTempOwnershipReward) { tempUG.td15 = expiry; } else { curUG.td15 = 1; } break;
				case 18: if (isTempOwnershipReward) { tempUG.td18 = expiry; } else { curUG.td18 = 1; } break;
				case 25: if (isTempOwnershipReward) { tempUG.td25 = expiry; } else { curUG.td25 = 1; } break;
				}
				if (isTempOwnershipReward) {
					DeviceDataModel.SaveLocalTempData ();
				} else {
					DeviceDataModel.SaveAndUploadCurDevData ();
				}
			}
		}
	}

	public static void ResetData ()
	{
		DeviceDataModel.ResetCurDeviceData ();
		PersonalInfoModel.ResetData ();
		PurchasesModel.ResetData ();
		ScoreBoardModel.ResetData ();
		SocialIDsModel.ResetData ();
	}
}
