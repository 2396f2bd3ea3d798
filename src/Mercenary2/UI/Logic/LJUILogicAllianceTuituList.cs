/*
 * Drives the chapter list from LJUIDataAllianceTuituData. Each show calls Refresh, and so does
 * each open or reset result that arrives while the list is visible. Refresh queries the shared
 * data and fills the panel in the callback. A chapter click looks up the selected chapter's info
 * and either switches to the campaign map or sends an open operation. The change handler
 * registered in Initial is removed on PanelDestory.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Manager;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// The campaign's chapter list: each show fills it from the server's chapters; an open
    /// chapter's button goes to its map (the fight map of the campaign, with the chapter panel
    /// over it), a chapter that can be opened is opened by the chairman (the server answers with
    /// the chapter and the list is filled again).
    /// </summary>
    public class LJUILogicAllianceTuituList : LJUILogic
    {
        public LJUILogicAllianceTuituList(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtAllianceTuitu, OnDataChange));
                return true;
            }
            return false;
        }

        private void OnPanelMsgHandler(object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                LJUIDefine.PanelBaseMessage message = (LJUIDefine.PanelBaseMessage)(int)obj;
                if (message == LJUIDefine.PanelBaseMessage.PanelShow)
                {
                    Refresh();
                }
                else if (message == LJUIDefine.PanelBaseMessage.PanelDestory)
                {
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtAllianceTuitu, OnDataChange));
                }
            }
            else if (LJUIPanel.CloseBtnClickEvent.Equals(obj))
            {
                // Closing also hides the chapter panel. When the chapter panel is shown without
                // the fight map, it opens this list over itself, so the two close together.
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceTuituList);
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceTuitu);
            }
            else if (LJUIPanelAllianceTuituList.AllianceTuituClickEvent.Equals(obj))
            {
                OnChapterClick();
            }
        }

        private void Refresh()
        {
            LJUIDataAllianceTuituData.Instance.Query(() => Panel.SetData(LJUIDataAllianceTuituData.Instance));
        }

        private void OnChapterClick()
        {
            LJUIDataAllianceTuituData data = LJUIDataAllianceTuituData.Instance;
            AllianceTuituInfo info;
            // A null dictionary, or a SelChapterId with no entry in it, ends the click with no
            // effect.
            if (data.AllianceTuituInfos == null || !data.AllianceTuituInfos.TryGetValue(data.SelChapterId, out info))
            {
                return;
            }
            // IsOpen is tested before CanOpen, so a chapter flagged both goes to its map. A
            // chapter flagged neither ignores the click.
            if (info.IsOpen)
            {
                data.IsAllianceTuituFight = true;
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceTuituList);
                LJMapManager.Instance.ShortcutMap(LJMapType.AllianceTuitu, data.SelChapterId);
                // The chapter panel is shown after ShortcutMap. Its own PanelShow reopens this
                // list only if the fight map is not showing by the time its query answers.
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceTuitu, true, false, true);
            }
            else if (info.CanOpen)
            {
                LJDtAllianceTuitu.OPAllianceTuituOpen op = new LJDtAllianceTuitu.OPAllianceTuituOpen();
                op.ChapterId = data.SelChapterId;
                // The list is not touched here; the open result refreshes it through OnDataChange
                // while it is shown.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAllianceTuitu, op));
            }
        }

        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            foreach (LJDtOperationParam param in changeParams)
            {
                // Reset results sent from the chapter panel change the same chapters, so they
                // refresh the list too. Each matching param calls Refresh once.
                if ((param is LJDtAllianceTuitu.OPAllianceTuituOpenRes || param is LJDtAllianceTuitu.OPAllianceTuituResetRes) && LJUIManager.IsPanelShow(LJUIGlobal.IdUIAllianceTuituList))
                {
                    Refresh();
                }
            }
        }
    }
}
