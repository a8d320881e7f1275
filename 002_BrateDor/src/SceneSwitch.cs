using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneSwitch : MonoBehaviour
{
    public SceneSwitch()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Loads by name and replaces the open scenes, since no additive mode is passed.
    /// </summary>
    public void ChangeScene(string sceneName)
    {
        Debug.Log("SceneSwitch: " + sceneName);
        SceneManager.LoadScene(sceneName);
    }
}
