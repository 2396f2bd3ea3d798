/*
 * Shows a popup for one item gained, using its name, icon and quality ring. The caller passes the
 * item id in the show argument. The popup closes itself when its background tween finishes.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;
using Cymevel.Mercenary2.UI.Show.Widget;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    class LJUIPanelGainTips : LJUIPanel
    {
        LJUIImage mQuiltyImage;
        LJUILabel mItemName;
        LJUIImage mPropImage;

        public LJUIPanelGainTips(int id) : base(id)
        {
        }

        public override void Destroy()
        {
            base.Destroy();
            mQuiltyImage = null;
            mItemName = null;
            mPropImage = null;
        }

        public override void IntialValues()
        {
            mQuiltyImage = FindWidget<LJUIImage>("LJUIImageQuality");
            mItemName = FindWidget<LJUILabel>("LJUILabelItemName");
            mPropImage = FindWidget<LJUIImage>("LJUIImageProperty");
            // The hide is tied to the end of the background's position tween. The popup stays on
            // screen exactly as long as that animation lasts.
            cachedTransform.Find("LJUITips/LJUIImageTipsBg").gameObject.GetComponent<TweenPosition>().SetOnFinished(
                OnAniEnd);
        }

        public override bool Show(Message.LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }

            // arg.obj must be a boxed int item id. For an unknown id, the widgets keep their
            // earlier contents, yet Show still returns true.
            int ItemId = (int) arg.obj;
            LJDtPItemTab itemTab = LJUIUtils.Instance.GetItemTab(ItemId);
            if (itemTab != null)
            {
                mItemName.SetTextByKeyWord(itemTab.Name, string.Empty, string.Empty);
                mPropImage.SetIcon(itemTab.IconResId);
                mQuiltyImage.SetSpriteByName(LJUIUtils.Instance.GetFightDropsCircleName(itemTab.Quality));
            }

            return true;
        }

        void OnAniEnd()
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPanelGainTips);
        }
    }
}
