// Stand-in for Unity's Animator: a controller holding clips with events and a follow-on clip.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; }
        public RuntimeAnimatorController(params AnimationClip[] clips) { animationClips = clips; }
    }

    public class AnimationClip : Object
    {
        public float length;
        public List<AnimationEvent> events = new List<AnimationEvent>();
        public string next;
        public AnimationClip() { }
        public AnimationClip(string name, float length, string next = null, params AnimationEvent[] events)
        {
            this.name = name;
            this.length = length;
            this.next = next;
            this.events.AddRange(events);
        }
    }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public AnimationEvent() { }
        public AnimationEvent(float time, string functionName) { this.time = time; this.functionName = functionName; }
    }

    public struct AnimatorStateInfo
    {
        internal string clip;
        public bool IsName(string name) => clip == name;
    }

    public class Animator : Behaviour
    {
        RuntimeAnimatorController controller;
        [NonSerialized] AnimationClip clip;
        [NonSerialized] float pos;
        [NonSerialized] bool fresh;
        [NonSerialized] string trigger;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set { controller = value; if (onEnabled) OnEnable(); }
        }

        /// <summary>
        /// The trigger name is read as the name of a clip to jump to on the next Advance, unlike
        /// Unity, where a trigger is a parameter that only fires transitions the controller
        /// defines.
        /// </summary>
        public void SetTrigger(string name) => trigger = name;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { clip = clip?.name };

        /// <summary>
        /// The first clip of the controller starts here, whereas Unity starts the controller's
        /// default state, which need not be that clip.
        /// </summary>
        void OnEnable() { trigger = null; Play(controller?.animationClips.FirstOrDefault()); }
        void OnDisable() => clip = null;

        void Play(AnimationClip c) { clip = c; pos = 0; fresh = true; }
        AnimationClip Clip(string name) => controller?.animationClips.FirstOrDefault(c => c.name == name);

        internal void Advance(float dt)
        {
            if (trigger != null)
            {
                var t = Clip(trigger);
                trigger = null;
                if (t != null) Play(t);
            }
            for (int n = 0; clip != null && n < 10; n++)
            {
                var c = clip;
                float from = fresh ? -1 : pos;
                fresh = false;
                pos += dt;
                foreach (var e in c.events.ToArray())
                {
                    if (e.time <= from || e.time > pos || e.time > c.length) continue;
                    go.Send(e.functionName, null, "AnimationEvent '" + e.functionName + "' on animation '" + c.name + "' has no receiver!");
                    if (!onEnabled || clip != c) return;
                }
                if (pos < c.length || c.next == null) return;
                dt = pos - c.length;
                Play(Clip(c.next));
            }
        }
    }
}
