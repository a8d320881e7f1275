/*
 * Holds Unity Ads helpers for the level-end flow; ShowFullScreenUnityAd returns at once for a null
 * sender, otherwise it calls InitializeAndShowUnityAds with shouldShowToo set.
 */
using UnityEngine;
using UnityEngine.Advertisements;

namespace TorraVan
{
	public static class LAdUnity
	{	
		#region Constants
		static string eventCategory = "Ads";
		#endregion

		#region Ad Methods
		public static void InitializeAndShowUnityAds(bool shouldShowToo, string zoneID)
		{
		}

		public static void ShowFullScreenUnityAd (MonoBehaviour sender, string zoneID)
		{	
			if (sender == null)
				return;
			InitializeAndShowUnityAds(true,zoneID);
		}
    
		#endregion		
	}
}
