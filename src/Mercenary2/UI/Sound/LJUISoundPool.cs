using UnityEngine;

namespace Cymevel.Mercenary2.UI.Sound
{
    /// <summary>
    /// The object, kept across scenes, whose AudioSources play the UI sounds; Dispose stops and
    /// frees them when the city is left.
    /// </summary>
    public static class LJUISoundPool
    {
        private static GameObject poolObject = null;

        public static void Initial()
        {
            if (poolObject == null)
            {
                poolObject = new GameObject("LJUISoundPool");
                Object.DontDestroyOnLoad(poolObject);
            }
        }

        public static void Dispose()
        {
            if (poolObject == null)
            {
                return;
            }
            foreach (AudioSource s in poolObject.GetComponents<AudioSource>())
            {
                s.Stop();
                Object.Destroy(s);
            }
        }
    }
}
