/*
 * Keeps one Storage record cached in a static field and persisted as JSON in PlayerPrefs under a
 * single key. root loads the record on first use, and changes to its fields stay in memory until
 * SaveData writes the whole record.
 */
using UnityEngine;

public static class PersonalInfoModel {
	[System.Serializable]
	public class Storage {
		public string n;
		public string e;
		public long s;
		public string c;
		public string p;
	}
	private static Storage _root;
	public static Storage root {
		get {
			if (_root == null) {
				string jsonValue = PlayerPrefs.GetString(_storagekey);
				Debug.Log (_storagekey + " : " + jsonValue);
				if (jsonValue == null || jsonValue == string.Empty) {
					Debug.Log (_storagekey + " : Create New");
					_root = new Storage ();
					SaveData ();
				} else {
					Debug.Log (_storagekey + " : Return existing");
					_root = JsonUtility.FromJson<Storage> (jsonValue);
				}
			}
			return _root;
		}
	}
	private static string _storagekey = "phpersonalinfos";
	public static void SaveData(){
		string jsonStorage = JsonUtility.ToJson(_root);
		PlayerPrefs.SetString (_storagekey, jsonStorage);
		PlayerPrefs.Save ();
	}
	public static void ResetData(){
		_root = null;
		PlayerPrefs.SetString (_storagekey, string.Empty);
		// Reading root after the cache and the stored value are cleared creates an empty Storage
		// and saves it at once.
		Storage f = root;
	}
}
