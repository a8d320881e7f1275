/*
 * Holds a Storage record of three long counters, read from PlayerPrefs JSON on the first access to
 * root and cached after that. SaveData serializes the cached record and flushes PlayerPrefs to
 * disk.
 */
using UnityEngine;

public static class ScoreBoardModel {
	[System.Serializable]
	public class Storage {
		public long t;
		public long h;
		public long e;
	}
	private static Storage _root;
	public static Storage root {
		get {
			if (_root == null) {
				string jsonValue = PlayerPrefs.GetString(_storageKey);
				Debug.Log (_storageKey + " : " + jsonValue);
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
	private static string _storageKey = "phscoreboard";
	public static void SaveData(){
		string jsonStorage = JsonUtility.ToJson(_root);
		PlayerPrefs.SetString (_storageKey, jsonStorage);
		PlayerPrefs.Save ();
	}
	public static void ResetData(){
		_root = null;
		PlayerPrefs.SetString (_storageKey, string.Empty);
		// Touching root here recreates a zeroed record and saves it.
		Storage f = root;
	}
}
