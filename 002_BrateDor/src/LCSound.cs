/*
 * Plays the clip once at full volume, only while sound is ON and the clip is non-null.
 */
using UnityEngine;

public class LCSound {
    public static void Play(AudioSource audioSource, AudioClip audioClip)
    {
        if (LCStorage.soundState() == LCStorage.SwitchStateEnum.ON && audioClip != null){
            audioSource.PlayOneShot(audioClip, 1f);
        }
    }
}
