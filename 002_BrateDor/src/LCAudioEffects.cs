/*
 * Plays short sound effects from clips in a Resources folder through one persistent object's
 * AudioSource. Play returns at once when the stored sound setting is off. Otherwise Instance finds
 * the current object or builds one from a prefab, the effect ID picks a clip path, and the clip
 * plays as a one-shot. Awake destroys any earlier instance before taking over and keeps the new
 * one across scene loads. A missing prefab, script or clip is reported as an analytics event.
 */
using UnityEngine;

public class LCAudioEffects : MonoBehaviour
{
    const string evName = "LCAudioEffects";

    /// <summary>
    /// To Be Used in place of someContoller.PlaySound("btn_click_1"); // We can use Play(LCAudioEffects.EffectID.CLIP_BUTTON_1); The Advantage is that it works even without Audio controller
    /// </summary>
    public enum EffectID
    {
        CLIP_BUTTON_1,
        CLIP_BUTTON_2,
        CARD_MOVE_1,
        CARD_MOVE_2,
        CLIP_GAME_WON,
        CLIP_GAME_LOST,
        CLIP_PAGE_CHANGE,
        CLIP_PLAYCARD_1,
        CLIP_GLASS_BROKEN,
        CLIP_PLAYER_JOINED,
        CLIP_PLAYER_LEFT

    }

    const string BASE_FOLDER = "LCAudioEffects";
    const string CLIP_BUTTON_1 = "btn_click_1";
    const string CLIP_BUTTON_2 = "btn_click_2";
    const string CARD_MOVE_1 = "card_move_1";
    const string CARD_MOVE_2 = "card_move_2";
    const string CLIP_GAME_WON = "game_won";
    const string CLIP_GAME_LOST = "game_lost";
    const string CLIP_PAGE_CHANGE = "page_change";
    const string CLIP_PLAYCARD_1 = "play_card_1";
    const string CLIP_GLASS_BROKEN = "glass_broken";
    const string CLIP_PLAYER_JOINED = "plr_joined";
    const string CLIP_PLAYER_LEFT = "plr_left";


    /// <summary>
    /// Only the button clip is cached. Both button IDs share it, and every other clip is loaded
    /// again on each Play.
    /// </summary>
    static AudioClip btnClick;

    /// <summary>
    /// Builds a Resources-relative path: "card_move_1" gives "LCAudioEffects/card_move_1".
    /// </summary>
    static string AudioFile(string fileName)
    {
        return BASE_FOLDER + "/" + fileName;
    }

    AudioSource audSource;

    static LCAudioEffects _curInstance;

    void Awake()
    {
        // The previous instance's whole object is destroyed first, so a newly awakened effects
        // object replaces the old one.
        Cleanup();
        _curInstance = this;
        // An AudioSource is needed on the same object, because Play plays every clip through it.
        audSource = GetComponent<AudioSource>();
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

    public static void Play(EffectID effectID)
    {
        if (LCStorage.soundState() == LCStorage.SwitchStateEnum.OFF)
        {
            return;
        }
        if (Instance != null)
        {
            AudioClip aClip = null;
            if (effectID == EffectID.CLIP_BUTTON_1 || effectID == EffectID.CLIP_BUTTON_2)
            {
                if (btnClick == null)
                {
                    btnClick = Resources.Load<AudioClip>(AudioFile(CLIP_BUTTON_1));
                }
                aClip = btnClick;
            }
            else if (effectID == EffectID.CARD_MOVE_1)
            {
                aClip = Resources.Load<AudioClip>(AudioFile(CARD_MOVE_1));
            }
            else if (effectID == EffectID.CARD_MOVE_2)
            {
                aClip = Resources.Load<AudioClip>(AudioFile(CARD_MOVE_2));
            }
            else if (effectID == EffectID.CLIP_GAME_WON)
            {
                aClip = Resources.Load<AudioClip>(AudioFile(CLIP_GAME_WON));
            }
            else if (effectID == EffectID.CLIP_GAME_LOST)
            {
                aClip = Resources.Load<AudioClip>(AudioFile(CLIP_GAME_LOST));
            }
            else if (effectID == EffectID.CLIP_PAGE_CHANGE)
            {
                aClip = Resources.Load<AudioClip>(AudioFile(CLIP_PAGE_CHANGE));
            }
            else if (effectID == EffectID.CLIP_PLAYCARD_1)
            {
                aClip = Resources.Load<AudioClip>(AudioFile(CLIP_PLAYCARD_1));
            }
            else if (effectID == EffectID.CLIP_GLASS_BROKEN)
            {
                aClip = Resources.Load<AudioClip>(AudioFile(CLIP_GLASS_BROKEN));
            }
            else if (effectID == EffectID.CLIP_PLAYER_JOINED)
            {
                aClip = Resources.Load<AudioClip>(AudioFile(CLIP_PLAYER_JOINED));
            }
            else if (effectID == EffectID.CLIP_PLAYER_LEFT)
            {
                aClip = Resources.Load<AudioClip>(AudioFile(CLIP_PLAYER_LEFT));
            }
            // An integer cast to EffectID outside the listed values matches no branch, leaves the
            // clip null and is reported as Clip NA.
            if (aClip != null)
            {
                Instance.audSource.PlayOneShot(aClip);
            }
            else
            {
                LCAnalytics.Event(evName, "Clip NA");
            }
        }
    }

    static LCAudioEffects Instance
    {

        // Creation is lazy. Instantiating the prefab runs its Awake, which already sets
        // _curInstance; the getter then assigns it again from GetComponent.
        get
        {
            if (_curInstance != null)
            {
                return _curInstance;
            }
            GameObject prefabGO = Resources.Load("LCAudioEffects/LCAudioEffectsPrefab") as GameObject;
            if (prefabGO == null)
            {
                LCAnalytics.Event(evName, "ErrorPrefab");
                return null;
            }
            GameObject curGO = Instantiate(prefabGO) as GameObject;
            _curInstance = curGO.GetComponent<LCAudioEffects>();
            // A prefab without this script makes the getter return null, so Play plays nothing.
            if (_curInstance == null)
            {
                LCAnalytics.Event(evName, "ErrorScript");
            }

            return _curInstance;
        }
    }

    /// <summary>
    /// Returns false, without creating an instance, when no instance or AudioSource exists.
    /// </summary>
    public static bool IsAudioEffectPlaying()
    {
        if (_curInstance != null && _curInstance.audSource != null && _curInstance.audSource.isPlaying)
        {
            return true;
        }
        return false;
    }






}
