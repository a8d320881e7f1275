/*
 * Keeps the player's game progress for this device (currencies, points and upgrade levels) as
 * AES-encrypted JSON in PlayerPrefs, and reconciles it with the per-device copies held remotely
 * for the signed-in account. The current-device record, the list of all of the account's devices
 * and a temporary local record are each loaded lazily on first read. Each is written back through
 * the same path: JsonUtility serializes the object, IxvenexEncryptoAES encrypts it into a string
 * of decimal digits, and PlayerPrefs stores that string. SaveAllDevicesData is the entry point for
 * remote data. It filters the remote records by user ID, decides whether local or remote data wins
 * for this device, and finally saves and uploads the current record.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.IO;

using Fabric.Answers;
using Firebase.Auth;

public static class DeviceDataModel
{
	/// <summary>
	/// Category name for every analytics event raised by SaveAllDevicesData.
	/// </summary>
	private const string evName = "DeviceDataModel";
	
	/// <summary>
	/// PlayerPrefs keys for the current-device record, the all-devices list and the temporary local
	/// record; each value is an encrypted digit string, not plain JSON.
	/// </summary>
	private static string _storagelocalkey = "phlocaldevicesdata";
	private static string _KeyAllDevicesData = "PhKeyAllDevicesData";
	private static string _KeyLocalTempData = "PhKeyLocalTempData";
	
    //================================================================
    //  LOCAL DEVICE DATA
    //================================================================
    
    	[System.Serializable]
    public enum PlayerDevice
    {
        /// <summary>
        /// Values are grouped by tens: mobile platforms at 1–3, web at 11, desktop at 21–23.
        /// </summary>
        MOB_IOS = 1,
        MOB_AND = 2,
        MOB_WIN = 3,
        WEBGL = 11,
        DES_MAC = 21,
        DES_AND = 22,
        DES_WIN = 23
    }
	
	/// <summary>
	/// One device's saved state. The short field names become the JSON keys, so renaming a field
	/// makes previously stored data deserialize without that value.
	/// </summary>
	[System.Serializable]
	public class DeviceStorage {
		
		//LOGGED USER
		public PlayerDevice PD;
		public string DI;
		//CURRENT DEVICE STATES
		public GameCurrency CS;
		//PENDING GLOBAL DEVICE STATES (TO BE TRANSFER/UPDATE GLOBAL TOTALS)
		public GameCurrency PO;
		//PLAYER SETUP POINTS
		public Points PS;
		public Upgrades UG;
		public string PI;
		
		/// <summary>
		/// A fresh record takes the signed-in user's ID if there is one. With no user, PI stays
		/// null, and SaveAllDevicesData later treats that record as unclaimed and gives it to the
		/// account (case 1 adoption or the case 2.1 merge).
		/// </summary>
		public DeviceStorage() {
			LCLog.Debug("DeviceDataModel: Storage Initialized");
			var authUserID = LCFirebase.AuthUserID();
			if (!string.IsNullOrEmpty(authUserID)) {
				PI = authUserID;
			}
			CS = new GameCurrency();
			PO = new GameCurrency();
			PS = new Points();
			UG = new Upgrades();
			DI = SystemInfo.deviceUniqueIdentifier; 
		}
	}
	
	/// <summary>
	/// In MergeRemoteInLocalStorage, h is combined by taking the larger value, while t, r, e, s and
	/// b are added together.
	/// </summary>
	[System.Serializable]
	public class GameCurrency {
		public long t;
		public long h;			//heightScore
		public long r; 			//Rank
		public long e;			//Energy
		public long s; 			//Shineys
		public long b;			//Brushes
	}
	
	[System.Serializable]
	public class Points {
		public long t; 		//Total points
		public long h; 		//Height in stairs climed
	}
	
	/// <summary>
	/// Upgrade levels; MergeRemoteInLocalStorage keeps the higher level for each field it compares.
	/// </summary>
	[System.Serializable]
	public class Upgrades {
		//kAutoClimberId
		public long af; 
		//kBtn1upgradeId
		public long tb0; 
		public long tb1; 
		public long tb2;
		public long tb3;
		public long tb4; 
		public long tb5; 
		public long tb6;
		public long tb7;
		public long tb8; 
		public long tb9; 
		public long tb10;
		public long tb11;
		public long tb12;
		//kTouchAnyUpgradeId
		public long td0; 
		public long td1; 
		public long td2;
		//kSteps8UpgradeId
		public long td8;
		//kSteps9UpgradeId
		public long td9;
		public long td14; 
		public long td15; 
		public long td18; 
		public long td25; 
	}
	
    //================================================================
    //  ALL DEVICES DATA
    //================================================================

	[System.Serializable]
	public class RemoteDevicesStorage {
		/// <summary>
		/// Set in the constructor so that an empty or failed load yields a list with Count 0.
		/// ReloadAllDevicesDataFromStorage relies on this when it logs the count.
		/// </summary>
		public List<DeviceStorage> devices; 
		public RemoteDevicesStorage() {
			devices = new List<DeviceStorage>();
		}
	}
	
    //================================================================
    //  STORAGE
    //================================================================

	
	private static DeviceStorage _curDeviceData = null;
	/// <summary>
	/// The first read loads from PlayerPrefs. Assigning null makes the next read reload from
	/// storage, and ResetCurDeviceData uses this.
	/// </summary>
	public static DeviceStorage curDeviceData {
		get {
			if (_curDeviceData == null) {
				ReloadCurDevicesDataFromStorage();
			}
			return _curDeviceData;
		}
		set {
			_curDeviceData = value;
		}
	}
	
	/// <summary>
	/// Goes through the setter. An empty stored value or one that fails to decrypt becomes a new
	/// DeviceStorage.
	/// </summary>
	public static void ReloadCurDevicesDataFromStorage() {
		string compressedData = PlayerPrefs.GetString(_storagelocalkey);
		LCLog.Debug("ReloadCurDevicesDataFromStorage() : " + compressedData);
		curDeviceData = DecryptDeviceData(compressedData);
	}
	
	//Saves on PlayerPrefs and fire
	public static void SaveAndUploadCurDevData() {
		// SaveCurDevData writes locally and returns the encrypted string, so the upload sends
		// exactly the text that was stored on the device.
		LCLog.Debug("SaveAndUploadCurDevData()");
		var compressedData = SaveCurDevData();
		LCFirebase.DBWriteDeviceData(compressedData);
	}
	
	/// <summary>
	/// Reads through the curDeviceData property, so calling this before anything has been loaded
	/// first loads (or creates) the record and then saves it.
	/// </summary>
	public static String SaveCurDevData() {
		LCLog.Debug("SaveCurDevData()");
		LCFirebase.DBHackProofAndClean();
		String data = JsonUtility.ToJson(curDeviceData);
		IxvenexEncryptoAES encactory = new IxvenexEncryptoAES();
		string compressedData = encactory.EncryptToString(data);
		PlayerPrefs.SetString(_storagelocalkey, compressedData);
		PlayerPrefs.Save();
		
		return compressedData;
	}
	
	//Should not be used in normal flow. 
	public static void ResetCurDeviceData() {
		// Clears the in-memory record and the stored string. The final read then reloads from the
		// now-empty key, which leaves a brand-new DeviceStorage in place.
		LCLog.Debug("DeviceDataModel: ResetCurDeviceData()");
		curDeviceData = null;
		PlayerPrefs.SetString(_storagelocalkey, string.Empty);
		var x = curDeviceData;
	}
	
	/// <summary>
	/// Turns a stored digit string back into a record. A null or empty input gives a new record.
	/// Any exception along the way is reported to analytics and also gives a new record. Such
	/// exceptions include a digit string whose length is not a multiple of 3, a failed decryption,
	/// or bad JSON.
	/// </summary>
	public static DeviceStorage DecryptDeviceData(string compressedData) {
		DeviceStorage myobject = null;
		IxvenexEncryptoAES encactory = new IxvenexEncryptoAES();
		
		if (compressedData == null || compressedData == string.Empty)  {
			LCLog.Debug("DecryptDeviceData() : Create New");
			myobject = new DeviceStorage();
		}
		else {
			try
			{
				string data = compressedData;
				LCLog.Debug("DecryptDeviceData(): (1) Decompress Success");
				string decryptedData = encactory.DecryptString(data); 
				LCLog.Debug("DecryptDeviceData(): (2)Decrypt Success");
				myobject = JsonUtility.FromJson<DeviceStorage>(decryptedData);
				LCLog.Debug("DecryptDeviceData(): (3)Model Build Success");
			}
			catch(System.Exception ex) {
				LCAnalytics.Exception(ex, "Decrypt", "DeviceData");
				myobject = new DeviceStorage();
			}
		}
		return myobject;
	}
	
	private static DeviceStorage _LocalTempData = null;
	private static RemoteDevicesStorage _AllDevicesData = null;
	
	/// <summary>
	/// There is no setter: this list changes only through ReloadAllDevicesDataFromStorage, which
	/// SaveAllDevicesData and RemoveRemoteDevicesData call after writing the key.
	/// </summary>
	public static RemoteDevicesStorage AllDevicesData {
		get {
			if (_AllDevicesData == null) {
				ReloadAllDevicesDataFromStorage();				
			}
			return _AllDevicesData;			
		}
	}
	
	public static void ReloadAllDevicesDataFromStorage() {
		string compressedData = PlayerPrefs.GetString(_KeyAllDevicesData);
		_AllDevicesData = DecryptAllDeviceData(compressedData);
		LCLog.Debug("ReloadAllDevicesDataFromStorage(): " + _AllDevicesData.devices.Count);
	}
		
	/// <summary>
	/// Same lazy pattern as curDeviceData, but stored under its own key.
	/// </summary>
	public static DeviceStorage LocalTempData {
		get {
			if (_LocalTempData == null) {
				ReloadLocalTempDataFromStorage();
			}
			return _LocalTempData;
		}
		set {
			_LocalTempData = value;
		}
	}
	
	public static void ReloadLocalTempDataFromStorage() {
		string compressedData = PlayerPrefs.GetString(_KeyLocalTempData);
		_LocalTempData = DecryptLocalTempData(compressedData);
		LCLog.Debug("ReloadLocalTempDataFromStorage()");
	}
	
	public static String SaveLocalTempData() {
		LCLog.Debug("SaveLocalTempData()");
		LCFirebase.DBHackProofAndClean();
		// Serializes the backing field rather than the property, so LocalTempData must have been
		// read or assigned earlier for there to be a record to write.
		String data = JsonUtility.ToJson(_LocalTempData);
		IxvenexEncryptoAES encactory = new IxvenexEncryptoAES();
		string compressedData = encactory.EncryptToString(data);
		
		PlayerPrefs.SetString(_KeyLocalTempData, compressedData);
		PlayerPrefs.Save();
		
		return compressedData;
	}

	/// <summary>
	/// Same decode path and fallbacks as DecryptDeviceData, but builds the list of all devices.
	/// </summary>
	public static RemoteDevicesStorage DecryptAllDeviceData(string compressedData) {
		RemoteDevicesStorage myobject = null;
		IxvenexEncryptoAES encactory = new IxvenexEncryptoAES();
		
		if (compressedData == null || compressedData == string.Empty) {
			LCLog.Debug("DecryptAllDeviceData() : Create New");
			myobject = new RemoteDevicesStorage();
		}
		else {
			try
			{
				string data = compressedData;
				LCLog.Debug("DecryptAllDeviceData(): (1) Decompress Success");
				string decryptedData = encactory.DecryptString(data); 
				LCLog.Debug("DecryptAllDeviceData(): (2)Decrypt Success");
				myobject = JsonUtility.FromJson<RemoteDevicesStorage>(decryptedData);
				LCLog.Debug("DecryptAllDeviceData(): (3)Model Build Success");
			}
			catch(System.Exception ex){
				LCAnalytics.Exception(ex, "Decrypt", "AllDeviceData");
				myobject = new RemoteDevicesStorage();
			}
		}
		return myobject;
	}
	
	/// <summary>
	/// Same decode path and fallbacks as DecryptDeviceData, under the temporary-data key.
	/// </summary>
	public static DeviceStorage DecryptLocalTempData(string compressedData) {
		DeviceStorage myobject = null;
		IxvenexEncryptoAES encactory = new IxvenexEncryptoAES();
		
		if (compressedData == null || compressedData == string.Empty) {
			LCLog.Debug("DecryptLocalTempData() : Create New");
			myobject = new DeviceStorage();
		}
		else {
			try
			{
				string data = compressedData;
				LCLog.Debug("DecryptLocalTempData(): (1) Decompress Success: " + data);
				string decryptedData = encactory.DecryptString(data); 
				LCLog.Debug("DecryptLocalTempData(): (2)Decrypt Success: " + decryptedData);
				myobject = JsonUtility.FromJson<DeviceStorage>(decryptedData);
				LCLog.Debug("DecryptLocalTempData(): (3)Model Build Success");
			}
			catch(System.Exception ex){
				LCAnalytics.Exception(ex, "Decrypt", "LocalTempData");
				myobject = new DeviceStorage();
			}
		}
		return myobject;
	}
	
	
	/// <summary>
	/// Folds a remote record into the local one in place. Running totals are added: for example,
	/// local CS.t 100 plus remote 40 gives 140. Height fields keep the larger value: local CS.h 7
	/// and remote 9 gives 9. The upgrade levels compared below also keep the larger value.
	/// </summary>
	private static void MergeRemoteInLocalStorage(DeviceStorage local, DeviceStorage remote) {
		local.CS.t += remote.CS.t;
		local.CS.e += remote.CS.e;
		local.CS.r += remote.CS.r;
		
		local.CS.s += remote.CS.s;
		local.CS.b += remote.CS.b;
		
		if (remote.CS.h > local.CS.h) {
			local.CS.h = remote.CS.h;
		}
		
		
		local.PO.t += remote.PO.t;
		local.PO.e += remote.PO.e;
		local.PO.r += remote.PO.r;
		
		local.PO.s += remote.PO.s;
		local.PO.b += remote.PO.b;

		if (remote.PO.h > local.PO.h) {
			local.PO.h = remote.PO.h;
		}
		
		//POINTS
		local.PS.t += remote.PS.t;
		if (remote.PS.h > local.PS.h) {
			local.PS.h = remote.PS.h;
		}
		
		// Taking the maximum means merging the same remote record twice leaves these levels
		// unchanged, whereas the added totals above would count it twice.
		if (remote.UG.tb1 > local.UG.tb1) {
			local.UG.tb1 = remote.UG.tb1;
		}
		
		if (remote.UG.tb2 > local.UG.tb2) {
			local.UG.tb2 = remote.UG.tb2;
		}
		
		if (remote.UG.tb3 > local.UG.tb3) {
			local.UG.tb3 = remote.UG.tb3;
		}
		
		if (remote.UG.tb4 > local.UG.tb4) {
			local.UG.tb4 = remote.UG.tb4;
		}
		
		if (remote.UG.tb5 > local.UG.tb5) {
			local.UG.tb5 = remote.UG.tb5;
		}
		
		if (remote.UG.tb6 > local.UG.tb6) {
			local.UG.tb6 = remote.UG.tb6;
		}
		
		if (remote.UG.tb7 > local.UG.tb7) {
			local.UG.tb7 = remote.UG.tb7;
		}
		
		if (remote.UG.tb8 > local.UG.tb8) {
			local.UG.tb8 = remote.UG.tb8;
		}
		
		if (remote.UG.tb9 > local.UG.tb9) {
			local.UG.tb9 = remote.UG.tb9;
		}
		
		if (remote.UG.tb10 > local.UG.tb10) {
			local.UG.tb10 = remote.UG.tb10;
		}
		
		if (remote.UG.tb11 > local.UG.tb11) {
			local.UG.tb11 = remote.UG.tb11;
		}
		
		if (remote.UG.tb12 > local.UG.tb12) {
			local.UG.tb12 = remote.UG.tb12;
		}

		if (remote.UG.td1 > local.UG.td1) {
			local.UG.td1 = remote.UG.td1;
		}
		
		if (remote.UG.td2 > local.UG.td2) {
			local.UG.td2 = remote.UG.td2;
		}

		if (remote.UG.td8 > local.UG.td8) {
			local.UG.td8 = remote.UG.td8;
		}
		
		if (remote.UG.td9 > local.UG.td9) {
			local.UG.td9 = remote.UG.td9;
		}
		
		if (remote.UG.td14 > local.UG.td14) {
			local.UG.td14 = remote.UG.td14;
		}
		
		if (remote.UG.td15 > local.UG.td15) {
			local.UG.td15 = remote.UG.td15;
		}
		
		if (remote.UG.td18 > local.UG.td18) {
			local.UG.td18 = remote.UG.td18;
		}
		
		if (remote.UG.td25 > local.UG.td25) {
			local.UG.td25 = remote.UG.td25;
		}
		
		// Persists the merged result locally. SaveAllDevicesData uploads it afterwards.
		SaveCurDevData();
	}
	
	/// <summary>
	/// Overwrites the stored list and reloads at once, so the cached _AllDevicesData matches what
	/// is now stored.
	/// </summary>
	public static void RemoveRemoteDevicesData() {
		LCLog.Debug("RemoveRemoteDevicesData()");
		//Remove local data to reload. Assumption that we don't use this excessively
		PlayerPrefs.SetString(_KeyAllDevicesData, null);
		PlayerPrefs.Save();
		ReloadAllDevicesDataFromStorage();
	}
	
	/// <summary>
	/// Takes a JSON object whose keys are device identifiers and whose values are encrypted device
	/// records. It stops early, logging an event, when there is no signed-in user, no data, the
	/// literal text "null", or no auth instance.
	/// </summary>
	public static void SaveAllDevicesData(string json) {
		var evValue = "SaveAllDevicesData";

		string authUserID = LCFirebase.AuthUserID();
		if (string.IsNullOrEmpty(authUserID)) {
			LCAnalytics.Event(evName, evValue, "No User");
			return;
		}

if (string.IsNullOrEmpty(json) || json == "null") {
	LCAnalytics.Event(evName, evValue, "No Data1");
	return;
}

		
		LCLog.Debug(evValue + " : Start: " + json);
		FirebaseAuth auth = BrateDorUtils.authInstance();
		if (auth == null) {
			LCAnalytics.Event(evName, evValue, "No Auth");
			return;
		}		
		FirebaseUser user = auth.CurrentUser;
		
		//others isn't our device but still ours account
		JSONObject jsonObject = new JSONObject(json);

if (jsonObject == null) {
	LCAnalytics.Event(evName, evValue, "No Data2");
	return;
}
		

		
		List<string> jsonList = new List<string>();
		string currenDeviceData = null;
		LCLog.Debug(evValue + " : Devices found: " + jsonObject.keys.Count);
		// Collects every device's encrypted string. The entry whose key equals this device's
		// identifier is also kept aside to decide which case applies below.
		foreach(var prop in jsonObject.keys) {
			string x = jsonObject[prop].str;
			LCLog.Debug(evValue + " : " + prop + " : " + x);
			jsonList.Add(x);
			if (prop == SystemInfo.deviceUniqueIdentifier) {
				currenDeviceData = x;
			}
		}

		RemoteDevicesStorage allDevicesStorageNow = new RemoteDevicesStorage();
		foreach(var x in jsonList) {
			DeviceStorage d = DecryptDeviceData(x);
			// Only records stamped with the current account's ID are kept. Anything else is
			// counted as an illegal user ID and dropped.
			if (d.PI == user.UserId) {
				allDevicesStorageNow.devices.Add(d);
			}
			else {
				LCAnalytics.Event(evName, evValue, "Illegal UserID");
			}
		}

		//save remote data
		string data = JsonUtility.ToJson(allDevicesStorageNow);
		// Stores the filtered list under its own key and then reloads it, so AllDevicesData shows
		// exactly what was kept.
		IxvenexEncryptoAES encactory = new IxvenexEncryptoAES();
		string saveData = encactory.EncryptToString(data);
		LCLog.Debug(evValue + " : Store in Keychain()");
		PlayerPrefs.SetString(_KeyAllDevicesData, saveData);
		PlayerPrefs.Save();
		ReloadAllDevicesDataFromStorage(); //use firebase saved data

		//CHECK CASE 1.1 - CASE 1.2 - CASE 2.1 - CASE 2.2 - CASE 2.3		
		if (currenDeviceData == null) { //CASE 1.
			// Case 1: the remote data has no entry for this device. An unowned local record is
			// given to the current user. A record owned by another user is wiped, and the record
			// that replaces it takes the signed-in user's ID from the DeviceStorage constructor.
			curDeviceData.DI = SystemInfo.deviceUniqueIdentifier;
			if (string.IsNullOrEmpty(curDeviceData.PI)) {
				curDeviceData.PI = user.UserId;
			}
			
			if (curDeviceData.PI != user.UserId) { //CASE  1.1 Current User Changed
				ResetCurDeviceData();
				LCAnalytics.Event(evName, evValue, "1.1 Reset Local");
				LCLog.Debug(evValue + " : Case 1.1: Reset Local: Local Player ID: " + curDeviceData.PI + " Remote Player ID: " + user.UserId);
			}
			else { //CASE 1 (Current User Same)
				LCAnalytics.Event(evName, evValue, "1.2 Local to Remote");
			}

		}
		else { //CASE 2
			// Case 2: the remote data has an entry for this device.
			curDeviceData.DI = SystemInfo.deviceUniqueIdentifier;
			// Case 2.1: local data has no owner yet, so the remote record is added into it.
			if (string.IsNullOrEmpty(curDeviceData.PI)) {//CASE 2.1
				LCAnalytics.Event(evName, evValue, "2.1 Local and Remote Merge");
				curDeviceData.PI = user.UserId;
				//Load on data from firebase and merge afterwards
				DeviceStorage remoteData = DecryptDeviceData(currenDeviceData);
				// The backing field can be used directly because curDeviceData was already read
				// above, so it is loaded and not null here.
				DeviceStorage localData = _curDeviceData;
				MergeRemoteInLocalStorage(localData, remoteData);
			}
			else if (curDeviceData.PI == user.UserId){ //CASE 2.2
				LCAnalytics.Event(evName, evValue, "2.1 Local to Remote");
			}
			else { //CASE 2.3
				LCAnalytics.Event(evName, evValue, "2.3 Overwrite Local");
				// Case 2.3: local data belongs to another user, so the remote encrypted string
				// replaces it unchanged and is reloaded.
				PlayerPrefs.SetString(_storagelocalkey, currenDeviceData);
				PlayerPrefs.Save();
				ReloadCurDevicesDataFromStorage();
			}
		}
		
		// Every path that gets past the early returns ends here, so the winning local record is
		// both saved and sent back to the remote store.
		SaveAndUploadCurDevData();
	}
	
	/// <summary>
	/// AES (Rijndael with a 128-bit block) using the fixed Key and Vector fields. Ciphertext is
	/// turned into text as three decimal digits per byte.
	/// </summary>
	private class IxvenexEncryptoAES {

	    private ICryptoTransform EncryptorTransform, DecryptorTransform;
	    private System.Text.UTF8Encoding UTFEncoder;
	    //Placeholder: supply the real 32-byte key here
	    private byte[] Key = new byte[32];
	
	    //Placeholder: supply the real 16-byte vector here
	    private byte[] Vector = new byte[16];
	
	    /// <summary>
	    /// A default RijndaelManaged produces a 32-byte key and, below, a 16-byte IV, which match
	    /// the sizes of the Key and Vector fields.
	    /// </summary>
	    public static byte[] GenerateEncryptionKey()
	    {
	        RijndaelManaged rm = new RijndaelManaged();
	        rm.GenerateKey();
	        return rm.Key;
	    }
	
	    public static byte[] GenerateEncryptionVector()
	    {
	        RijndaelManaged rm = new RijndaelManaged();
	        rm.GenerateIV();
	        return rm.IV;
	    }
	
	    /// <summary>
	    /// Every instance builds its transforms from the same Key and Vector, so data encrypted by
	    /// one instance decrypts with any other.
	    /// </summary>
	    public IxvenexEncryptoAES()
	    {
	        RijndaelManaged rm = new RijndaelManaged();
			EncryptorTransform = rm.CreateEncryptor(Key, Vector);
	        DecryptorTransform = rm.CreateDecryptor(Key, Vector);
	        UTFEncoder = new System.Text.UTF8Encoding();
    	}
	
	    public string EncryptToString(string TextValue)
	    {
			return ByteArrToString(Encrypt(TextValue)); 
	    }
	
	    /// <summary>
	    /// FlushFinalBlock writes the padded last block, so the output length is the input length
	    /// rounded up to the next multiple of 16.
	    /// </summary>
	    public byte[] Encrypt(string TextValue)
	    {
	        var bytes = UTFEncoder.GetBytes(TextValue);
	        
	        MemoryStream ms = new MemoryStream();
	        CryptoStream cs = new CryptoStream(ms, EncryptorTransform, CryptoStreamMode.Write);
	        cs.Write(bytes, 0, bytes.Length);
	        cs.FlushFinalBlock();
	        
	        // The stream is rewound before reading so the whole ciphertext is copied out from the
	        // start.
	        ms.Position = 0;
	        byte[] encrypted = new byte[ms.Length];
	        ms.Read(encrypted, 0, encrypted.Length);
	        
	        cs.Close();
	        ms.Close();
	        
	        return encrypted;
	    }
	    
	    
	    public string DecryptString(string EncryptedString)
	    {
	        return Decrypt(StrToByteArray(EncryptedString));
	    }
	
	    public string Decrypt(byte[] EncryptedValue)
	    {
	        MemoryStream ms = new MemoryStream();
	        CryptoStream cs = new CryptoStream(ms, DecryptorTransform, CryptoStreamMode.Write);
	        cs.Write(EncryptedValue, 0, EncryptedValue.Length);
	        // A wrong key or damaged input fails here with a padding error. The DecryptXxx callers
	        // catch that and fall back to a new record.
	        cs.FlushFinalBlock();
	
	        ms.Position = 0;
	        byte[] decryptedBytes = new Byte[ms.Length];
	        ms.Read(decryptedBytes, 0, decryptedBytes.Length);
	        ms.Close();
	        
	        return UTFEncoder.GetString(decryptedBytes);
	    }
	

		/// <summary>
		/// Reverses ByteArrToString by reading the text three characters at a time: "007042200"
		/// becomes [7, 42, 200]. An empty string throws. A trailing group shorter than three
		/// characters makes Substring throw.
		/// </summary>
		public byte[] StrToByteArray(string str)
		{
		     if (str.Length == 0)
		         throw new Exception("Invalid string value in StrToByteArray");
		
		     byte val;
		     byte[] byteArr = new byte[str.Length / 3];
		     int i = 0;
		     int j = 0;
		     do
		     {
		         val = byte.Parse(str.Substring(i, 3));
		         byteArr[j++] = val;
		         i += 3;
		     }
		     while (i < str.Length);
		     return byteArr;
		}

		/// <summary>
		/// Writes each byte as three zero-padded decimal digits: 7 becomes "007", 42 becomes "042"
		/// and 200 stays "200". The result is therefore exactly three times the byte count long.
		/// </summary>
		public string ByteArrToString(byte[] byteArr)
		{
		     byte val;
		     string tempStr = "";
		     for (int i = 0; i <= byteArr.GetUpperBound(0); i++)
		     {
		         val = byteArr[i];
		         if (val < (byte)10)
		             tempStr += "00" + val.ToString();
		         else if (val < (byte)100)
		             tempStr += "0" + val.ToString();
		         else
		             tempStr += val.ToString();
		     }
		     return tempStr;
		}
	
	}
	
	/// <summary>
	/// SHA-256 helpers that return 64 lowercase hex characters.
	/// </summary>
	private static class IxvenexEncryptoSHA {
		public static string getHashSha256(string text) {
		    SHA256Managed hashstring = new SHA256Managed();
		    string hash = string.Empty;
		    // UTF-16 bytes are hashed here while sha256 below hashes ASCII bytes, so the two
		    // methods give different hashes for the same text.
		    byte[] bytes = Encoding.Unicode.GetBytes(text);
		    byte[] hashBytes = hashstring.ComputeHash(bytes);
		    foreach (byte x in hashBytes) {
		        hash += string.Format("{0:x2}", x);
		    }
		    return hash;
		}
		
		public static string sha256(string text) {
			var crypt = new System.Security.Cryptography.SHA256Managed();
			var hash = new System.Text.StringBuilder();
			byte[] crypto = crypt.ComputeHash(Encoding.ASCII.GetBytes(text), 0, Encoding.ASCII.GetByteCount(text));
			foreach (byte theByte in crypto)
			{
				hash.Append(theByte.ToString("x2"));
			}
			return hash.ToString();
		}
	}

}
