/*
 * Holds one Storage record of three long values, loaded lazily from PlayerPrefs JSON by root and
 * written back whole by SaveData. Callers change root's fields and then call SaveData to persist
 * them.
 */
using UnityEngine;

public static class PurchasesModel {
	[System.Serializable]
	public class Storage {
		public long t;
		public long c;
		public long n;
	}
	private static Storage _root;
	public static Storage root {
		get {
			if (_root == null) {
				string jsonValue = PlayerPrefs.GetString(_storageKey);
				Debug.Log (_storageKey + " : " + jsonValue);
				// PlayerPrefs.GetString returns an empty string for a missing key, so a first run
				// and a reset both end here.
				if (jsonValue == null || jsonValue == string.Empty) {
					Debug.Log (_storageKey + " : Create New");
					_root = new Storage ();
					SaveData ();
				} else {
					Debug.Log (_storageKey + " : Return existing");
					_root = JsonUtility.FromJson<Storage> (jsonValue);
				}
			}
			return _root;
		}
	}
	private static string _storageKey = "phpurchases";
	public static void SaveData(){
		string jsonStorage = JsonUtility.ToJson(_root);
		PlayerPrefs.SetString (_storageKey, jsonStorage);
		PlayerPrefs.Save ();
	}
	public static void ResetData(){
		_root = null;
		PlayerPrefs.SetString (_storageKey, string.Empty);
		Storage f = root;
	}
}
