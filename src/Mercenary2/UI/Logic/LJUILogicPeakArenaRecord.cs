using Cymevel.Mercenary2.UI.Show.Panel;
using LJUIUtils = Cymevel.Mercenary2.UI.Utils.LJUIUtils;

namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// Logic for the peak arena records: a record opens its three bouts (the fight record
    /// panel); going back closes the records and shows the peak arena home they hid.
    /// </summary>
    public class LJUILogicPeakArenaRecord : LJUILogic
    {
        public LJUILogicPeakArenaRecord(byte id, LJUIPanel panel)
            : base(id, panel)
        {
        }

        protected override bool Initial()
        {
            if (base.Initial())
            {
                Panel.AddMsgHandler(OnPanelMsgHandler);
                return true;
            }
            return false;
        }

        void OnPanelMsgHandler(object obj)
        {
            switch (obj as string)
            {
                case LJUIPanelPeakArenaRecord.BtnFightRecordEvent:
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPeakedNessFightRecord, true);
                    break;
                case LJUIPanelPeakArenaRecord.BtnReturnEvent:
                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakednessArenaRecord);
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPeakednessArenaMain, true);
                    break;
            }
        }
    }
}
