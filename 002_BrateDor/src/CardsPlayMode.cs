/*
 * Enumerates four card play modes; NORMAL, being first, is the default.
 */
using UnityEngine;

public enum CardsPlayMode
{
    NORMAL, QUICK_SETUP, SUPER_SETUP, ANDROID_CLASSIC
}
