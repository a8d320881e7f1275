/*
 * Provides a single MonoBehaviour service that is created on first access and kept alive across
 * scene loads, plus a helper that turns a task's state into a short label.
 */
using System.Collections;
using System.Threading.Tasks;

using UnityEngine;
using UnityEngine.Events;

using Firebase;
using Firebase.Analytics;
using Firebase.Auth;


// Database: https://<DatabaseName>.firebaseio.com/
// REST API: https://firebase.google.com/docs/reference/rest/database/

public class LCFireDBRest : MonoBehaviour
{
    // Firebase DB Instance
	private static LCFireDBRest instance;
    public const string FireBaseDBURL = "https://sample-game-db.example/";

    public static LCFireDBRest LCFDBRInstance
    {
        // The first read creates a new GameObject and attaches the component; AddComponent runs
        // Awake, which marks the object to survive scene changes.
        get {
			if (LCFireDBRest.instance == null) {
                // new instance
				Debug.Log("LCFireDBRest: FetchDeviceData(): Create Instance");
 				GameObject obj = new GameObject ("LCFireDBRest Service");
				obj.AddComponent<LCFireDBRest>();
                LCFireDBRest.instance = obj.GetComponent<LCFireDBRest>();
            }
            return LCFireDBRest.instance;
        }
    }

    private static string TaskStatusString(Task task)
    {
        if (task == null) return "NA";
        // Faulted and cancelled tasks also report IsCompleted, so success is tested first with
        // both flags clear; a null task gives NA.
        if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled) return "Completed";
        if (task.IsFaulted) return "Faulted";
        if (task.IsCanceled) return "Cancelled";
        return "Unknown";
    }

    void Awake()
    {
        DontDestroyOnLoad(this.transform.gameObject);
    }

    private const string evName = "LCFireDBRest";
    #region REST
    public void DBFetchRemoteDevicesData()
    {
    }
    private IEnumerator GetUserData()
    { yield return null; }

    public void DBWriteDeviceData(string data)
    {
    }
    private IEnumerator PatchUserData(string val)
    { yield return null; }
    #endregion REST
}
