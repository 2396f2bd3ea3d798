/*
 * Defers callbacks on a single persistent host object that Instance creates on first use.
 * DelayFrame waits a count of rendered frames in a coroutine, and DelayTime waits a number of
 * seconds, before each calls its callback.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Cymevel.Mercenary2.Behaviour
{
    /// <summary>
    /// Runs a callback some frames or seconds later, on a resident object of its own.
    /// </summary>
    public class LJBhvDelaySystem : MonoBehaviour
    {
        private static LJBhvDelaySystem instance = null;

        public static LJBhvDelaySystem Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("LJBhvDelaySystem");
                    // The host survives scene loads, so pending delays keep running when the scene
                    // changes.
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<LJBhvDelaySystem>();
                }
                return instance;
            }
        }

        public void DelayFrame(Action callback, int frames = 1)
        {
            StartCoroutine(WaitFrames(callback, frames));
        }

        public void DelayTime(Action callback, float seconds)
        {
            StartCoroutine(WaitTime(callback, seconds));
        }

        private IEnumerator WaitFrames(Action callback, int frames)
        {
            // For frames of 0 or less the loop is skipped. StartCoroutine runs up to the first
            // yield at once, so the callback then runs inside DelayFrame itself.
            for (int i = 0; i < frames; i++)
            {
                yield return null;
            }
            callback();
        }

        private IEnumerator WaitTime(Action callback, float seconds)
        {
            // WaitForSeconds counts scaled time, so a time scale of 0 holds the callback back.
            yield return new WaitForSeconds(seconds);
            callback();
        }
    }
}
