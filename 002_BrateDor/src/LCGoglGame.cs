using UnityEngine;
/// <summary>
/// Unity component with no behaviour.
/// </summary>
public class LCGoglGame : MonoBehaviour {

	// Use this for initialization
	void Start () {
				}

	// Update is called once per frame
	void Update () {
	}
}
