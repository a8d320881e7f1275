/*
 * Lists three ways a player can join; Position is the default.
 */
using UnityEngine;

public enum PlayerJoinMethod {
	Position,
	Mapping,
	Info
}
