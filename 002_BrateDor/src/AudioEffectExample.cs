/*
 * UI hook that casts an integer to a sound effect and plays it.
 */
using UnityEngine;

public class AudioEffectExample : MonoBehaviour {

    public void actPlayEffect(int effectID)
    {
        LCAudioEffects.Play((LCAudioEffects.EffectID)effectID);
    }
}
