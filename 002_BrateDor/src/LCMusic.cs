using UnityEngine;

/// <summary>
/// Only one music object is kept alive across scene loads. The prefab is loaded once, and later
/// calls return early; turning sound off removes it, and the next call loads it again.
/// </summary>
public class LCMusic : MonoBehaviour {
    static GameObject curInstance = null;

    public static void AutomaticLoad()
    {
        if (curInstance != null || LCStorage.soundState() == LCStorage.SwitchStateEnum.OFF){
            return;
        }
        UnityEngine.GameObject prefab = Resources.Load("LCMusic/LCGameMusic") as GameObject;
        if (prefab == null){
            LCLog.Debug("Error: LCMusic: Prefab not found");
            return;
        }
        // Awake on the spawned copy marks it DontDestroyOnLoad.
        curInstance = GameObject.Instantiate(prefab);
    }

    void Awake()
    {
        GameObject.DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        // Sound turned off takes the music away; AutomaticLoad brings it back once sound is on.
        if (LCStorage.soundState() == LCStorage.SwitchStateEnum.OFF){
            Destroy(gameObject);
            curInstance = null;
        }
    }
}
