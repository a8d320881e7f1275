/*
 * Caches a Storage record of six string fields, loading it from PlayerPrefs JSON on the first
 * access to root and creating and saving an empty record when nothing is stored. Changes persist
 * only after SaveData.
 */
using UnityEngine;

public static class SocialIDsModel {
	[System.Serializable]
	public class Storage {
		public string f;
		public string t;
		public string g;
		public string i;
		public string gc;
		public string gp;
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
	private static string _storagekey = "phsocialids";
	public static void SaveData(){
		string jsonStorage = JsonUtility.ToJson(_root);
		PlayerPrefs.SetString (_storagekey, jsonStorage);
		PlayerPrefs.Save ();
	}
	/// <summary>
	/// ResetData drops the cached record and blanks the stored JSON, then reads root so that a
	/// fresh empty record is saved.
	/// </summary>
	public static void ResetData(){
		_root = null;
		PlayerPrefs.SetString (_storagekey, string.Empty);
		Storage f = root;
	}
}
