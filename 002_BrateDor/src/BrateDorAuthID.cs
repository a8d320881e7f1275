/*
 * Defines the sign-in provider codes, with NONE as zero.
 */
using System;

using UnityEngine;



public class BrateDorAuthID
{
	public enum Enum {
		NONE 		= 0,
		FACEBOOK 	= 1,
		GOOGLE 		= 2
	}
}
