// Stands in for the Unity engine part: particles (ParticleSystem, legacy ParticleEmitter) as plain state; nothing is drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing = true;
        public bool playOnAwake { get; set; } = true;
        public bool loop { get; set; } = true;
        public float duration { get; set; } = 5f;
        public bool isPlaying { get { return playing; } }
        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            playing = true;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.playing = true;
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            playing = false;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.playing = false;
        }
        /// <summary>
        /// Clear does nothing in this stub, while Unity's ParticleSystem.Clear removes all live
        /// particles.
        /// </summary>
        public void Clear() { }
    }

    public class ParticleEmitter : Component
    {
    }
}
