/*
 * Runs ad, session-key and analytics setup in Awake, then starts loading the LandingPage scene
 * once, on the first Update.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class LCSplash : MonoBehaviour
{
  private bool loadLanding = true;

  void Awake ()
  {
    NovaAds.ConfigureAds();
    BrateDorUtils.CreateFireLocoUserSessionKey();
    LCAnalytics.initSDKs();
  }

  void Update()
  {
    if (loadLanding)
    {
      loadLanding = false;
      SceneManager.LoadSceneAsync ("LandingPage");
    }
  }
}
