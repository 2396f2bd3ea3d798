// Stands in for the Unity engine part: audio (AudioSource, AudioClip) as plain state; nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float startTime;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get { return playing ? Time.time - startTime : 0f; } }
        /// <summary>Playing until stopped when looping, else for the clip's length.</summary>
        public bool isPlaying { get { return playing && (loop || (clip != null && Time.time - startTime < clip.length)); } }
        public void Play() { playing = true; startTime = Time.time; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
    }
}
