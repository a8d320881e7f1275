/*
 * Periodically removes one stale table from the database, at most once every 20 minutes while the
 * app runs. It picks one of the three public table lists at random and queries it for the oldest
 * table whose tu value is at least 10 minutes old. For each key found it queues deletions of that
 * key from five table lists. The deletions are added to LCFireService.queuedMsgs for later
 * processing and are not written here.
 */
using UnityEngine;
using Firebase.Database;

public static class BrateDorMaintenance
{
	private const string category = "FireMaint";
	/// <summary>
	/// Holds MinValue until the first run, so the first call always proceeds.
	/// </summary>
	private static System.DateTime lastFetchTime;

	public static void FetchAndClearOldTable()
	{
		if(lastFetchTime != System.DateTime.MinValue)
		{
			System.DateTime dateTime = System.DateTime.UtcNow;
			double timeDiff = dateTime.Subtract(lastFetchTime).TotalMinutes;
			// A call made 12 minutes after the last run is skipped; one made 25 minutes after it
			// proceeds.
			if (timeDiff < 20) {
				LogMaintenance("Ignore: " + timeDiff);
				return;
			}
		}
		// The timestamp is set before the query runs, so a failed or empty query still starts a
		// new 20-minute wait.
		lastFetchTime = System.DateTime.UtcNow;

		GamesDatabase.GameType gameType = Game.gameType;
		// The int overload excludes its upper bound, so rndPick is 0, 1 or 2.
		int rndPick = Random.Range(0,3);
		string firebaseChild;
		if(rndPick == 0)
		{
			firebaseChild = "tables-new";
		} else if(rndPick == 1) {
			firebaseChild = "tables-prog";
		} else {
			firebaseChild = "tables-full";
		}
		
		LogMaintenance("Rand: " + rndPick + " : " + firebaseChild);
		string pathSuffix = "/" + BrateDorUtils.GameTypeID (gameType) + "/v1";
		string pvtPath = "tables-pvt" + pathSuffix;

		string reqPath = firebaseChild + pathSuffix;

		// 600000 ms is 10 minutes, so only tables whose tu is at least 10 minutes old match.
		double minAgo = LCStorage.UnixTimeStamp().TotalMilliseconds - (600000);
		// EndAt(minAgo) with LimitToFirst(1) returns the single entry with the smallest tu value
		// at or below minAgo.
		FirebaseDatabase.DefaultInstance
			.GetReference(reqPath)
			.OrderByChild("tu")
				.EndAt(minAgo)
				.LimitToFirst(1)
				.GetValueAsync().ContinueWith(task => {
					string errorMsg = BrateDorUtils.taskErrorMsg(task);
					if (string.IsNullOrEmpty(errorMsg)) {
						DataSnapshot snapshot = task.Result;
						string rawJson = snapshot.GetRawJsonValue();
						if (string.IsNullOrEmpty(rawJson)) {
							LCAnalytics.Event (category, "NoData");
							LogMaintenance("Completed: null");
						} else {
							LogMaintenance("Completed: " + rawJson);
							JSONObject jsonObject = new JSONObject(rawJson);
							if(jsonObject != null)
							{
								foreach (string tableKey in jsonObject.keys) {
									LogMaintenance(tableKey);
									LCAnalytics.Event (category, "Proceed");
									LCFireQueue queue = new LCFireQueue(category);
									queue.isReliable = false;
									// Delete Tables
									LCFireMsg msg1 = new LCFireMsg("PvtTable", pvtPath +"/" + tableKey, null);
									queue.msgs.Add(msg1);
									// Delete Tables - Reqs
									LCFireMsg msg2 = new LCFireMsg("ReqTable", "tables-reqs" + pathSuffix + "/" + tableKey, null);
									queue.msgs.Add(msg2);
									// Delete Tables - Full
									LCFireMsg msg3 = new LCFireMsg("FullTable", "tables-full" + pathSuffix + "/" + tableKey, null);
									queue.msgs.Add(msg3);
									// Delete Tables - New
									LCFireMsg msg4 = new LCFireMsg("NewTable", "tables-new" + pathSuffix + "/" + tableKey, null);
									queue.msgs.Add(msg4);
									// Delete Tables - Prog
									LCFireMsg msg5 = new LCFireMsg("InProgTable", "tables-prog" + pathSuffix + "/" + tableKey, null);
									queue.msgs.Add(msg5);
									LCFireService.queuedMsgs.Add(queue);
								}
							}
						}
					} else {
						LogMaintenance("Error: " + errorMsg);
					}
				});
	}



	private static void LogMaintenance(string msg) {
	}



}
