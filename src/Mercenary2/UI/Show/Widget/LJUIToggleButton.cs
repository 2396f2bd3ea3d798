/*
 * Binds an on/off button to the UIToggle on its own object: SetTransform subscribes to the
 * toggle's clicks, OnNGUIClick passes each click to the handlers when the panel manager lets the
 * transform be touched, and Destroy unsubscribes.
 */
using Cymevel.Mercenary2.UI.Show.PanelManager;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Widget
{
    /// <summary>
    /// An on/off button over NGUI's UIToggle; a tap flips it and then calls the handlers with
    /// this widget.
    /// </summary>
    public class LJUIToggleButton : LJUIEventWidget
    {
        private UIToggle toggle = null;

        /// <summary>
        /// The toggle's object name.
        /// </summary>
        public string Name
        {
            get { return cachedTransform != null ? cachedTransform.name : string.Empty; }
        }

        public override void SetTransform(Transform tran)
        {
            base.SetTransform(tran);
            toggle = GetNGUI<UIToggle>();
            // Without a UIToggle on the object, toggle stays null, so no handlers are ever called
            // and GetToggleState reports false.
            if (toggle != null)
            {
                toggle.AddMessageListener(this, OnNGUIClick);
            }
        }

        private void OnNGUIClick(object sender)
        {
            // A click on a panel that is not touchable is dropped, and the handlers are not
            // called.
            if (!LJUIPanelManager.IsTouchable(cachedTransform))
            {
                return;
            }
            SendMessage(this);
        }

        public void SetToggleState(bool state)
        {
            if (toggle != null)
            {
                toggle.value = state;
            }
        }

        public bool GetToggleState()
        {
            return toggle != null && toggle.value;
        }

        public override void Destroy()
        {
            if (toggle != null)
            {
                // Unsubscribing before clearing the field keeps the toggle from calling a
                // destroyed wrapper.
                toggle.RemoveMessageListener(this);
                toggle = null;
            }
            base.Destroy();
        }
    }
}
