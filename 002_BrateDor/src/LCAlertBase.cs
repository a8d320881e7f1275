/*
 * Base behaviour for alert popups; it holds two content parts and the caller, which
 * DismissMeBasics clears.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LCAlertBase : MonoBehaviour {

	public LCAlertContent content1;
	public LCAlertContent content2;

	public MonoBehaviour sender;
	void Start()
	{
		ApplyBaseTheme();
	}

	#region Show and dismiss
	public void ApplyBaseTheme()
	{
	}
	#endregion

	#region Dismiss Methods
	public void DismissMeBasics()
	{		
		// Unity defers Destroy to the end of the frame, so clearing sender afterwards still runs.
		Destroy(gameObject);
		sender = null;
	}


	#endregion
}
