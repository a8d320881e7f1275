/*
 * Groups three enums: click error kinds, level types numbered explicitly one to five, and status
 * bar behaviors.
 */
using System.Security.Cryptography;
using UnityEngine;


namespace ChartboostSDK
{
	#region Enums
	public enum CBClickError
	{
		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		Internal
	}
	
	public enum CBLevelType
    {
        HIGHEST_LEVEL_REACHED = 1,
        CURRENT_AREA = 2,
        CHARACTER_LEVEL = 3,
        OTHER_SEQUENTIAL = 4,
        OTHER_NONSEQUENTIAL = 5,
    }
	
	public enum CBStatusBarBehavior
	{
		Ignore,
		RespectButtons,
		Respect
	}
	#endregion

}
