/*
 * Wraps a UnityEngine WWW request, which starts downloading as soon as the object is made; callers
 * poll IsDone, then read Error or Text.
 */
using UnityEngine;

namespace Cymevel.Mercenary2.Resource.Internal
{
    /// <summary>
    /// A resource download over WWW.
    /// </summary>
    public class LJResWWW
    {
        private WWW www;

        public LJResWWW(string url)
        {
            www = new WWW(url);
        }

        public bool IsDone
        {
            get { return www.isDone; }
        }

        public string Error
        {
            get { return www.error; }
        }

        /// <summary>
        /// Read this only once IsDone is true, and check Error first.
        /// </summary>
        public string Text
        {
            get { return www.text; }
        }
    }
}
