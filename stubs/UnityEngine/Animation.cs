// Stands in for the Unity engine part: Animation, AnimationState, AnimationClip and Animator as plain state (what plays, since when).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0 }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public class AnimationState
    {
        internal bool playing;
        internal float startTime;
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; } = 1f;
        public bool enabled { get { return IsPlaying; } set { playing = value; } }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float time { get { return playing ? Time.time - startTime : 0f; } set { startTime = Time.time - value; } }
        /// <summary>Looping clips play until stopped; others until their length has passed.</summary>
        internal bool IsPlaying
        {
            get
            {
                if (!playing) return false;
                WrapMode m = wrapMode == WrapMode.Default && clip != null ? clip.wrapMode : wrapMode;
                if (m == WrapMode.Loop || m == WrapMode.PingPong || m == WrapMode.ClampForever) return true;
                return (Time.time - startTime) * (speed > 0f ? speed : 1f) < length;
            }
        }
    }

    /// <summary>Clip states are made on first use by name; playing is plain state.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public bool playAutomatically { get; set; } = true;

        public AnimationState this[string name]
        {
            get
            {
                if (name == null) return null;
                // Unity gives null for a name with no clip added; this stub makes a state with a
                // blank clip of length zero instead.
                if (!states.TryGetValue(name, out AnimationState s))
                    states[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name }, wrapMode = wrapMode };
                return s;
            }
        }
        public bool isPlaying { get { foreach (AnimationState s in states.Values) if (s.IsPlaying) return true; return false; } }
        public bool IsPlaying(string name) { return states.TryGetValue(name, out AnimationState s) && s.IsPlaying; }
        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            Stop();
            AnimationState s = this[animation];
            s.playing = true;
            s.startTime = Time.time;
            // Always true here, where Unity returns false when the clip cannot be played.
            return true;
        }
        /// <summary>Plays the clip when nothing plays; otherwise the playing clip keeps on (its end is not timed).</summary>
        public AnimationState PlayQueued(string animation) { if (!isPlaying) Play(animation); return this[animation]; }
        public void CrossFade(string animation) { Play(animation); }
        /// <summary>
        /// The fade length is ignored: other clips stop and this one starts at once, unlike Unity,
        /// which blends over fadeLength.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void Stop() { foreach (AnimationState s in states.Values) s.playing = false; }
        public AnimationClip GetClip(string name) { return name == null ? null : this[name].clip; }
        public IEnumerator GetEnumerator() { return new List<AnimationState>(states.Values).GetEnumerator(); }
        internal override Component CloneComponent()
        {
            Animation a = (Animation)base.CloneComponent();
            a.states = new Dictionary<string, AnimationState>();
            return a;
        }
    }

    /// <summary>The played state is kept by name.</summary>
    public class Animator : Behaviour
    {
        internal string playing;
        public void Play(string stateName) { playing = stateName; }
        public void CrossFade(string stateName, float transitionDuration) { playing = stateName; }
        public void Rebind() { playing = null; }
    }
}
