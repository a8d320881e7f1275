using UnityEngine;

// The basic primary member of FireBase Service
public class BrateDorBase : MonoBehaviour
{
    /// <summary>
    /// Event category sent to analytics by this class.
    /// </summary>
    const string evName = "BrateDorBase";
    private static BrateDorBase _curInstance;
    // use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Any earlier instance is destroyed first, so only the newest one survives scene loads.
    /// </summary>
    private void Awake()
    {
        Cleanup();
        _curInstance = this;
        DontDestroyOnLoad(transform.gameObject);
    }

    public static void Cleanup()
    {
        if (_curInstance != null)
        {
            Destroy(_curInstance.gameObject);
            _curInstance = null;
        }
    }

    // MARK:- Singleton Pattern for Access
    static BrateDorBase Instance
    {
        get
        {
            // Lazily creates a host GameObject when none exists; Awake runs on AddComponent and
            // registers it.
            if (_curInstance != null) return _curInstance;
            GameObject ux = new GameObject("BrateDorBaseService");
            ux.AddComponent<BrateDorBase>();
            _curInstance = ux.GetComponent<BrateDorBase>();
            if (_curInstance == null)
            {
                // Only logs the failure; callers still get null.
                LCAnalytics.Event(evName, "ErrorScript");
            }
            return _curInstance;
        }
    }
}
