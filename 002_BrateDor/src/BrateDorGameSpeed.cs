/*
 * Names three game speeds by integer value; slower speeds hold larger numbers.
 */
using UnityEngine;

public class BrateDorGameSpeed 
{

	public BrateDorGameSpeed ()
	{
	}


	public enum Enum
	{
		NONE = 0,
		FAST = 30,
		MEDIUM = 45, 
		SLOW = 60
	}

}
