/*
 * Handles messages for the new-map hint panel: Initial registers the handler, and only PanelHide
 * does anything, possibly opening the evaluation panel; show, auto-hide and string messages are
 * ignored.
 */
using UITILS = Cymevel.Mercenary2.UI.Utils.LJUIUtils;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show;
using Cymevel.Mercenary2.UI.Show.Panel;

namespace Cymevel.Mercenary2.UI.Logic
{
	/// <summary>
	/// 新地图提示
	/// </summary>
	public class LJUILogicNewMapHint : LJUILogic
	{

		public LJUILogicNewMapHint(byte id, LJUIPanel panel)
            :base(id,panel)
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

		private void OnPanelMsgHandler(object obj)
		{
			if (obj is LJUIDefine.PanelBaseMessage)
			{
				ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)obj);
			}
			
			else if(obj is string)
			{
				string msg = obj as string;
				ProcessPanelMessage(msg);
			}
		}

		private void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
		{
			switch (message)
			{
				case LJUIDefine.PanelBaseMessage.PanelShow:
					break;
				case LJUIDefine.PanelBaseMessage.PanelHide:
                    // Opens the evaluation panel on hide only when GameRateTime is below 5 and
                    // LJUIDataMap.ShowEvaluatePanel is set; e.g. 4 opens it, 5 does not.
                    if (LJPlayerSetting.Instance.GameRateTime < 5 && LJUIDataMap.Instance.ShowEvaluatePanel)
                        UITILS.Instance.ShowPanel(LJUIGlobal.IdUIEvaluate, true,false,false);
                    break;
                case LJUIDefine.PanelBaseMessage.PanelAutoHide:
                    break;
			}
		}

		private void ProcessPanelMessage(string message)
		{
			
		}
	}
}
