/*
 * Wraps NGUI's UIProgressBar so a panel can set and read its fill. The bar is looked up once in
 * SetTransform; when none is found, SetValue is ignored and GetValue returns 0.
 */
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Widget
{
    /// <summary>
    /// A bar over NGUI's UIProgressBar (0 to 1), with an optional caption label in it.
    /// </summary>
    public class LJUIProgressBar : LJUIWidget
    {
        private UIProgressBar bar = null;

        public override void SetTransform(Transform tran)
        {
            base.SetTransform(tran);
            bar = GetNGUI<UIProgressBar>();
        }

        public void SetValue(float value)
        {
            if (bar != null)
            {
                bar.value = value;
            }
        }

        public float GetValue()
        {
            return bar != null ? bar.value : 0f;
        }

        /// <summary>
        /// The caption comes from GetCaption, not from the bar, so it can be set even when there is
        /// no bar.
        /// </summary>
        public void SetText(string text)
        {
            UILabel label = GetCaption();
            if (label != null)
            {
                label.text = text;
            }
        }

        public void SetTextByKeyWord(string key, params object[] args)
        {
            SetText(LJUIUtils.Instance.GetString(key, args));
        }

        public override void Destroy()
        {
            bar = null;
            base.Destroy();
        }
    }
}
