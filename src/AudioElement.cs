/*
 * Plays one configured clip on this object's AudioSource and destroys the object once playback
 * stops.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioElement : MonoBehaviour {
    private AudioSource source;

    // Use this for initialization
    void Awake () {
        source = GetComponent<AudioSource>();
	}

    // Update is called once per frame
    void Update () {
        // A looping clip keeps the object alive; a source that is not playing at its first Update
        // gets the object destroyed at once.
        if (!source.isPlaying) Destroy(gameObject);
	}

    public void SetAudioElementAndPlay(AudioClip clip, float volume, float pitch, bool loop, AudioMixerGroup group)
    {
        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.loop = loop;
        source.outputAudioMixerGroup = group;
        source.Play();
       
    }


}
