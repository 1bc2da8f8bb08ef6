// Stand-in for Unity audio: AudioClip, AudioSource (plays on the simulated unscaled clock) and the mixer (UnityEngine.Audio).
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; }

        // Stand-in constructor for a blank placeholder clip.
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        /// <summary>
        /// playOnAwake is stored but never acted on in this stub, whereas Unity starts the clip by
        /// itself when a source with it set is enabled.
        /// </summary>
        public bool playOnAwake = true, loop;
        public AudioMixerGroup outputAudioMixerGroup;
        float vol = 1, started, oneShotEnd = -1;
        bool playing;

        public float volume { get => vol; set => vol = Mathf.Clamp(value, 0, 1); }

        public bool isPlaying => playing && clip != null && (loop || Time.unscaledTime < started + clip.length / Mathf.Abs(pitch))
            || Time.unscaledTime < oneShotEnd;

        public void Play()
        {
            if (clip == null)
                return;
            playing = true;
            started = Time.unscaledTime;
        }

        public void PlayOneShot(AudioClip shot)
        {
            oneShotEnd = Math.Max(oneShotEnd, Time.unscaledTime + shot.length / Mathf.Abs(pitch));
        }

        public void Stop()
        {
            playing = false;
            oneShotEnd = -1;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        internal readonly string path;

        internal AudioMixerGroup(string path)
        {
            this.path = path;
            name = path.Substring(path.LastIndexOf('/') + 1);
        }
    }

    public class AudioMixer : Object
    {
        readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        // Stand-in constructor: group paths such as "Master", "Master/Music".
        public AudioMixer(string name, params string[] groupPaths)
        {
            this.name = name;
            foreach (string p in groupPaths)
                groups.Add(new AudioMixerGroup(p));
        }

        public AudioMixerGroup[] FindMatchingGroups(string subPath) =>
            groups.FindAll(g => g.path.Contains(subPath, StringComparison.OrdinalIgnoreCase)).ToArray();

        /// <summary>
        /// Any name is accepted and true is always returned here, while Unity returns false for a
        /// name that is not an exposed parameter.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}
