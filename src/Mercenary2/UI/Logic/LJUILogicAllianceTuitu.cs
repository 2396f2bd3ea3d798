/*
 * Keeps the campaign chapter panel in step with the shared LJUIDataAllianceTuituData. On each show
 * it asks that data to query and fills the panel in the query's callback. A change handler on the
 * IdDtAllianceTuitu data re-queries when a reset result arrives. That handler is registered in
 * Initial and removed on PanelDestory. The reset button only sends an operation for the selected
 * chapter, so the new state reaches the panel later through OnDataChange.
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
    /// A chapter of the campaign, over its map: each show fills it from the server's chapters;
    /// shown with no map under it (from the daily task), the chapter list opens over it. Its
    /// buttons show the damage ranks and reset the chapter (the chairman).
    /// </summary>
    public class LJUILogicAllianceTuitu : LJUILogic
    {
        public LJUILogicAllianceTuitu(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                // This is registered once per panel object, not on each show, so it keeps
                // receiving changes while the panel is hidden until PanelDestory removes it.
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
                    // The fight-map check runs inside the callback, when the answer arrives, not
                    // when the show message comes in.
                    LJUIDataAllianceTuituData.Instance.Query(() =>
                    {
                        Panel.SetData(LJUIDataAllianceTuituData.Instance);
                        if (!LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightMap))
                        {
                            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceTuituList, true, false, true);
                        }
                    });
                }
                else if (message == LJUIDefine.PanelBaseMessage.PanelDestory)
                {
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtAllianceTuitu, OnDataChange));
                }
            }
            else if (LJUIPanel.CloseBtnClickEvent.Equals(obj))
            {
                LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIAllianceTuitu);
            }
            else if (LJUIPanelAllianceTuitu.DamageBtnClickEvent.Equals(obj))
            {
                LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIAllianceDamageList, true, true);
            }
            else if (LJUIPanelAllianceTuitu.ResetBtnClickEvent.Equals(obj))
            {
                LJDtAllianceTuitu.OPAllianceTuituReset op = new LJDtAllianceTuitu.OPAllianceTuituReset();
                op.ChapterId = LJUIDataAllianceTuituData.Instance.SelChapterId;
                // Nothing on screen changes here; the reset result comes back through
                // OnDataChange, which re-queries and refills the panel.
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAllianceTuitu, op));
            }
        }

        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            foreach (LJDtOperationParam param in changeParams)
            {
                // A hidden panel skips the re-query, because its next PanelShow queries anyway.
                // Each reset result in one batch queries once, so two results give two queries.
                if (param is LJDtAllianceTuitu.OPAllianceTuituResetRes && LJUIManager.IsPanelShow(LJUIGlobal.IdUIAllianceTuitu))
                {
                    LJUIDataAllianceTuituData.Instance.Query(() => Panel.SetData(LJUIDataAllianceTuituData.Instance));
                }
            }
        }
    }
}
