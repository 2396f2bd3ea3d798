using Cymevel.Mercenary2.UI.Show.PanelManager;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Widget
{
    /// <summary>
    /// A button over NGUI's UIButton. A tap (the host sends "OnClick" to the object, as NGUI's
    /// UICamera does) reaches the handlers added with AddMsgHandler, each called with this button.
    /// </summary>
    public class LJUIButton : LJUIEventWidget
    {
        public enum OperateType
        {
            Normal,
            Click,
            Hold,
            BothClick_Hold,
        }

        /// <summary>
        /// Row data of a button in a list, read back by the click handler.
        /// </summary>
        public string userData;

        private UIButton button = null;
        private OperateType opType = OperateType.Click;
        private OperateType buttonState = OperateType.Normal;

        public override void SetTransform(Transform tran)
        {
            base.SetTransform(tran);
            button = GetNGUI<UIButton>();
            if (button == null)
            {
                button = tran.gameObject.AddComponent<UIButton>();
            }
            button.AddMessageListener(this, OnNGUIClick);
        }

        private void OnNGUIClick(object sender)
        {
            if (!LJUIPanelManager.IsTouchable(cachedTransform))
            {
                return;
            }
            buttonState = OperateType.Click;
            SendMessage(this);
            buttonState = OperateType.Normal;
        }

        /// <summary>
        /// What set off the handler now running: Click for a tap.
        /// </summary>
        public OperateType GetButtonState()
        {
            return buttonState;
        }

        public void SetOPType(OperateType type)
        {
            opType = type;
        }

        public UIButtonColor.State State
        {
            get { return button != null ? button.state : UIButtonColor.State.Normal; }
        }

        /// <summary>
        /// The object whose colour the button's press changes.
        /// </summary>
        public void SetTweenTarget(GameObject target)
        {
            if (button != null)
            {
                button.tweenTarget = target;
            }
        }

        /// <summary>
        /// The name of the button's object.
        /// </summary>
        public string Name
        {
            get { return cachedTransform != null ? cachedTransform.name : string.Empty; }
        }

        /// <summary>
        /// The size of the area a tap hits (the button's box collider).
        /// </summary>
        public void SetColliderSize(Vector2 size)
        {
            BoxCollider box = cachedTransform != null ? cachedTransform.GetComponent<BoxCollider>() : null;
            if (box != null)
            {
                box.size = new Vector3(size.x, size.y, box.size.z);
            }
        }

        public void SetEnable(bool enable)
        {
            if (button != null)
            {
                button.isEnabled = enable;
            }
        }

        /// <summary>
        /// The caption is the first label in the button.
        /// </summary>
        public void SetText(string text)
        {
            UILabel label = GetCaption();
            if (label != null)
            {
                label.text = text;
            }
        }

        /// <summary>
        /// The caption from a language-table key, with {0}, {1} filled from the arguments.
        /// </summary>
        public void SetText(string key, params object[] args)
        {
            SetText(LJUIUtils.Instance.GetString(key, args));
        }

        public void SetButtonSpriteByName(string spriteName)
        {
            if (button != null)
            {
                button.normalSprite = spriteName;
            }
        }

        public Vector3 GetWorldPos()
        {
            return cachedTransform != null ? cachedTransform.position : Vector3.zero;
        }

        public override void Destroy()
        {
            if (button != null)
            {
                button.RemoveMessageListener(this);
                button = null;
            }
            base.Destroy();
        }
    }
}
