/*
 * Wraps the NGUI UIInput on the widget's object so a panel can read, replace or clear the typed
 * text. SetTransform must run first: until then, or when no UIInput is found, GetText returns an
 * empty string and the setters do nothing.
 */
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Widget
{
    /// <summary>
    /// A text field over NGUI's UIInput; the host types into its value.
    /// </summary>
    public class LJUIInput : LJUIWidget
    {
        private UIInput input = null;

        public override void SetTransform(Transform tran)
        {
            base.SetTransform(tran);
            input = GetNGUI<UIInput>();
        }

        public string GetText()
        {
            return input != null ? input.value : string.Empty;
        }

        public void SetText(string text)
        {
            if (input != null)
            {
                input.value = text;
            }
        }

        public void ClearText()
        {
            SetText(string.Empty);
        }

        public void SetTextByKeyWord(string key)
        {
            // The key is looked up in the language table with no arguments.
            SetText(LJUIUtils.Instance.GetString(key));
        }

        public override void Destroy()
        {
            input = null;
            base.Destroy();
        }
    }
}
