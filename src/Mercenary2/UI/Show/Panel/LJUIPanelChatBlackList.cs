using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// Chat blacklist panel (77): one row per blocked player with a remove button. A remove click
    /// picks the row's player (LJUIDataChat.touchTargetInfo, blackListTouchIndex) and sends
    /// OnRemoveBtnClickEvent; while the list is up (blackListPanelInit) its logic, not the chat
    /// logic, drops the row when the server answers.
    /// </summary>
    public class LJUIPanelChatBlackList : LJUIPanel
    {
        private LJUIScrollist _list;
        private LJUILabel _labelNumber;

        public LJUIPanelChatBlackList(int id) : base(id)
        {
        }

        public override void IntialValues()
        {
            _list = FindWidget<LJUIScrollist>("LJUIScrollListBlack");
            _labelNumber = FindWidget<LJUILabel>("LJUILabelBlackNumber");
        }

        public override bool SetData(LJUIData data)
        {
            if (!base.SetData(data) || !(data is LJUIDataChat))
            {
                return false;
            }
            LJUIDataChat chat = (LJUIDataChat)data;
            chat.blackListPanelInit = true;
            chat.blackListPanelShow = true;
            if (chat.BlackList == null)
            {
                return true;
            }
            _labelNumber.SetText(chat.BlackList.Count + "/" + chat.blacklistNumber);
            _list.CreateItems(chat.BlackList.Count, "LJUIItemBlack");
            for (int i = 0; i < chat.BlackList.Count; i++)
            {
                ChatCharInfo info = chat.BlackList[i];
                _list.FindWidget<LJUILabel>("LJUIItemBlack" + i, "LJUILabelName").SetText(info.CharName);
                _list.FindWidget<LJUILabel>("LJUIItemBlack" + i, "LJUILabelLevel").SetText(info.Level.ToString());
                _list.FindWidget<LJUIImage>("LJUIItemBlack" + i, "LJUIImageHeroIcon").SetIcon(info.LogoId);
                LJUIButton remove = _list.FindWidget<LJUIButton>("LJUIItemBlack" + i, "LJUIButtonRemove");
                remove.userData = i.ToString();
                remove.AddMsgHandler(OnRemoveClick);
            }
            return true;
        }

        private void OnRemoveClick(object obj)
        {
            LJUIDataChat chat = LJUIDataChat.Instance;
            int index = int.Parse(((LJUIButton)obj).userData);
            if (!chat.canClickRemoveBtn || index >= chat.BlackList.Count)
            {
                return;
            }
            chat.blackListTouchIndex = index;
            chat.touchTargetInfo = chat.BlackList[index];
            SendMessage("OnRemoveBtnClickEvent");
        }

        /// <summary>
        /// The row already left the shared list; the rows are drawn again from it.
        /// </summary>
        public void RemoveItem()
        {
            SetData(LJUIDataChat.Instance);
        }

        public void HideList()
        {
            LJUIDataChat.Instance.blackListPanelInit = false;
            _list.ClearItem();
        }

        public override void Destroy()
        {
            _list = null;
            _labelNumber = null;
            base.Destroy();
        }
    }
}
