/*
 * Keeps one Unity object alive across scenes to receive Game Center events as strings, most of
 * which are only logged. SharedInstance returns the cached instance, or else one already in the
 * scene, or else a newly created GameObject. Awake then fixes the object's name and marks it to
 * survive scene loads. Only LCGCAuthenticated acts beyond logging: it passes a true or false
 * result on to the stored authentication callback.
 */
using System;
using UnityEngine;

public class LCGameCenterBridge : MonoBehaviour {

    static LCGameCenterBridge instance;

    static Action<bool> authCallback;

    public LCGameCenterBridge()
    {
    }

    public static LCGameCenterBridge SharedInstance()
    {
        // The scene lookup runs only while nothing is cached, so later calls return the same
        // object without searching again.
        if (LCGameCenterBridge.instance == null)
        {
            LCGameCenterBridge.instance = (LCGameCenterBridge)FindObjectOfType(typeof(LCGameCenterBridge));
            if (LCGameCenterBridge.instance == null)
            {
                // Adding the component runs Awake on it, which renames the object and keeps it
                // across scene loads.
                LCGameCenterBridge.instance = new GameObject("LCGameCenterBridge").AddComponent<LCGameCenterBridge>();
            }
        }
        return LCGameCenterBridge.instance;
    }
    void Awake() {
        // The name is set here as well, so an instance placed in a scene by hand also ends up with
        // the fixed name that anything looking the object up by name expects.
        this.name = "LCGameCenterBridge";
        DontDestroyOnLoad(this.transform.gameObject);
    }
    public static void Authenticate(Action<bool> callback)
    {

    }
    public static void HostMatch()
    {

    }

    public void LCGCAuthenticated(string args)
    {
        Debug.Log("LCGCAuthenticated: " + args);
        // The match is exact and case-sensitive, so "True", "1" or an empty string all report
        // false.
        if (args == "true")
        {
            authCallback(true);
        }
        else
        {
            authCallback(false);
        }
    }

    public void LCGCHandleInvite(string args)
    {
        Debug.Log("LCGCHandleInvite: " + args);
    }

    public void matchmakerViewControllerWasCancelled(string args)
    {
        Debug.Log("matchmakerViewControllerWasCancelled: " + args);

    }

    public void matchmakerViewControllerDidFailWithError(string errorMsg)
    {
        Debug.Log("matchmakerViewControllerDidFailWithError: " + errorMsg);

    }

    public void matchmakerViewControllerDidFindMatch(string args)
    {
        Debug.Log("matchmakerViewControllerDidFindMatch: " + args);
    }

    public void matchmakerViewControllerDidFindHostedPlayers(string args)
    {
        Debug.Log("matchmakerViewControllerDidFindHostedPlayers: " + args);
    }

    public void matchmakerViewControllerHostedPlayerDidAccept(string args)
    {
        Debug.Log("matchmakerViewControllerHostedPlayerDidAccept: " + args);
    }

    public void matchConnectionWithPlayerFailed(string playerID)
    {
        Debug.Log("matchConnectionWithPlayerFailed: " + playerID);

    }

    public void matchDidFailWithError(string errorObj)
    {
        Debug.Log("matchDidFailWithError: " + errorObj);

    }

    public void matchDidReceiveData(string data)
    {
        Debug.Log("matchDidReceiveData: " + data);
    }

    public void matchPlayerDidChangeState(string playerID)
    {
        Debug.Log("matchPlayerDidChangeState: " + playerID);
    }
}
