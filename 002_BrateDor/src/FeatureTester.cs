/*
 * Test screen for preloading and showing the ad set up for a given round. Show loads it from a
 * Resources prefab and parents it under the caller. A static reference allows one instance at a
 * time: Show returns early while one exists, and DismissMe clears the reference after closing.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class FeatureTester : LCAlertBase
{
    public Text infoText;

    static FeatureTester curInstance;

    static string sceneName = "FeatureTester";

    public static void Show(MonoBehaviour sentBy)
    {
        if (curInstance != null)
        {
            LCLog.Debug(sceneName + " Screen is already visible");
            return;
        }
        NovaGame.LoadNovaStatics();
        GameObject adTesterGO = Resources.Load("LCGAlerts/FeatureTesterPrefab") as GameObject;
        GameObject curGO = Instantiate(adTesterGO, sentBy.transform, false);
        curInstance = curGO.GetComponent<FeatureTester>();
        curInstance.sender = sentBy;

    }

    void Start()
    {
        curInstance = this;
        
    }

    public void actClose()
    {
        DismissMe();
    }

    public static void DismissMe()
    {
        if (curInstance != null)
        {
            curInstance.DismissMeBasics();
            curInstance = null;
        }
    }

    public void actPreLoadAd(int round)
    {
        AppPrefModel.AdsConfig confToUse = AppPrefModel.ConfigForRound(round);
        // ConfigForRound can give null for a round with no config; then nothing is preloaded.
        if (confToUse!=null)
        {
            LCAds.InitiateAdConfig(sender, confToUse);
        }     
    }

    public void actShowAd(int round)
    {
        AppPrefModel.AdsConfig confToUse = AppPrefModel.ConfigForRound(round);
        GamePage.curInstance.StartAdTimer(confToUse);
    }

}
