/*
 * Logic for the props gain panel. Each time the panel is shown, it fills the panel from the shared
 * bag data. A close click hides the panel through a UI hide message on the game message bus.
 */
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
namespace Cymevel.Mercenary2.UI.Logic
{
	public class LJUILogicPropsGain : LJUILogic
	{
		private LJUIPanelPropsGain thisPanel;

		public LJUILogicPropsGain(byte id, LJUIPanel panel) : base(id, panel)
		{
		}

		protected override bool Initial()
		{
			if (base.Initial())
			{
				// The typed panel is cached here because the PanelShow handler needs the
				// LJUIPanelPropsGain-specific SetData.
				thisPanel = (LJUIPanelPropsGain)Panel;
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
				if (msg.CompareTo("CloseBtnClickEvent") == 0)
				{
					OnCloseBtnClick();
				}
			}
		}

		/// <summary>
		/// The panel is repopulated on every show, so it always reflects the bag as it is at that
		/// moment.
		/// </summary>
		void ProcessPanelBaseMessage(LJUIDefine.PanelBaseMessage message)
		{
			if (message == LJUIDefine.PanelBaseMessage.PanelShow)
			{
				thisPanel.SetData(LJUIDataBag.Instance);
			}
		}

		void OnCloseBtnClick()
		{
			LJGame.Instance.SendMessage(this, Message.MsgTarget.UI, new Message.LJMsgUIHide(LJUIGlobal.IdUIPropsGain));
		}
	}
}
