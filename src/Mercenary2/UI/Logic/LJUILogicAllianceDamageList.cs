/*
 * Drives the alliance damage list panel. Each time it is shown, it asks the data layer, with
 * Refresh set, for the campaign damage of the selected chapter. It stores the answer as the shared
 * TuituPdt and fills the list with its fighter damage entries in the order received, without
 * sorting them. An auto-hide message closes the panel by sending a hide for its own id.
 */
using System;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Data.ProtectedData;

namespace Cymevel.Mercenary2.UI.Logic
{
    public class LJUILogicAllianceDamageList : LJUILogic
    {
        /// <summary>
        /// Set from each answer and kept between shows.
        /// </summary>
        private LJPDtAllianceTuitu pdt;
        private LJUIPanelAllianceDamageList listPanel;


        public LJUILogicAllianceDamageList(byte id, LJUIPanel panel)
            : base(id, panel)
        {

        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                listPanel = Panel as LJUIPanelAllianceDamageList;
                return true;
            }
            return false;
        }

        void OnDataQuery(LJData data)
        {
            if (data is LJDtAllianceTuitu)
            {
                // Replaces the shared campaign data, so other panels that read TuituPdt see this
                // damage answer.
                pdt = LJUIDataAllianceTuituData.Instance.TuituPdt = data as LJPDtAllianceTuitu;
            }
            if (pdt != null)
                FillAllTuituInfos();
        }

        void FillAllTuituInfos()
        {
            // The list is passed as received; unlike the all-star panel, no sort is done here.
            listPanel.FillData(pdt.FighterDamageInfos);

        }

        void OnPanelMsgHandler(Object obj)
        {
            if (obj is LJUIDefine.PanelBaseMessage)
            {
                ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)((int)obj));
            }
            else if (obj is String)
            {
                String message = (String)obj;
                ProcessPanelMessage(message);
            }
        }

        void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            switch (message)
            {
                case LJUIDefine.PanelBaseMessage.PanelShow:
                    OnQueryData();
                    break;
                case LJUIDefine.PanelBaseMessage.PanelHide:
                    break;
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                    HidePanel();
                    break;
            }
        }

        void OnQueryData()
        {
            LJDtAllianceTuitu.QPAllianceTuituDamage q = new LJDtAllianceTuitu.QPAllianceTuituDamage();
            q.Refresh = true;
            q.ChapterId = LJUIDataAllianceTuituData.Instance.SelChapterId;

            // The answer comes back through OnDataQuery, which fills the panel.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceTuitu, OnDataQuery, q));
        }

        void HidePanel()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUIAllianceDamageList));
        }

        void ProcessPanelMessage(String message)
        {

        }
    }
}
