/*
 * Shows a short "trump broken" notice under the sender's transform, and only one at a time. Start
 * sets the title from the current round's trump, copies the trump icon from the game page and
 * plays a glass-breaking sound. Update destroys the notice after 2 seconds and clears curInstance
 * so another can be shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TrumpBrokenToast : LCAlertBase {
	
	static string eventAction = "TrumpBroken";
    const string sceneName = "TrumpBrokenToast";
    public static TrumpBrokenToast curInstance;
    public Image trumpImg;
    float curTime;

    public static void Show(MonoBehaviour sentBy)
    {
        if(curInstance != null) {
            LCLog.Debug("TrumpBrokenToast Screen is already visible");
            return;
        }
        
        GameObject prefab= Resources.Load("LCGAlerts/TrumpBrokenToast/TrumpBrokenToast") as GameObject;
        GameObject gbj = (GameObject)Instantiate(prefab, sentBy.transform, false);
        curInstance = gbj.GetComponent<TrumpBrokenToast>();
        curInstance.sender = sentBy;

    }

	// Use this for initialization
	void Start () {
		LCAnalytics.Event (LCAnalytics.catPopUp, eventAction, "Start", LCAlerts.startValue ());

        // Reassigns the same component Show already stored, so curInstance also holds when the
        // prefab is placed without Show.
        curInstance = this;

        if (Round.curRound != null)
        {
            // Uses the trump value's name, so Hearts gives "Hearts Broken".
            content1.txtTitle.text = Round.curRound.trump + " Broken";
        }

        // Set Trump Image from GamePage icon
        if (GamePage.curInstance != null && GamePage.curInstance.trumpIcon.sprite != null) {
            trumpImg.sprite = GamePage.curInstance.trumpIcon.sprite;
        }
        LCAudioEffects.Play(LCAudioEffects.EffectID.CLIP_GLASS_BROKEN);
	}

	// Update is called once per frame
	void Update () {
		curTime += Time.deltaTime;
        // curTime starts at 0, so the notice goes on the first frame at or past 2 seconds after it
        // starts updating.
        if(curTime >= 2) {
            Destroy(this.gameObject);
            curInstance = null;
        }
		
		}

    

}
