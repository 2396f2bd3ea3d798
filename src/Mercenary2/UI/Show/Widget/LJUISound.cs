/*
 * Plays the AudioSource on the widget's object once SetTransform has found it; without one, Play
 * does nothing.
 */
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Widget
{
    /// <summary>
    /// A sound of a panel: the AudioSource on the named child.
    /// </summary>
    public class LJUISound : LJUIWidget
    {
        private AudioSource source = null;

        public override void SetTransform(Transform tran)
        {
            base.SetTransform(tran);
            source = GetNGUI<AudioSource>();
        }

        public void Play()
        {
            if (source != null)
            {
                source.Play();
            }
        }

        /// <summary>
        /// Only forwards to Destroy, so either spelling stops the sound.
        /// </summary>
        public void Destory()
        {
            Destroy();
        }

        public override void Destroy()
        {
            if (source != null)
            {
                // The source is stopped before the reference is dropped, so a playing clip does
                // not outlast the widget.
                source.Stop();
                source = null;
            }
            base.Destroy();
        }
    }
}
