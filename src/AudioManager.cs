/*
 * Plays named sounds through one AudioSource per Sound entry, created lazily on the main camera by
 * Setup, and routes them to mixer groups named after each Sound's group. Play and Stop look sounds
 * up by clipName, and the volume sliders are written to exposed mixer parameters in decibels.
 * Fades run as coroutines on CoroutinesSingleton and share the isFading flag, so only one fade
 * runs at a time. Start hooks Play calls to gameplay events such as eating, discarding, game over
 * and power-ups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;



[CreateAssetMenu(fileName = "AudioManager", menuName = "ScriptableObjects/Managers/AudioManager")]
public class AudioManager : SingletonScriptableObject<AudioManager>
{
    /// <summary>
    /// Needs exposed parameters named Music and Effects and groups whose names match the SoundGroup
    /// values.
    /// </summary>
    public AudioMixer mixer;
    GameObject audioSourcesContainer;
    
    public List<Sound> sounds;
    /// <summary>
    /// Set when a fade starts and cleared by FadeVolume at its end; while it is set, further
    /// FadeInVolume or FadeOutVolume calls are ignored.
    /// </summary>
    bool isFading;

    bool canPlayRage = true;
    

    public override void Awake()
    {
        isFading = false;
        audioSourcesContainer = null;
        Setup();
    }
    /// <summary>
    /// Resetting the container after Awake's Setup makes the next Play or Stop run Setup again,
    /// adding a new AudioSource per sound to the current main camera.
    /// </summary>
    public override void Start()
    {
        AnimalController.onAnimalAte += Eat;
        FoodController.onFoodDiscarded += Discard;
        GameManager.Instance.onGameOver += GameOver;
        AnimalController.onPowerUpEaten += PowerUp;
       
        audioSourcesContainer = null;
    }
    /// <summary>
    /// Applies the slider values stored in OptionsManager and then starts Music, so it belongs
    /// after those values are loaded.
    /// </summary>
    public void ValuesAreSet() {

        SetVolumeEffects(SingletonScriptableObject<OptionsManager>.Instance.fxValue);
        SetVolumeMusic(SingletonScriptableObject<OptionsManager>.Instance.musicValue);
        Play("Music");
    }

    /// <summary>
    /// Returns false and does nothing while there is no main camera. Once a container is cached it
    /// returns true at once, so sources are built only on the first successful call after a reset.
    /// </summary>
    bool Setup()
    {
        if (audioSourcesContainer != null) return true;

        if (Camera.main == null || Camera.main.gameObject == null)
            return false;

        audioSourcesContainer = Camera.main.gameObject;

        foreach (Sound s in sounds)
        {
            s.source = audioSourcesContainer.AddComponent<AudioSource>();
            if (s.clips.Count == 0 || s.clips[0] == null)
            {
                Debug.LogError("El sonido \"" + s.clipName + "\" no tiene clips de audio.");
            }
            else
            {
                s.source.clip = s.clips[0];
            }

            s.source.volume = s.gain;
            s.source.pitch = s.pitch;
            s.source.playOnAwake = false;
            s.source.loop = s.loop;
            // Takes the first mixer group matching the enum name, for example Effects.
            s.source.outputAudioMixerGroup = mixer.FindMatchingGroups(s.group.ToString())[0];

        }

        return true;
    }

    public void Play(string clipName)
    {
        // With the effects slider at exactly zero, every sound except the one named Music is
        // skipped; a missing camera also skips the call.
        if (Setup() == false || (SingletonScriptableObject<OptionsManager>.Instance.fxValue == 0f && !clipName.Equals("Music", StringComparison.Ordinal)))
            return;


        Sound s = sounds.Find(sound => sound.clipName == clipName);

        if (s == null)
        {
            Debug.LogError("No se encuentra el sonido \"" + clipName + "\" en el AudioManager.");
            return;
        }

        if (!s.canThisSoundOverlap) //Si el sonido no puede pisarse a sí mismo, lo colocamos en el source para poder pararlo. use it for stuff like ENERGY / INTRO / TIMEBONUS
        {
            // Random.Range with int bounds excludes the upper bound, so each clip in the list has
            // an equal chance.
            AudioClip selectedClip = s.clips[UnityEngine.Random.Range(0, s.clips.Count)];
            if (selectedClip != null)
            {
                s.source.clip = selectedClip;
                s.source.Play();
            }
            else
            {
                Debug.LogError("El sonido \"" + clipName + "\" tiene un clip vacío.");
            }
        }
        else
        {
            AudioClip selectedClip = s.clips[UnityEngine.Random.Range(0, s.clips.Count)];
            if (selectedClip != null) //Si el sonido puede pisarse a si mismo, se reproduce como PlayOneShot
                s.source.PlayOneShot(selectedClip);
            else
            {
                Debug.LogError("El sonido \"" + clipName + "\" tiene un clip vacío.");
            }
        }

        return;

    }
    public void Stop(string clipName)
    {
        if (Setup() == false) return;

        Sound s = sounds.Find(sound => sound.clipName == clipName);

        if (s == null)
        {
            Debug.LogError("No se encuentra el sonido \"" + clipName + "\" en el AudioManager.");
            return;
        }

        s.source.Stop();

        return;
    }
    public void SetVolumeMusic(float volume)
    {
        // Maps a linear 0 to 1 slider to decibels: 1 gives 0 dB and 0.5 gives about -6 dB. 0 is
        // forced to -80 dB because Log10(0) is negative infinity.
        volume = volume == 0 ? -80 : Mathf.Log10(volume) * 20;
        mixer.SetFloat(Sound.SoundGroup.Music.ToString(), volume);
    }
    public void SetVolumeEffects(float volume)
    {
        volume = volume == 0 ? -80 : Mathf.Log10(volume) * 20;
        mixer.SetFloat(Sound.SoundGroup.Effects.ToString(), volume);
    }
    public void FadeOutVolume(string clipName, float duration, float fadeOutPercentage = 100)
    {
        fadeOutPercentage = Mathf.Clamp(fadeOutPercentage, 0, 100);
        duration = Mathf.Clamp(duration, 0.2f, 10);
        Sound s = sounds.Find(sound => sound.clipName == clipName);
        if (s == null) return;

        if (s.source.volume == 0)
        {
            Debug.LogWarning("Se está llamando un FadeOutVolumen con el volumen del clip ya al mínimo!");
            return;
        }

        if (!isFading)
        {
            isFading = true;
            // A negative magnitude makes FadeVolume lower the volume, and the step size is
            // measured from the sound's gain, not its current volume.
            CoroutinesSingleton.Instance.Coroutine(() => FadeVolume(s.source, s.gain, duration, -fadeOutPercentage));
            
        }
    }
    public void FadeInVolume(string clipName, float duration, float fadeInPercentage = 100)
    {
        fadeInPercentage = Mathf.Clamp(fadeInPercentage, 0, 100);
        duration = Mathf.Clamp(duration, 0.2f, 10);
        Sound s = sounds.Find(sound => sound.clipName == clipName);
        if (s == null) return;

        if (s.source.volume >= s.gain)
        {
            Debug.LogWarning("Se está llamando un FadeOutVolumen con el volumen del clip ya al máximo!");
            return;
        }

        if (!isFading)
        {
            isFading = true;
            CoroutinesSingleton.Instance.Coroutine(() => FadeVolume(s.source, s.gain, duration, fadeInPercentage));
        }
    }
    public void FadeOutFadeIn(string clipName, float duration, float fadePercentage = 50)
    {
        CoroutinesSingleton.Instance.Coroutine(() => FadeOutFadeInCoroutine(clipName, duration, fadePercentage));
    }
    /// <summary>
    /// Clearing isFading before the fade-in lets it start even if the one-second fade-out is still
    /// running because duration was shorter.
    /// </summary>
    IEnumerator FadeOutFadeInCoroutine(string clipName, float duration, float fadeMagnitude)
    {
        FadeOutVolume(clipName, 1, fadeMagnitude);
        yield return new WaitForSeconds(duration);
        isFading = false;
        FadeInVolume(clipName, 1, fadeMagnitude);
        isFading = false;
        yield break;
    }
    public IEnumerator FadeVolume(AudioSource s, float clipGain, float duration, float fadeMagnitude)
    {
        float timeStep = 0.1f;
        // Example: gain 1, duration 1 and magnitude -50 give about ten steps of -0.05, lowering
        // the volume by roughly 0.5.
        float increaseDecreasePerStep = (clipGain / (duration / timeStep)) * fadeMagnitude / 100;

        while (duration > 0)
        {
            duration -= timeStep;
            s.volume += increaseDecreasePerStep;
            yield return new WaitForSeconds(timeStep);
        }

        // Rounding to one decimal trims the drift from repeated small additions.
        s.volume = Mathf.Round(s.volume * 10f) / 10f;
        isFading = false;

    }

    void Eat(int score)
    {
        Play("Eat");
    }

    void Discard(int score)
    {
        Play("Discard");
    }

    private void GameOver()
    {
        Play("Fail");
    }

    private void PowerUp(PowerUp.PowerUpType t)
    {
        Play("PowerUp");
    }


}
