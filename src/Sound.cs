/*
 * Serializable per-sound settings edited in the Inspector; AudioManager fills source and reads the
 * rest when building and playing each sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class Sound {

    public enum SoundGroup { Others, Music, Effects }
    public string clipName;
    public SoundGroup group;
    public List<AudioClip> clips;
    /// <summary>
    /// Base volume given to the source by AudioManager; fades are scaled from it.
    /// </summary>
    public float gain;
    [HideInInspector]
    public float volume;
    public float pitch;
    public bool loop;
    public bool canThisSoundOverlap;
    [HideInInspector]
    public AudioSource source;

	public string OnClickText = string.Empty;

    public Sound()
    {
        clipName = "default";
        group = SoundGroup.Others;
        clips = new List<AudioClip>();
        gain = 1;
        volume = 1;
        pitch = 1;
        loop = false;
        canThisSoundOverlap = false;
    }

}
