/*
 * Enumerates ad sources; NONE is zero, the default when unset.
 */
using UnityEngine;

public enum LCAdType
{
    NONE,
    ADMOB,
    UNITY,
    ChartBoost,
    MoPub,
    TapJoy,
    InMobi,
    AdColony,
    Facebook
}
