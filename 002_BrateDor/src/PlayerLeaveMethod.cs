/*
 * Lists ways a player leaves; None is last, so the zero default is Cleanup.
 */
using UnityEngine;

public enum PlayerLeaveMethod {
	Cleanup,
	BySelf,
	Kicking,
	GotKicked,
	None
}
