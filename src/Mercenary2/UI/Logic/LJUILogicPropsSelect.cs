/*
 * Logic for the props select panel. Of all incoming messages, only the automatic-hide base message
 * has an effect, and it hides this panel.
 */
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Utils;
namespace Cymevel.Mercenary2.UI.Logic
{
	public class LJUILogicPropsSelect : LJUILogic
	{
		public LJUILogicPropsSelect(byte id, LJUIPanel panel) : base(id, panel)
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
			if (obj is LJUIDefine.PanelBaseMessage)
			{
				ProcessPanelBaseMessage((LJUIDefine.PanelBaseMessage)(int)obj);
			}
			else if (obj is string)
			{
				string msg = (string)obj;
				ProcessPanelMessage(msg);
			}
		}

		/// <summary>
		/// Show, hide and string messages are accepted and ignored. PanelAutoHide is the only
		/// message that causes the panel to be hidden here.
		/// </summary>
		void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
		{
			switch (message)
			{
				case LJUIDefine.PanelBaseMessage.PanelShow:
					break;
				case LJUIDefine.PanelBaseMessage.PanelHide:
					break;
				case LJUIDefine.PanelBaseMessage.PanelAutoHide:
					LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPropsSelect);
					break;
			}
		}

		void ProcessPanelMessage(string message)
		{
		}
	}
}
