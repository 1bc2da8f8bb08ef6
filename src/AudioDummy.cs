/*
 * Lets a scene component forward a sound name to the shared AudioManager.
 */
using UnityEngine;

public class AudioDummy : MonoBehaviour {

    public void PlaySound(string soundName)
    {
        SingletonScriptableObject<AudioManager>.Instance.Play(soundName);
    }

}
