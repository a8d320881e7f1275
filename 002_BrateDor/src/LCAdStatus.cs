/*
 * Lists ad states: three prefixed interstitial, video and rewarded video groups, then lifecycle
 * events.
 */
using UnityEngine;

public enum LCAdStatus
{
    CatInterstitial,
    CatVideo,
    CatRewVideo,
    DisInterstitial,
    DisVideo,
    DisRewVideo,
    NAInterstitial,
    NAVideo,
    NARewVideo,
    LoadDone,
    LoadFailed,
    Displaying,
    Displayed,
    Clicked,
    Closed,
    Dismiss
}
