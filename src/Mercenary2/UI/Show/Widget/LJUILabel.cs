using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Widget
{
    /// <summary>
    /// Text over a UILabel.
    /// </summary>
    public class LJUILabel : LJUIWidget
    {
        public enum TextChangeAniType
        {
            NoAni,
        }

        private UILabel label = null;

        public override void SetTransform(Transform tran)
        {
            base.SetTransform(tran);
            label = GetNGUI<UILabel>();
        }

        public void SetText(string text)
        {
            if (label != null)
            {
                label.text = text;
            }
        }

        /// <summary>
        /// No text animation is played here; the text is set at once.
        /// </summary>
        public void SetText(string text, TextChangeAniType aniType)
        {
            SetText(text);
        }

        public string GetText()
        {
            return label != null ? label.text : string.Empty;
        }

        /// <summary>
        /// The text of a language-table key, with {0}, {1} filled from the arguments.
        /// </summary>
        public void SetTextByKeyWord(string key, params object[] args)
        {
            SetText(LJUIUtils.Instance.GetString(key, args));
        }

        public void SetColor(Color color)
        {
            if (label != null)
            {
                label.color = color;
            }
        }

        public Vector2 GetSize()
        {
            return label != null ? label.localSize : Vector2.zero;
        }

        /// <summary>
        /// The size the text takes: the stand-in lays no text out, so the label's size.
        /// </summary>
        public Vector2 GetLocalSize()
        {
            return GetSize();
        }

        public Transform Gettransform()
        {
            return cachedTransform;
        }

        public void FontSize(int size)
        {
            if (label != null)
            {
                label.fontSize = size;
            }
        }

        public override void Destroy()
        {
            label = null;
            base.Destroy();
        }
    }
}
