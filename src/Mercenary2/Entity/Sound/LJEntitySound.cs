/*
 * Gives each sound an AudioSource of its own. A prefab resource brings its own source. Otherwise a
 * source is added to the instance, or to a new GameObject, with the loaded clip. Play loops only
 * background music, and ReSume restarts only background music.
 */
using UnityEngine;

namespace Cymevel.Mercenary2.Entity.Sound
{
    /// <summary>
    /// A sound loaded by resource id and played by an AudioSource of its own. Background music
    /// loops.
    /// </summary>
    public class LJEntitySound : LJEntity
    {
        private AudioSource source;

        public bool IsBackMusic { get; set; }

        /// <summary>
        /// Runs from LJEntity.Load; returning true lets the loaded handler run at once.
        /// </summary>
        protected override bool Prepare(object obj)
        {
            AudioClip clip = obj as AudioClip;
            if (clip == null)
            {
                GameObject prefab = obj as GameObject;
                if (prefab != null)
                {
                    base.Prepare(obj);
                    // A prefab without an AudioSource leaves source null, so one is added to its
                    // instance below.
                    source = GameObj.GetComponent<AudioSource>();
                }
            }
            if (source == null)
            {
                if (GameObj == null)
                {
                    // A clip has no instance, so a holder named after the resource id is made;
                    // base Unload destroys it too.
                    GameObj = new GameObject("Sound" + ResId);
                }
                source = GameObj.AddComponent<AudioSource>();
                source.clip = clip;
                source.playOnAwake = false;
            }
            return true;
        }

        public void Play()
        {
            if (source != null)
            {
                source.loop = IsBackMusic;
                source.Play();
            }
        }

        public void Stop()
        {
            if (source != null)
            {
                source.Stop();
            }
        }

        public void Pause()
        {
            if (source != null)
            {
                source.Pause();
            }
        }

        public void ReSume()
        {
            if (source != null && IsBackMusic)
            {
                source.Play();
            }
        }

        public bool IsPlaying()
        {
            return source != null && source.isPlaying;
        }

        public override void Unload()
        {
            source = null;
            base.Unload();
        }
    }
}
