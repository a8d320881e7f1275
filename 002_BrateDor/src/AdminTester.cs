using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Hidden staff screen. Outside the editor, it closes itself unless this is a development build
/// and the logged-in display name matches one fixed name, compared case-insensitively; a release
/// build never opens it.
/// </summary>
public class AdminTester : LCAlertBase
{
    public Text infoText;
    public Switch autoplaySwitch;

    static AdminTester curInstance;

    static string sceneName = "AdminTester";

    /// <summary>
    /// Only one instance can be open at a time. The prefab is parented under the caller's
    /// transform, keeping local layout.
    /// </summary>
    public static void Show(MonoBehaviour sentBy)
    {
        if (curInstance != null)
        {
            LCLog.Debug(sceneName + " Screen is already visible");
            return;
        }
        NovaGame.LoadNovaStatics();
        GameObject adTesterGO = Resources.Load("LCGAlerts/AdminTesterPrefab") as GameObject;
        GameObject curGO = Instantiate(adTesterGO, sentBy.transform, false);
        curInstance = curGO.GetComponent<AdminTester>();
        curInstance.sender = sentBy;

    }

    void Start()
    {
        // Also set here so a copy placed in a scene, rather than created through Show, is still
        // tracked for DismissMe.
        curInstance = this;
        string name = BrateDorUtils.faceUserName;
        if (!Application.isEditor)
        {
            if (!Debug.isDebugBuild || string.IsNullOrEmpty(name) || name.ToLower() != "alex sample")
            {
                DismissMe();
                return;
            }
        }
        autoplaySwitch.isOn = LCDebugSetup.autoPlayGame;
        
    }

    public bool autoPlayDynamic
    {
        // The getter reads the switch, while the setter writes only the global flag, so the two
        // can differ until the switch is next synced.
        get => autoplaySwitch.isOn;
        set 
        {
            LCDebugSetup.autoPlayGame = value;
        }
    }

    public void actClose()
    {
        DismissMe();
    }

    /// <summary>
    /// Static, so other code can close the screen without holding a reference. Clearing curInstance
    /// allows Show to open it again.
    /// </summary>
    public static void DismissMe()
    {
        if (curInstance != null)
        {
            curInstance.DismissMeBasics();
            curInstance = null;
        }
    }

}
