/*
 * Names four kinds of game screen clearing; Full is the zero default.
 */
using UnityEngine;

public enum GameScreenClearType
{
    Full,
    NewRound,
    ReDeal,
    PreviousRound
}
