/*
 * Handles the behaviour of the tips-info panel. Initial hooks a handler on the panel's messages.
 * When the panel reports an auto-hide, a UI hide message is sent for the tips-info panel and any
 * callback stored on LJUIDataSign is invoked.
 */
using UnityEngine;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;



namespace Cymevel.Mercenary2.UI.Logic
{
    /// <summary>
    /// 用于提示的界面
    /// </summary>
    public class LJUILogicTipsInfo : LJUILogic
    {

		public LJUILogicTipsInfo(byte id, LJUIPanel panel)
			: base(id, panel)
		{

        }

		protected override bool Initial()
		{
			// The handler is registered only if base initialisation succeeds. Returning false
			// leaves this logic without panel messages.
			if(base.Initial())
			{
				this.Panel.AddMsgHandler(OnPanelMsgHandler);
				return true;
			}
			return false;
		}
        
		private void OnPanelMsgHandler(System.Object obj)
		{
			if(obj is LJUIDefine.PanelBaseMessage)
			{
				this.ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage) obj);
			}
		}

        private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
        {
            if (message == LJUIDefine.PanelBaseMessage.PanelAutoHide)
            {
                HidePanel();
            }
        }

        private void HidePanel()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIHide(LJUIGlobal.IdUITipsInfo));
            // The optional callback runs after the hide message has been sent and receives this
            // logic object.
            if (LJUIDataSign.Instance.OnHideCallBack != null)
            {
                LJUIDataSign.Instance.OnHideCallBack(this);
            }
          
        }
	}
}
