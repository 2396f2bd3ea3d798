/*
 * Wires a recharge panel into the UI logic layer. Once base initialisation succeeds it listens to
 * the panel, and each time the panel reports PanelShow it sends an LJMsgUIDisable(true, false)
 * message to the UI target through LJGame.
 */
namespace Cymevel.Mercenary2.UI.Logic
{
	public class LJUILogicReCharge : LJUILogic
	{
		public LJUILogicReCharge (byte id, Cymevel.Mercenary2.UI.Show.Panel.LJUIPanel panel) : base(id, panel)
		{
		}

		override protected bool Initial ()
		{
			if (base.Initial ()) {
				Panel.AddMsgHandler (OnPanelMsgHandler);
				return true;
			}
			return false;
		}

		private Cymevel.Mercenary2.UI.Show.Panel.LJUIPanelReCharge reChargePanel;
		
		void OnPanelMsgHandler (object obj)
		{
			if (obj is LJUIDefine.PanelBaseMessage) {
				ProcessPanelBaseMessage ((LJUIDefine.PanelBaseMessage)obj);
			}
		}

		void ProcessPanelBaseMessage (LJUIDefine.PanelBaseMessage message)
		{
			if (message == LJUIDefine.PanelBaseMessage.PanelShow) {
				LJGame.Instance.SendMessage (this, Cymevel.Mercenary2.Message.MsgTarget.UI, new Cymevel.Mercenary2.Message.LJMsgUIDisable(true, false));
			}
		}
	}
}
